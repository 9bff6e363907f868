using System;

namespace Dalrovik.Platform.Extensions
{
	//!	Provides Platform's definition for C# bool<->C int conversions
	public static class IntExtensions
	{
		/// <summary>
		/// Converts this instance to its equivalent Boolean representation.
		/// </summary>
		/// <param name="platformBool">Integer representation of a Boolean</param>
		/// <returns>Boolean value equivalent to a non-zero Int32</returns>
		public static Boolean ToBool( this Int32 platformBool )
		{
			// Any nonzero value, including negatives, becomes true. Only 0 becomes false.
			return Convert.ToBoolean( platformBool );
		}
	}
}
