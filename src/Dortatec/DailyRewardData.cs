/*
 * Configures daily rewards: a serializable list of currency-and-amount entries, each defaulting to
 * one Medal, and the number of battles to complete, which defaults to two.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dortatec
{
    public class DailyRewardData : Data 
	{
		[System.Serializable]
        public class DailyRewardEntry
        {
            public CurrencyType currency = CurrencyType.Medals;
            public int amount = 1;
        }
        
        public List<DailyRewardEntry> data;

        public int numBattlesToComplete = 2;
    }
}
