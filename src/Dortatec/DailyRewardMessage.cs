/*
 * Declares an immutable message reporting the current reward day, the consecutive-day total,
 * whether a day was missed, and the reward currency.
 */
using Dalrovik.Guts.Messages;
using UnityEngine;
using Dortatec.Battle;

namespace Dortatec
{
	public class DailyRewardMessage : Message
	{
		public DailyRewardMessage(int currentDay, int totalConsecutive, bool missedADay, Currency reward)
		{
			CurrentDay = currentDay;
			TotalConsecutive = totalConsecutive;
			MissedADay = missedADay;
			Reward = reward;
		}

		public int CurrentDay { get; private set; }
		public int TotalConsecutive { get; private set; }
		public bool MissedADay { get; private set; }
		public Currency Reward { get; private set; }
	}
}
