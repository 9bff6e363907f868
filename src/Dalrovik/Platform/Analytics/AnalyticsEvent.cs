/*
 * Builds a named analytics event from string parameters through chained Add calls and sends it
 * through the IAnalyticsService found in ServiceRegistry, dropping it silently if none is
 * registered.
 */
using System;
using System.Collections.Generic;
using Dalrovik.Platform.Core;

namespace Dalrovik.Platform.Analytics
{
	/// <summary>
	/// Analytics event, containing info on in-game events to be tracked by analytics
	/// </summary>
	public class AnalyticsEvent
	{
		public AnalyticsEvent(string name)
		{
			Name = name;
			Keys = new List<string> ();
			Values = new List<string> ();
		}

		public string Name
		{
			get;
			private set;
		}

		/// <summary>
		/// Keys and Values are parallel lists: entry i of each forms one parameter, and duplicate
		/// keys are kept rather than replaced.
		/// </summary>
		public List<string> Keys
		{
			get;
			private set;
		}

		public List<string> Values
		{
			get;
			private set;
		}

		private void AddParameter(string key, string value)
		{
			Keys.Add (key);
			Values.Add (value);
		}

		/// <summary>
		/// Booleans are stored as lowercase "true" or "false".
		/// </summary>
		public AnalyticsEvent Add(string key, bool value)
		{
			AddParameter(key, value ? "true" : "false");
			return this;
		}

		public AnalyticsEvent Add(string key, string value)
		{
			AddParameter(key, value);
			return this;
		}

		public AnalyticsEvent Add(string key, int value)
		{
			AddParameter (key, value.ToString ());
			return this;
		}

		/// <summary>
		/// Formats with fixed-point "f" and the en-US culture, so the decimal separator is a dot;
		/// places are capped at 99, and for example 1.2345f with 2 places is stored as "1.23".
		/// </summary>
		public AnalyticsEvent Add(string key, float value, int decimal_places)
		{
			decimal_places = Math.Min(decimal_places, 99);
			AddParameter (key, value.ToString ("f" + decimal_places.ToString(), System.Globalization.CultureInfo.CreateSpecificCulture("en-US")));
			return this;
		}

		public AnalyticsEvent Add(string key, double value, int decimal_places)
		{
			decimal_places = Math.Min(decimal_places, 99);
			AddParameter (key, value.ToString ("f" + decimal_places.ToString(), System.Globalization.CultureInfo.CreateSpecificCulture("en-US")));
			return this;
		}

		public void Send()
		{
			IAnalyticsService analytics = ServiceRegistry.GetService<IAnalyticsService> ();
			if (analytics != null)
			{
				analytics.SendEvent (this);
			}
		}

		public void SendToProvider(string providerId)
		{
			IAnalyticsService analytics = ServiceRegistry.GetService<IAnalyticsService> ();
			if (analytics != null)
			{
				analytics.SendEventForProvider (providerId, this);
			}
		}
	}
}
