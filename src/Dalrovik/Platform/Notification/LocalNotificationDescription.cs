/*
 * Describes a local notification before it is scheduled. The constructor gives Parameters an empty
 * dictionary, so ScheduleLocalNotificationAt can flatten it even when no parameters were added.
 */
using System;
using System.Collections.Generic;

namespace Dalrovik.Platform.Notification
{
	public class LocalNotificationDescription
	{
		public LocalNotificationDescription()
		{
			Parameters = new Dictionary<string, string>();
		}

		public string Action { get; set; }

		public string Message { get; set; }

		public int BadgeCount { get; set; }

		public string Category { get; set; }

		public Dictionary<string, string> Parameters { get; set; }
	}
}
