/*
 * Gives a string's length, treating null as length 0.
 */
using System;

namespace Dalrovik.Platform.Extensions
{
	public static class StringExtension
	{
		public static Int32 NullSafeLength( this String val )
		{
			return (val != null)?val.Length:0;
		}
	}
}
