using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts;
using PlatformServiceRegistry = Dalrovik.Platform.Core.ServiceRegistry;
using PlatformINotificationService = Dalrovik.Platform.Notification.INotificationService;
using PlatformLocalNotificationDescription = Dalrovik.Platform.Notification.LocalNotificationDescription;
using PlatformNotificationRegistrationType = Dalrovik.Platform.Notification.NotificationRegistrationType;
using System.Collections.Generic;
using System;


namespace Dortatec {
/// <summary>
/// Local notification controller.
/// </summary>
public class LocalNotificationController : MessageBehaviour {

	[Inject]
	public DailyRewardController DailyRewardController {get;set;}

	[Inject]
	public CurrencyController CurrencyController {get;set;}

	private const string Category = "dortatec_ln_category";
	private const string Action = "defeat Cobra!";
	private const int BadgeCount = 1;
	/// <summary>
	/// Notifications due in under 300 seconds are dropped, not moved later.
	/// </summary>
	private const double minSeconds = 300;

	#region DataBlobs
	public class Info {
		public double Seconds;
		public string Message;
	}

	#endregion

	#region MessageBehavior
	public override void Setup() {
		base.Setup();
		PlatformINotificationService ss = PlatformServiceRegistry.GetService<PlatformINotificationService>();
		if( ss != null ) {
			clearNotifsAndBadge(ss);
		}
	}

	private const string BasicMessage = "Don't let Cobra win - Get back to the battle!";
	private int[] BasicMessageDays = new int[] { 3, 5, 7, 14, 30 };
	
	[Message( MessagePriority.Default )]
	public void OnDailyRewardMessage( DailyRewardMessage message ) {
		// we are using system time units... register for the ability.
		PlatformINotificationService ss = PlatformServiceRegistry.GetService<PlatformINotificationService>();
		if( ss != null ) {
			// Permission is requested only once a daily reward message arrives, not at startup.
			ss.RegisterForNotifications( PlatformNotificationRegistrationType.Local );
		}
	}
	
	private void OnApplicationFocus(bool focus) {
		PlatformINotificationService ss = PlatformServiceRegistry.GetService<PlatformINotificationService>();
		if( ss == null ) {
			return;
		}
		// Every focus change cancels all pending notifications and only losing focus schedules a
		// fresh set, so returning to the app clears them.
		clearNotifsAndBadge(ss);
		if( !focus ) {
			// DailyRewardController and CurrencyController must both be injected, since both are
			// used here without null checks.
			var notifications = new List<Info>();
			// add all the notifications from the daily reward. Since this only uses major time units, the time sent difference
			//   should be grand.
			notifications.AddRange(DailyRewardController.GetNotifications());
			notifications.AddRange(CurrencyController.GetNotifications());

			// add basic notifications in case none of the current notifications are longer than the app is
			// left in the background.
			foreach( int day in BasicMessageDays ) {
				var info = new Info();
				// Counted from the moment focus is lost: day 3 is 259,200 seconds.
				info.Seconds = day * 24 * 60 * 60;
				info.Message = BasicMessage;
				notifications.Add(info);
			}

			// prebuild some structs.
			var descriptor = new PlatformLocalNotificationDescription();
			// One descriptor serves every notification; only Message changes between calls.
			descriptor.Action = Action;
			descriptor.BadgeCount = BadgeCount;
			descriptor.Category = Category;

			// create them all and push the events
			foreach( var notifInfo in notifications ) {
				// device doesn't let us schedule anything shorter than 5 mins away.
				if( notifInfo.Seconds >= minSeconds ) {
					descriptor.Message = notifInfo.Message;
					var timeSpan = TimeSpan.FromSeconds(notifInfo.Seconds);
					ss.ScheduleLocalNotificationIn(timeSpan, descriptor);
				}
			}
		}
	}

	void clearNotifsAndBadge(PlatformINotificationService srv) {
		// clear notifications
		srv.CancelScheduledLocalNotifications();
		srv.SetBadgeCount(0);
	}
	#endregion
}

}
