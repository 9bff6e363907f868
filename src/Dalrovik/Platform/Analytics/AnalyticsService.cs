/*
 * Forwards analytics session control, events and errors to native functions exported by the "game"
 * library, and keeps no state of its own. Each public method makes exactly one native call. The
 * object overloads unpack an AnalyticsEvent or AnalyticsError into a name, a key count and
 * parallel key and value arrays. The ForProvider variants pass a provider id as the first
 * argument.
 */
using System;
using System.Runtime.InteropServices;

using Dalrovik.Platform.Extensions;

namespace Dalrovik.Platform.Analytics
{
	public class AnalyticsService : IAnalyticsService
	{
		/// <summary>
		/// Each import binds by entry point name, so a missing library or entry point shows up as
		/// an exception on the first call rather than at construction.
		/// </summary>
		[DllImport( "game", EntryPoint="BFAnalyticsStartSession" )]
		private static extern void BFAnalyticsStartSession();

		[DllImport( "game", EntryPoint="BFAnalyticsStopSession" )]
		private static extern void BFAnalyticsStopSession();

		[DllImport( "game", EntryPoint="BFAnalyticsSendEvent" )]
		private static extern void BFAnalyticsSendEvent( string name );

		[DllImport( "game", EntryPoint="BFAnalyticsSendEventParams" )]
		private static extern void BFAnalyticsSendEventParams( string name, int count, string[] keys, string[] values );

		[DllImport( "game", EntryPoint="BFAnalyticsSendEventProviderParams" )]
		private static extern void BFAnalyticsSendEventProviderParams( string providerId, string name, int count, string[] keys, string[] values );

		[DllImport( "game", EntryPoint="BFAnalyticsSendError" )]
		private static extern void BFAnalyticsSendError( string name, string message );

		[DllImport( "game", EntryPoint="BFAnalyticsSendErrorProvider" )]
		private static extern void BFAnalyticsSendErrorProvider( string providerId, string name, string message );

		public AnalyticsService()
		{}
		
		public void StartSession()
		{
			AnalyticsService.BFAnalyticsStartSession();
		}

		public void StopSession()
		{
			AnalyticsService.BFAnalyticsStopSession();
		}

		public void SendEvent( string name )
		{
			AnalyticsService.BFAnalyticsSendEvent( name );
		}

		public void SendEvent( AnalyticsEvent analyticsEvent )
		{
			// The count comes from Keys, and both arrays are passed in list order, so the native
			// side pairs the key and value found at the same index.
			AnalyticsService.BFAnalyticsSendEventParams( analyticsEvent.Name, analyticsEvent.Keys.Count, analyticsEvent.Keys.ToArray(), analyticsEvent.Values.ToArray() );
		}

		public void SendEventForProvider( string providerId, AnalyticsEvent analyticsEvent )
		{
			AnalyticsService.BFAnalyticsSendEventProviderParams( providerId, analyticsEvent.Name, analyticsEvent.Keys.Count, analyticsEvent.Keys.ToArray(), analyticsEvent.Values.ToArray() );
		}

		public void SendError( string name, string message )
		{
			AnalyticsService.BFAnalyticsSendError( name, message );
		}

		/// <summary>
		/// Goes to the same native entry as SendError(string, string), so both overloads report an
		/// error the same way.
		/// </summary>
		public void SendError( AnalyticsError error )
		{
			AnalyticsService.BFAnalyticsSendError( error.Name, error.Message );
		}

		public void SendErrorForProvider( string providerId, string name, string message )
		{
			AnalyticsService.BFAnalyticsSendErrorProvider( providerId, name, message );
		}

		public void SendErrorForProvider( string providerId, AnalyticsError error )
		{
			AnalyticsService.BFAnalyticsSendErrorProvider( providerId, error.Name, error.Message );
		}
	}
}
