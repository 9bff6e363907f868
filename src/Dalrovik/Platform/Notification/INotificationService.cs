/*
 * Notification types: registration is either local only or local and remote, responses use
 * NotificationResponseCode, and received notifications are tagged None, Local or Remote. The
 * service registers for notifications, lists and consumes received ones by type, schedules local
 * ones by delay or by absolute time, and cancels them. It also waits for the next local or remote
 * notification as a response carrying an int, and exposes the push token, the push type and the
 * badge count.
 */
using System;
using System.Collections.Generic;
using Dalrovik.Platform.Core;

namespace Dalrovik.Platform.Notification
{
    /// <summary>
    /// The type of notification server a client is service.
    /// </summary>
    public enum NotificationRegistrationType
    {
        Local,
        LocalAndRemote
    }

    public enum NotificationResponseCode
    {
        /// <summary>
        /// Invalid is -1, leaving Success as the zero default.
        /// </summary>
        Invalid = -1,
        Success = 0,
        ServiceNotInitialized = 1,
        InternalError = 2,
        RequestInFlight = 3,
        Unimplemented = 4,
        RemoteNotificationsUnavailable = 5,
    }

    /// <summary>
    /// Type of notification receieved.
    /// </summary>
    public enum NotificationType
    {
        None,
        Local,
        Remote
    }
}
namespace Dalrovik.Platform.Notification
{
    public interface INotificationService
    {
        ServiceResponse<NotificationResponseCode> RegisterForNotifications(
            NotificationRegistrationType type);

        bool NumberOfReceivedNotifications(out int numberOfReceivedNotifications, NotificationType type);

        List<Notification> GetReceivedNotifications(NotificationType type);

        void ConsumeReceivedNotification(Notification notification);

        void ConsumeAllReceivedNotifications(NotificationType type);

        /// <summary>
        /// The In form takes a TimeSpan and the At form takes a DateTime; both return a bool.
        /// </summary>
        bool ScheduleLocalNotificationIn(TimeSpan time,
                                          LocalNotificationDescription notificationDescription);

        bool ScheduleLocalNotificationAt(DateTime time,
                                          LocalNotificationDescription notificationDescription);

        List<Notification> GetScheduledLocalNotifications();

        void CancelScheduledLocalNotification(Notification notification);

        void CancelScheduledLocalNotifications();

        ServiceResponse<NotificationResponseCode, int> WaitForNextLocalNotification();

        string GetPushToken();

        string GetPushType();

        ServiceResponse<NotificationResponseCode, int> WaitForNextRemoteNotification();

        void SetBadgeCount(int count);
    }
}
