/*
 * Copies the transform's local position into a public field whenever GetLocalPosition is called.
 */
using UnityEngine;
namespace Tests
{
	public class PositionShower : MonoBehaviour
	{
		public Vector3 LocalPosition;
	
		public Vector3 GetLocalPosition()
		{
			LocalPosition = transform.localPosition;
			return LocalPosition;
		}
	}
}
