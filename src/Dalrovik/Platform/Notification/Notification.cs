/*
 * Holds a received or scheduled notification decoded from native JSON keys "1" to "7". The values
 * set in the constructor stay in place for any key the JSON omits.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dalrovik.Platform.Notification
{
	public class Notification
	{
		public Notification()
		{
			Id = string.Empty;
			Action = string.Empty;
			Message = string.Empty;
			Category = string.Empty;
			Parameters = new Dictionary<string, string>();
		}
		[JsonProperty( "1" )]
		public NotificationType Type { get; set; }

		/// <summary>
		/// With a private setter, Id is set only here and by Json.NET through JsonProperty. The
		/// consume and cancel calls send it back to native code.
		/// </summary>
		[JsonProperty( "2" )]
		public string Id { get; private set; }

		[JsonProperty( "3" )]
		public string Action { get; set; }

		[ JsonProperty( "4" ) ]
		public string Message { get; set; }

		[ JsonProperty( "5" ) ]
		public int BadgeCount { get; set; }

		[ JsonProperty( "6" ) ]
		public string Category { get; set; }

		[ JsonProperty( "7" ) ]
		public Dictionary<string, string> Parameters { get; set; } 

		

	}
}
