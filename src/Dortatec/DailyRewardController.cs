using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts;
using PlatformServiceRegistry = Dalrovik.Platform.Core.ServiceRegistry;
using PlatformIInformationService = Dalrovik.Platform.Core.IInformationService;
using U3dDebug = UnityEngine.Debug;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Dortatec {

/// <summary>
/// Daily reward controller.
/// </summary>
public class DailyRewardController : MessageBehaviour {
	#region properties
	[Inject]
	public DataController DataController {get;set;}
	[Inject]
	public CurrencyController CurrencyController {get;set;}
	[Inject]
	public UserdataController UserdataController {get;set;}
	[Inject]
	public RealtimeController RealtimeController {get;set;}
	
	private Userdata.DailyReward m_userdata = null;
	private List<DailyRewardData.DailyRewardEntry> m_data;
	/// <summary>
	/// False when any argument is null, there is no server time, today is already claimed, or too
	/// few battles are complete. HasServerTime is tested before GetDaysElapsed because that call
	/// throws without it, and the || stops first.
	/// </summary>
	public static bool ShouldShowDailyReward(DailyRewardController daily, BattleController battle, DataController data ){
		if( (daily == null) || (battle == null) || (data == null ) ) {
			// not enough information
			return false;
		}

		// first, has server time, cuz we need it ( experimental: are we sure we can't perform this action without server time???)
		if( !daily.HasServerTime || (daily.GetDaysElapsed() == 0) ) {
			return false;
		}
		
		// second, have they completed the required number of battles.
		if( battle.Battles.Count(x => x.completed) < data.GetByType<DailyRewardData>().numBattlesToComplete ) {
			return false;
		}

		// ir nevermind... they meet all reqs...
		return true;
	}
	#endregion
	#region Overrides
	public override void Setup () {
		base.Setup ();
		m_userdata = UserdataController.TheUserdata.dailyReward;
		m_data = DataController.GetByType<DailyRewardData>().data;
	}
	#endregion
	#region direct methods
	/// <summary>
	/// Do we have server time?
	/// </summary>
	/// <value><c>true</c> if this instance has server time; otherwise, <c>false</c>.</value>
	public bool HasServerTime {
		get {
			return RealtimeController.HasServerTime;
		}
	}

	/// <summary>
	/// determine the number of days elapsed since the last unpacking of the award
	/// if this is the first day run, then 0 will return.
	/// </summary>
	private int GetDaysElapsed() {
		// Counts calendar days in the device's local time zone, so the day turns at local
		// midnight: a claim stored on Monday and read on Wednesday gives 2. The stored year, month
		// and day must form a valid date, or the DateTime constructor throws.
		if( !HasServerTime ) {
			throw new System.NotSupportedException("This is only valid to call if HasServerTime is true");
		}

		// first get current time to datetime date.
		var currentTime = RealtimeController.ServerUTCDateTime;
		var localTime = currentTime.ToLocalTime();
		var today = localTime.Date;
		// then get the date from the previous time to datetime date.
		var previousTime = new System.DateTime(m_userdata.year,m_userdata.month,m_userdata.day,0,0,0,System.DateTimeKind.Local);
		// now, convert to num days.
		var days = (today - previousTime).Days;

		return days;
	}

	public int DaysSoFar {
		get { 
			return m_userdata.daysSoFar;
	}
	}
	/// <summary>
	/// Commits the award.
	/// </summary>
	/// <returns>null if there was no award... otherwise a Currency representing the currency earned.</returns>
	public Currency CommitAward(){
		if( !HasServerTime ) {
			// only way this can happen externally is if the server sent a message to call this, when we don't have server time.
			// just means we don't assume we know what the time is.
			return null;
		}

		// missed is true only when a day was skipped while a streak was running, that is, when
		// totalConsecutive was above zero.
		bool missed = false;
		int daysElapsed = GetDaysElapsed();
		// return null... we unpacked this awrd already.
		if( daysElapsed == 0 ) {
			return null;
		} else if( daysElapsed > 1 ) {
			// a day was skipped since the last claim, so the streak starts over.
			missed = m_userdata.totalConsecutive > 0;
			m_userdata.daysSoFar = 1;
			m_userdata.totalConsecutive = 1;
		} else {
			// have never reset to zero.
			m_userdata.daysSoFar++;
			m_userdata.totalConsecutive++;

		}

		// rollover? Start it back up.
		if( m_userdata.daysSoFar > m_data.Count ) {
			// daysSoFar cycles through the reward table while totalConsecutive keeps counting.
			// With 7 entries, an eighth straight day gives reward 1 again with a streak of 8.
			// m_data needs at least one entry, or the lookup fails even after this reset.
			m_userdata.daysSoFar = 1;
		}

		// grab the award
		var award = GiveAwardForDay( m_userdata.daysSoFar );

		// send feedback message.
		var feedback = new DailyRewardMessage( m_userdata.daysSoFar, m_userdata.totalConsecutive, missed, award );
		SendMessage(feedback);

		// commit server time to the userdata.
		var updated = RealtimeController.ServerUTCDateTime;
		var updatedLocal = updated.ToLocalTime();
		var updatedToday = updatedLocal.Date;
		m_userdata.year = updatedToday.Year;
		m_userdata.month = updatedToday.Month;
		m_userdata.day = updatedToday.Day;
		
		return award;
	}

	/// <summary>
	/// helper method to give the player the award.
	/// </summary>
	/// <returns>The award for the day.</returns>
	/// <param name="day">Day.</param>
	private Currency GiveAwardForDay(int day) {
		// day is 1-based: day 1 reads entry 0, so day must be from 1 to m_data.Count.
		int i = day - 1;
		DailyRewardData.DailyRewardEntry entry = m_data[i];
		Currency c = new Currency();
		c.SetAmount(entry.currency,(ulong)entry.amount);

		// actually give the player the currency.
		CurrencyController.AddCurrency(c);
		return c;
	}

	#endregion
	#region LocalNotificationHelper

	/// <summary>
	/// Gets the notifications.
	/// </summary>
	/// <returns>The notifications.</returns>
	public List<LocalNotificationController.Info> GetNotifications() {
		// just give the infos. Prefer Server time, but if we don't have server time, use device time

		var curTime = HasServerTime ? RealtimeController.ServerUTCDateTime : System.DateTime.UtcNow;
		var curLocal = curTime.ToLocalTime();
		var tomorrow = curLocal.Date.Add( System.TimeSpan.FromDays(1) );
		var secondsTillTomorrow = ( tomorrow - curLocal );
		var ret = new List<LocalNotificationController.Info>();
		var info = new LocalNotificationController.Info();
		info.Message = "Reinforcements have arrived. Claim your reward now!";
		// Delays count from the next local midnight, not from now. At 22:00 the gap is 2 h, so the
		// reminders fire 10 h, 19 h and 23 h later, at 08:00, 17:00 and 21:00.
		info.Seconds = (secondsTillTomorrow + TimeSpan.FromHours(8)).TotalSeconds;
		ret.Add(info);
		info = new LocalNotificationController.Info();
		info.Message = "Reinforcements have arrived. Claim your reward now!";
		info.Seconds = (secondsTillTomorrow + TimeSpan.FromHours(17)).TotalSeconds;
		ret.Add(info);
		info = new LocalNotificationController.Info();
		info.Message = "Cobra has launched a mission to steal your reward. This is your last chance to claim it!";
		info.Seconds = (secondsTillTomorrow + TimeSpan.FromHours(21)).TotalSeconds;
		ret.Add(info);
		return ret;
	}
	#endregion	
}

}
