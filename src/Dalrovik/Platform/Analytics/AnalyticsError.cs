/*
 * Holds an error name and message and hands itself to whatever IAnalyticsService the
 * ServiceRegistry holds, either for all providers or for one provider id; when no service is
 * registered, both send methods silently drop the error.
 */
using Dalrovik.Platform.Core;


namespace Dalrovik.Platform.Analytics
{
	/// <summary>
	/// Analytics error, containing a name and a message.
	/// </summary>
	public class AnalyticsError
	{
		public AnalyticsError(string name, string message)
		{
			Name = name;
			Message = message;
		}

		public string Name
		{
			get;
			private set;
		}

		public string Message
		{
			get;
			private set;
		}

		public void Send()
		{
			IAnalyticsService analytics = ServiceRegistry.GetService<IAnalyticsService> ();
			if (analytics != null)
			{
				analytics.SendError (this);
			}
		}

		public void SendToProvider(string providerId)
		{
			IAnalyticsService analytics = ServiceRegistry.GetService<IAnalyticsService> ();
			if (analytics != null)
			{
				analytics.SendErrorForProvider (providerId, this);
			}
		}
	}
}
