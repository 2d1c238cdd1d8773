/*
 * Change-detecting setters: each writes the new value through the ref only when it differs and
 * returns whether it wrote, so callers can skip follow-up work when nothing changed.
 */
using UnityEngine;

namespace SolreTec.Balloon.UIExtensions
{
	internal static class SetPropertyUtility
	{
		public static bool SetColor (ref Color currentValue, Color newValue)
		{
			// Channels are compared with exact float equality, so even a tiny difference counts as
			// a change.
			if( currentValue.r == newValue.r && currentValue.g == newValue.g && currentValue.b == newValue.b && currentValue.a == newValue.a )
				return false;

			currentValue = newValue;
			return true;
		}


		public static bool SetStruct<T> (ref T currentValue, T newValue) where T : struct
		{
			if( currentValue.Equals( newValue ) )
				return false;

			currentValue = newValue;
			return true;
		}


		public static bool SetClass<T> (ref T currentValue, T newValue) where T : class
		{
			// Two nulls are equal, and a null current value with a non-null new value is a change.
			// Otherwise the current value's Equals decides.
			if( ( currentValue == null && newValue == null ) || ( currentValue != null && currentValue.Equals( newValue ) ) )
				return false;

			currentValue = newValue;
			return true;
		}
	}
}
