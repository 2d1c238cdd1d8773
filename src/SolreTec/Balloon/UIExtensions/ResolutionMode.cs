/*
 * Three modes; None is 0, so it is the default value.
 */
using UnityEngine;

namespace SolreTec.Balloon.UIExtensions
{
	public enum ResolutionMode
	{
		None,
		PerSegment,
		PerLine,
	}
}
