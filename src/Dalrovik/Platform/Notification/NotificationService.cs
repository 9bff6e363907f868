/*
 * Connects notification registration, received and scheduled notifications, push details and badge
 * count to native functions in the "game" library. Registration and the two WaitForNext methods
 * are asynchronous: a ServiceResponseHandle travels to native code as an IntPtr, and a static
 * callback fulfills it later. List and string queries are synchronous: a Core.Tuple holder is kept
 * reachable by a GCHandle, filled by a callback during the native call, and returned after the
 * handle is freed. Consume and cancel calls identify a notification by its Id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Dalrovik.Platform.Core;
using Dalrovik.Platform.Extensions;
using Newtonsoft.Json;
using AOT;

namespace Dalrovik.Platform.Notification
{
	// Inside the namespace so that Core.Tuple wins over System.Tuple.
	using Dalrovik.Platform.Core;
	public class NotificationService : INotificationService
	{
		#region DLLImports

		/// <summary>
		/// Notification and registration types are enum values cast to int, so the enums must match
		/// the native numbering.
		/// </summary>
		[DllImport( "game" )]
		extern static private void BFNotificationRegisterForNotifications( OnRegisterForNotificationsDelegate callback, IntPtr handle, int registrationType );

		/// <summary>
		/// The count comes through the out parameter; the int return is a status.
		/// </summary>
		[DllImport( "game" )]
		extern static private int BFNotificationNumberOfReceivedNotifications( out int numberOfReceivedNotifications, int notificationType );

		[DllImport( "game" )]
		extern static private int BFNotificationGetReceivedNotifications( OnNotificationListDelegate callback, IntPtr handle, int notificationType );

		[DllImport( "game" )]
		extern static private void BFNotificationConsumeReceivedNotification( string id );

		[DllImport( "game" )]
		extern static private void BFNotificationConsumeAllReceivedNotifications( int notificationType );

		/// <summary>
		/// action and message are marshaled as UTF-16 strings with explicit lengths. The other
		/// strings and the parameter arrays use default marshaling, and parameterCount tells native
		/// code how many array entries to read.
		/// </summary>
		[DllImport( "game" )]
		extern static private int BFNotificationScheduleLocalNotificationAt( uint epochTimeSeconds, [MarshalAs(UnmanagedType.LPWStr)]string action, int actionLength, [MarshalAs(UnmanagedType.LPWStr)] string message, int messageLength, int badgeCount, string[] parameterKeys, string[] parameterValues, int parameterCount, string category );

		[DllImport( "game" )]
		extern static private void BFNotificationGetScheduledLocalNotifications( OnNotificationListDelegate callback, IntPtr handle );

		[DllImport( "game" )]
		extern static private void BFNotificationCancelScheduledLocalNotification( string id );

		[DllImport( "game" )]
		extern static private void BFNotificationCancelScheduledLocalNotifications();

		[DllImport( "game" )]
		extern static private void BFNotificationWaitForNextLocalNotification( OnWaitForNextNotificationDelegate callback, IntPtr handle );

		[DllImport( "game" )]
		extern static private void BFNotificationGetPushToken( OnGetStringDelegate callback, IntPtr handle );

		[DllImport( "game" )]
		extern static private void BFNotificationGetPushType( OnGetStringDelegate callback, IntPtr handle );

		[DllImport( "game" )]
		extern static private void BFNotificationWaitForNextRemoteNotification( OnWaitForNextNotificationDelegate callback, IntPtr handle );

		[DllImport( "game" )]
		extern static private void BFNotificationSetBadgeCount( int badgeCount );

		#endregion

		#region Callback delegates

		/// <summary>
		/// The native int code is cast to NotificationResponseCode, so both sides must use the same
		/// numbering.
		/// </summary>
		private delegate void OnRegisterForNotificationsDelegate( IntPtr handle, int responseCode );
		[MonoPInvokeCallback(typeof(OnRegisterForNotificationsDelegate))]
		static private void OnRegisterForNotificationsCallback( IntPtr handle, int responseCode )
		{
			var serviceResponseHandle = ServiceResponseHandle<NotificationResponseCode>.ServiceResponseHandleFromIntPtr(handle);
			if (serviceResponseHandle != null)
			{
				serviceResponseHandle.Fulfill((NotificationResponseCode)responseCode);
			}
		}

		// GetReceivedNotifications and GetScheduledLocalNotification
		private delegate void OnNotificationListDelegate( IntPtr handle, int jsonBytesLength, IntPtr jsonBytes );
		[MonoPInvokeCallback(typeof(OnNotificationListDelegate))]
		static private void OnNotificationListCallback( IntPtr handle, int jsonBytesLength, IntPtr jsonBytes )
		{
			// A zero handle is ignored. Any other value is cast straight back to the GCHandle the
			// caller allocated.
			if(handle != IntPtr.Zero)
			{
				var gcHandle = (GCHandle)handle;
				var holder = (Tuple<List<Notification>>)gcHandle.Target;
				// With zero length the holder keeps the null the caller set, so both list queries
				// return null, not an empty list, when native code sends no data.
				if (jsonBytesLength > 0)
				{
					var jsonString = MarshalExtensions.IntPtrByteArrayToString(jsonBytes, jsonBytesLength);
					holder.Item1 = JsonConvert.DeserializeObject<List<Notification>>(jsonString);
				}
			}
		}

		/// <summary>
		/// Carries a response code and a notification count, which are handed together to a
		/// two-value ServiceResponseHandle.
		/// </summary>
		private delegate void OnWaitForNextNotificationDelegate( IntPtr handle, int response_code, int notificationCount);
		[MonoPInvokeCallback(typeof(OnWaitForNextNotificationDelegate))]
		static private void OnWaitForNextNotificationCallback( IntPtr handle, int response_code, int notificationCount)
		{
			// Uses the handle with two type arguments, matching what both WaitForNext methods
			// create.
			var serviceResponseHandle = ServiceResponseHandle<NotificationResponseCode, int>.ServiceResponseHandleFromIntPtr( handle );
			if (serviceResponseHandle != null)
			{
				serviceResponseHandle.Fulfill((NotificationResponseCode)response_code, notificationCount);
			}
		}

		/// <summary>
		/// Shared by GetPushToken and GetPushType. The string arrives as a byte buffer with a
		/// length, not as a marshaled string.
		/// </summary>
		private delegate void OnGetStringDelegate( IntPtr handle, int stringBytesLength, IntPtr stringBytes );
		[MonoPInvokeCallback(typeof(OnGetStringDelegate))]
		static private void OnGetStringCallback( IntPtr handle, int stringBytesLength, IntPtr stringBytes )
		{
			if(handle != IntPtr.Zero)
			{
				var gcHandle = (GCHandle)handle;
				var holder = (Tuple<string>)gcHandle.Target;
				// A zero length leaves the holder's null in place, so the getter returns null.
				if (stringBytesLength > 0)
				{
					holder.Item1 = MarshalExtensions.IntPtrByteArrayToString(stringBytes, stringBytesLength);
				}
			}
		}

		#endregion

		#region INotificationService Members

		/// <summary>
		/// Returns at once. The response is fulfilled when native code calls
		/// OnRegisterForNotificationsCallback.
		/// </summary>
		public ServiceResponse<NotificationResponseCode> RegisterForNotifications( NotificationRegistrationType type )
		{
			var serviceResponseHandle = new ServiceResponseHandle<NotificationResponseCode>();
			BFNotificationRegisterForNotifications(OnRegisterForNotificationsCallback, serviceResponseHandle.GCHandleAsIntPtr, (int)type);
			return serviceResponseHandle.ServiceResponse;
		}
		
	    /// <summary>
	    /// The bool comes from the native status through ToBool, and the count is whatever the
	    /// native side wrote to the out parameter.
	    /// </summary>
	    public bool NumberOfReceivedNotifications( out int numberOfReceivedNotifications, NotificationType type )
		{
			return BFNotificationNumberOfReceivedNotifications( out numberOfReceivedNotifications, (int)type ).ToBool();
		}

		public List<Notification> GetReceivedNotifications( NotificationType type )
		{
			var holder = new Tuple<List<Notification>>(null);
			var gcHandle = GCHandle.Alloc(holder);
			BFNotificationGetReceivedNotifications(OnNotificationListCallback, (IntPtr)gcHandle, (int)type);
			gcHandle.Free();
			return holder.Item1;
		}

		/// <summary>
		/// Only the Id is sent, and a null notification throws NullReferenceException before the
		/// native call.
		/// </summary>
		public void ConsumeReceivedNotification( Notification notification )
		{
			BFNotificationConsumeReceivedNotification( notification.Id );
		}

		public void ConsumeAllReceivedNotifications( NotificationType type )
		{
			BFNotificationConsumeAllReceivedNotifications( (int)type );
		}

		public bool ScheduleLocalNotificationIn( TimeSpan timeSpan, LocalNotificationDescription notificationDescription )
		{
			// Adds the span to the current local time, so a one-hour span schedules one hour from
			// now.
			return ScheduleLocalNotificationAt( DateTime.Now + timeSpan, notificationDescription );
		}

		public bool ScheduleLocalNotificationAt( DateTime time, LocalNotificationDescription notificationDescription )
		{
			string[] keys;
			string[] values;
			int count;
			// Flattens the parameters into a count plus key and value arrays for the native call.
			notificationDescription.Parameters.ToArrays( out count, out keys, out values );
			// The time goes as uint seconds from ToUnixTime, and the Action and Message lengths
			// come from NullSafeLength.
			int scheduled = BFNotificationScheduleLocalNotificationAt( (uint)time.ToUnixTime(), notificationDescription.Action, notificationDescription.Action.NullSafeLength(), notificationDescription.Message, notificationDescription.Message.NullSafeLength(), notificationDescription.BadgeCount, keys, values, count, notificationDescription.Category );
			return scheduled.ToBool();
		}
		
	    public List<Notification> GetScheduledLocalNotifications()
		{
			var holder = new Tuple<List<Notification>>(null);
			var gcHandle = GCHandle.Alloc(holder);
			BFNotificationGetScheduledLocalNotifications(OnNotificationListCallback, (IntPtr)gcHandle);
			gcHandle.Free();
			return holder.Item1;
		}

		public void CancelScheduledLocalNotification( Notification notification )
		{
			BFNotificationCancelScheduledLocalNotification( notification.Id );
		}

		public void CancelScheduledLocalNotifications()
		{
			BFNotificationCancelScheduledLocalNotifications();
		}

		/// <summary>
		/// Returns at once. The response carries a code and a notification count once
		/// OnWaitForNextNotificationCallback runs.
		/// </summary>
		public ServiceResponse<NotificationResponseCode, int> WaitForNextLocalNotification()
		{
			var serviceResponseHandle = new ServiceResponseHandle<NotificationResponseCode, int>();
			BFNotificationWaitForNextLocalNotification(OnWaitForNextNotificationCallback, serviceResponseHandle.GCHandleAsIntPtr);
			return serviceResponseHandle.ServiceResponse;
		}

		public string GetPushToken()
		{
			// Starts as null, which is returned when native code sends no bytes.
			var holder = Tuple.Create((string)null);
			var gcHandle = GCHandle.Alloc(holder);
			BFNotificationGetPushToken(OnGetStringCallback, (IntPtr)gcHandle);
			gcHandle.Free();
			return holder.Item1;
		}
	

		public string GetPushType()
		{
			var holder = Tuple.Create((string)null);
			var gcHandle = GCHandle.Alloc(holder);
			BFNotificationGetPushType(OnGetStringCallback, (IntPtr)gcHandle);
			gcHandle.Free();
			return holder.Item1;
		}

		/// <summary>
		/// Same flow as WaitForNextLocalNotification, but for remote notifications.
		/// </summary>
		public ServiceResponse<NotificationResponseCode, int> WaitForNextRemoteNotification()
		{
			var serviceResponseHandle = new ServiceResponseHandle<NotificationResponseCode, int>();
			BFNotificationWaitForNextRemoteNotification(OnWaitForNextNotificationCallback, serviceResponseHandle.GCHandleAsIntPtr);
			return serviceResponseHandle.ServiceResponse;
		}
		
		public void SetBadgeCount( int badgeCount )
		{
			BFNotificationSetBadgeCount( badgeCount );
		}

		#endregion INotificationService
	}
}
