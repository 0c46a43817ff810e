using System;

using MiraTo.D3Viewer.Core;
namespace MiraTo.D3Viewer.Core.Utility
{
	/// <summary>
	/// Object helper functions.
	/// </summary>
	public class ObjectUtil
	{
		/// <summary>
		/// Determines whether two values are equal.
		/// </summary>
		/// <param name="first">First value.</param>
		/// <param name="second">Second value.</param>
		/// <returns>True when the values are equal or both null.</returns>
		public static bool IsEquals(object first, object second)
		{
			// A null value is compared through the non-null side's Equals, and two nulls count as
			// equal.
			if (first != null)
			{
				return first.Equals(second);
			}
			else if (second != null)
			{
				return second.Equals(first);
			}
			else
			{
				return true;
			}
		}
		/// <summary>
		/// Clones an ICloneable object.
		/// </summary>
		/// <param name="obj">Object to clone.</param>
		/// <returns>The copy, or null when the object is null.</returns>
		public static object Clone(ICloneable obj)
		{
			// A null input returns null instead of throwing.
			if (obj == null) { return null; }
			return obj.Clone();
		}
		
		
		/// <summary>
		/// Constructor.
		/// </summary>
		private ObjectUtil() { }
	}
}
