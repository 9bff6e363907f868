using System;

namespace Dalrovik.Platform.Extensions
{
	//!	Provides Platform's definition for C# bool<->C int conversions
	public static class BoolExtensions
	{
		/// <summary>
		/// Converts the value of this instance to an equivalent 32-bit signed integer representation.
		/// </summary>
		/// <param name="managedBool">An instance of type Boolean</param>
		/// <returns>1 when the value of this is true; otherwise 0</returns>
		public static Int32 ToInt32( this Boolean managedBool )
		{
			// Convert.ToInt32 gives 1 for true and 0 for false, the C int form used across the
			// native boundary.
			return Convert.ToInt32( managedBool );
		}
	}
}
