using System;

namespace Dalrovik.Platform.Extensions
{
	public static class DateTimeExtensions
	{
		//!	Extension to convert a DateTime object into a unix timestamp.
		public static double ToUnixTime( this DateTime val )
		{
			// A DateTime with Unspecified kind is treated as local here. 1970-01-02 00:00 UTC
			// gives 86400.
			DateTime utc = val.ToUniversalTime();
			DateTime unixEpoch = new DateTime( 1970, 1, 1, 0, 0, 0,
			                                   DateTimeKind.Utc );
			return ( utc - unixEpoch ).TotalSeconds;
		}
	}
}
