/*
 * Turns game messages into named analytics events and sends them through the registered
 * IAnalyticsService. Each handler builds an AnalyticsEvent with its own fields and passes it to
 * SendEventWithCommonParams. That method appends player level, completed node count, battle and
 * purchase counters and the device UUID, then SendEvent forwards the event and PrintEvent logs it.
 * Counters that persist between sessions (battles started, attempts per battle, purchases since
 * the last IAP, IAP count) live in the userdata's analytics section and are changed here as
 * messages arrive. Setup has to run before any handler, because it captures the userdata and UUID
 * that every event reads.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using UnityEngine;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using Dortatec.Battle;

using Dalrovik.Platform.Analytics;
using Dalrovik.Platform.Core;
using Dalrovik.Platform.Kochava;

namespace Dortatec
{
    public class AnalyticsController : MessageBehaviour
    {
        #region Properties
        
        [Inject]
        public UserdataController UserdataController { get; set; }
        
        [Inject]
        public ExperienceController ExperienceController { get; set; }
        
        [Inject]
        public BattleController BattleController { get; set; }

        [Inject]
        public CardController CardController { get; set; }

        [Inject]
        public CurrencyController CurrencyController { get; set; }
        
        #endregion
        
        #region Members
        
        /// <summary>
        /// Userdata captured in Setup; every handler reads or changes its analytics section, so it
        /// must be set before the first message arrives.
        /// </summary>
        private Userdata m_userdata = null;

        /// <summary>
        /// Sent as the UUID field of every event; stays "N/A" when the info service is missing or
        /// cannot answer the hw.uuid query.
        /// </summary>
        private string m_UUID = "N/A";
        
        #endregion
        
        #region MessageBehaviour

        /// <summary>
        /// Starts the analytics session and caches the userdata and hardware UUID that the common
        /// event parameters depend on.
        /// </summary>
        public override void Setup()
        {
            base.Setup();

            // Each analytics call looks the service up again, so a missing registration only skips
            // session start here and event sending later, not the rest of Setup.
            IAnalyticsService analytics = ServiceRegistry.GetService<IAnalyticsService>();
            if (analytics != null)
            {
                analytics.StartSession();
            }

            // m_userdata is left null when no userdata is loaded, and the handlers and
            // SendEventWithCommonParams then dereference it.
            if(UserdataController != null && UserdataController.TheUserdata != null)
            {
                m_userdata = UserdataController.TheUserdata;
            }

            IInformationService infoService = ServiceRegistry.GetService<IInformationService>();
            if (infoService != null)
            {
                string UUID = null;
		        // On a failed query m_UUID keeps its "N/A" default and only an error is logged.
		        if (infoService.Query("hw.uuid", out UUID))
		        {
			        m_UUID = UUID;
		        }
                else
                {
                    Debug.LogError("Could not get hw.uuid from info service");
                }
            }
        }

        public override void Begin()
        {
            base.Begin();
            
            // APP_START is sent once when this behaviour begins, carrying the screen size plus the
            // common parameters.
            AnalyticsEvent appStart = new AnalyticsEvent("APP_START");
            
            int screenWidth = Screen.width;
            int screenHeight = Screen.height;
            float screenRatio = (float) screenWidth / (float) screenHeight; // e.g. Iphone 5 is 1.775 (640 x 1136)

            // Formats as width x height with the ratio to two decimals; for example 1920 by 1080
            // gives "1920x1080 (1.78)".
            appStart.Add("SCREEN_SIZE", string.Format("{0}x{1} ({2:F2})", screenWidth, screenHeight, screenRatio));
            SendEventWithCommonParams(appStart);

        }
        
        /// <summary>
        /// Logs an event as its name followed by one "key --&gt; value" line per pair, matching
        /// keys to values by their position in the two collections.
        /// </summary>
        private void PrintEvent(AnalyticsEvent e)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("AnalyticsEvent: ");

            builder.AppendLine(e.Name);

            string[] keys = e.Keys.ToArray();
            string[] values = e.Values.ToArray();

            // A mismatch is only reported here; the loop below still prints pairs up to the
            // shorter of the two arrays.
            if (keys.Length != values.Length)
            {
                Debug.LogError("AnalyticsController: Mismatch with number of keys and values.\nDid you use .Add() with a boolean, because that function has a bug.\nInstead pass in the string \"true\" or \"false\" ");
            }

            for(int i = 0; i < keys.Length && i < values.Length; i++)
            {
                builder.Append(keys[i]);
                builder.Append(" --> ");
                builder.AppendLine(values[i]);
            }

            string result = builder.ToString();
            Debug.Log(result);
        }
        
        /// <summary>
        /// Forwards the event only when a service is registered and the key and value counts match,
        /// but always logs it through PrintEvent, so unsent events still show in the log.
        /// </summary>
        private void SendEvent(AnalyticsEvent e)
        {
            IAnalyticsService analytics = ServiceRegistry.GetService<IAnalyticsService>();

            if (analytics != null &&
                e.Keys.Count == e.Values.Count)
            {
                analytics.SendEvent(e);
            }
            
            PrintEvent(e);
        }

        /// <summary>
        /// Adds the parameters shared by every event and then sends it; relies on m_userdata having
        /// been set in Setup.
        /// </summary>
        private void SendEventWithCommonParams(AnalyticsEvent e)
        {
            int playerLevel = ExperienceController.Level;
            // Reported one higher than ExperienceController.Level, so a Level of 0 is sent as 1.
            e.Add("PLAYER_LEVEL", playerLevel + 1);

            // Counts battles whose completed flag is set across all zones, so each node counts
            // once however often it was won.
            int nodesCompleted = BattleController.Battles.Count(b => b.completed);
            e.Add("UNIQUE_NODES_COMPLETED", nodesCompleted);

            // Both counters come from the persisted analytics section; totalBattlesStarted is
            // raised in OnGameStartMessage before its event is built, so BATTLE_START already
            // includes the battle being started.
            e.Add("TOTAL_BATTLES_STARTED", m_userdata.analytics.totalBattlesStarted);
            e.Add("NUM_IAPS", m_userdata.analytics.numIAPs);

            e.Add("UUID", m_UUID);

            SendEvent(e);
        }
        
        #endregion

        #region Messages

        [MessageAttribute(MessagePriority.Default)]
        public void OnGameStartMessage(GameStartMessage message)
        {
            BattleController.Battle battle = message.Battle;
            ZoneData.BattleMetaData batteMetaData = battle.battleMetaData;

            // Incremented before the common parameters are added, so the event reports the new
            // total.
            m_userdata.analytics.totalBattlesStarted++;

            // Zone name, then depth and node shifted to one-based and zero-padded to two digits;
            // depth 0 and node 4 in a zone printed as Z give "Z-D01-N05". OnGameOverMessage builds
            // the same key so start and complete events can be matched.
            string battleKey = string.Format("{0}-D{1:D2}-N{2:D2}", batteMetaData.zone.ToString(), batteMetaData.depth + 1, batteMetaData.node + 1);

            AnalyticsEvent startEvent = new AnalyticsEvent("BATTLE_START");
            startEvent.Add("BATTLE_KEY", battleKey);

            // person's loadout
            var validSkills = new List<CardController.Card>();
            // Fills validSkills with the equipped skill cards; each gets SKILL_1, SKILL_2 and so
            // on in list order.
            CardController.GetEquippedCards<SkillCardData>(ref validSkills);
            for (int i = 0; i < validSkills.Count; i++)
            {
                startEvent.Add("SKILL_" + (i + 1), validSkills[i].cardData.displayName);
            }
            // Pads the slots up to three with "EMPTY"; with one skill equipped SKILL_2 and SKILL_3
            // are EMPTY, and with three or more this loop does not run and every equipped card is
            // still sent.
            for (int i = validSkills.Count; i < 3; i++)
            {
                startEvent.Add("SKILL_" + (i + 1), "EMPTY");
            }

            var validAbilities = new List<CardController.Card>();
            // Abilities follow the same scheme as skills: one ABILITY_n per equipped card, padded
            // with "EMPTY" up to three.
            CardController.GetEquippedCards<AbilityCardData>(ref validAbilities);
            for (int i = 0; i < validAbilities.Count; i++)
            {
                startEvent.Add("ABILITY_" + (i + 1), validAbilities[i].cardData.displayName);
            }
            for (int i = validAbilities.Count; i < 3; i++)
            {
                startEvent.Add("ABILITY_" + (i + 1), "EMPTY");
            }

            SendEventWithCommonParams(startEvent);
        }
        
        [MessageAttribute(MessagePriority.Default)]
        public void OnGameOverMessage(GameOverMessage message)
        {
            AnalyticsEvent completeEvent = new AnalyticsEvent("BATTLE_COMPLETE");

            BattleController.Battle battle = message.Battle;
            ZoneData.BattleMetaData batteMetaData = battle.battleMetaData;
            BattleData battleData = batteMetaData.BattleData;
            
            string battleKey = string.Format("{0}-D{1:D2}-N{2:D2}", batteMetaData.zone.ToString(), batteMetaData.depth + 1, batteMetaData.node + 1);
            completeEvent.Add("BATTLE_KEY", battleKey);

            // BATTLE_TYPE joins the battle type and its variable with a dash, as in
            // "Type-Variable".
            string battleType = battleData.BattleType.ToString();
            battleType += '-';
            battleType += battleData.BattleVariable.ToString();
            completeEvent.Add("BATTLE_TYPE", battleType);

            int score = message.ScoreState.TotalScore;
            completeEvent.Add("SCORE", score);

            // REASON carries the level state's name, which tells why the battle ended.
            completeEvent.Add("REASON", message.LevelState.ToString());

            // IS_FIRST_WIN is only meaningful on a win; losses send the string "N/A".
            if (message.Won)
            {
                completeEvent.Add("IS_FIRST_WIN", !message.PreviouslyCompleted == battle.completed);
            }
            else
            {
                completeEvent.Add("IS_FIRST_WIN", "N/A");
            }

            // Attempts are counted per battle key in the persisted analytics dictionary; a key
            // with no entry leaves numAttempts at 0, so the first attempt reports 1.
            string battleHash = battle.Key;
            int numAttempts = 0;
            m_userdata.analytics.battleAttempts.TryGetValue(battleHash, out numAttempts);
            numAttempts++;
            completeEvent.Add("ATTEMPTS", numAttempts);

            // A win clears the counter so a later replay starts again at 1; a loss stores the new
            // count, e.g. two earlier losses stored as 2 make this attempt 3 and 3 is saved.
            if (message.Won)
            {
                m_userdata.analytics.battleAttempts.Remove(battleHash);
            }
            else
            {
                m_userdata.analytics.battleAttempts[battleHash] = numAttempts;
            }
            
            completeEvent.Add("CONTINUES_USED", message.ContinuesUsed);

            completeEvent.Add("HITS_TO_PLAYER", message.HitsToPlayer);

            // Lifetime earned gold and medals, sent as strings.
            Currency earnedCurrency = CurrencyController.EarnedToDate;
            completeEvent.Add("GOLD_TO_DATE", earnedCurrency.GetAmount(CurrencyType.Gold).ToString());
            completeEvent.Add("MEDALS_TO_DATE", earnedCurrency.GetAmount(CurrencyType.Medals).ToString());

            // True when this battle's reward included any epic keys; the value is sent as "True"
            // or "False" followed by a space and the level state name.
            bool gotEpicKey = message.ScoreState.rewardCurrency.GetAmount(CurrencyType.EpicKey) != 0;
            completeEvent.Add("GOT_EPIC_KEY", gotEpicKey.ToString() + ' ' + message.LevelState.ToString());

            SendEventWithCommonParams(completeEvent);
        }
        
        [MessageAttribute(MessagePriority.Default)]
        public void OnBoughtSomethingMessage(BoughtSomethingMessage message)
        {
            AnalyticsEvent boughtEvent = new AnalyticsEvent("BOUGHT_STUFF");

            boughtEvent.Add("DESCRIPTION", message.Description);

            // Only the dominant currency of the cost is reported; its Key is sent as the currency
            // type and its Value as the amount.
            var cost = message.Cost.GetDominantCurrency();
            boughtEvent.Add("CURRENCY_TYPE", cost.Key.ToString());
            boughtEvent.Add("CURRENCY_AMOUNT", cost.Value.ToString());

            // A negative itemSinceIAP is reported as "N/A" and left unchanged; once OnIAPMessage
            // sets it to 0, each purchase counts up, so the first purchase after an IAP reports 1.
            if (m_userdata.analytics.itemSinceIAP >= 0)
            {
                m_userdata.analytics.itemSinceIAP++;
                boughtEvent.Add("SINCE_IAP", m_userdata.analytics.itemSinceIAP);
            }
            else
            {
                boughtEvent.Add("SINCE_IAP", "N/A");
            }

            SendEventWithCommonParams(boughtEvent);
        }

        [MessageAttribute(MessagePriority.Default)]
        public void OnBoughtCardMessage(BoughtCardMessage message)
        {
            AnalyticsEvent boughtEvent = new AnalyticsEvent("CARD_GOT");

            CardController.Card card = message.Card;
            CardData cardData = card.cardData;

            string displayName = cardData.displayName;
            string rarityName = cardData.rarity.ToString();
            bool isBurner = cardData.burner;

            // KEY joins display name and rarity with a dash and appends "-Burner" for burner
            // cards, e.g. name-rarity or name-rarity-Burner.
            boughtEvent.Add("KEY", displayName + '-' + rarityName + (isBurner ? "-Burner" : string.Empty));

            boughtEvent.Add("DISPLAY_NAME", cardData.displayName);
            boughtEvent.Add("RARITY", rarityName);
            boughtEvent.Add("BURNER", isBurner);

            var cost = message.Cost.GetDominantCurrency();
            boughtEvent.Add("CURRENCY_TYPE", cost.Key.ToString());
            boughtEvent.Add("CURRENCY_AMOUNT", cost.Value.ToString());

            SendEventWithCommonParams(boughtEvent);
        }

        [MessageAttribute(MessagePriority.Default)]
        public void OnUpgradeCardMessage(UpgradeCardMessage message)
        {
            AnalyticsEvent upgradeEvent = new AnalyticsEvent("CARD_UPGRADE");
            
            CardController.Card card = message.Card;
            CardData cardData = card.cardData;

            string displayName = cardData.displayName;
            string rarityName = cardData.rarity.ToString();
            bool isBurner = cardData.burner;
            
            upgradeEvent.Add("KEY", displayName + '-' + rarityName + (isBurner ? "-Burner" : string.Empty));
            
            upgradeEvent.Add("DISPLAY_NAME", displayName);
            upgradeEvent.Add("RARITY", rarityName);
            // LEVEL is sent one above card.level, so a card.level of 0 is reported as 1.
            upgradeEvent.Add("LEVEL", card.level + 1); 
            
            var cost = message.Cost.GetDominantCurrency();
            upgradeEvent.Add("CURRENCY_TYPE", cost.Key.ToString());
            upgradeEvent.Add("CURRENCY_AMOUNT", cost.Value.ToString());
            
            SendEventWithCommonParams(upgradeEvent);
        }

        [MessageAttribute(MessagePriority.Default)]
        public void OnSellCardMessage(SellCardMessage message)
        {
            AnalyticsEvent sellEvent = new AnalyticsEvent("CARD_SELL");
            
            CardController.Card card = message.Card;
            CardData cardData = card.cardData;
            
            string displayName = cardData.displayName;
            string rarityName = cardData.rarity.ToString();
            bool isBurner = cardData.burner;
            
            sellEvent.Add("KEY", displayName + '-' + rarityName + (isBurner ? "-Burner" : string.Empty));
            
            sellEvent.Add("DISPLAY_NAME", displayName);
            sellEvent.Add("RARITY", rarityName);
            sellEvent.Add("BURNER", isBurner);

            // For a sale the sale price, not a cost, supplies the dominant currency.
            var cost = message.SalePrice.GetDominantCurrency();
            sellEvent.Add("CURRENCY_TYPE", cost.Key.ToString());
            sellEvent.Add("CURRENCY_AMOUNT", cost.Value.ToString());
            
            SendEventWithCommonParams(sellEvent);
        }

        [MessageAttribute(MessagePriority.Default)]
        public void OnNoEnergyViewClosedMessage(NoEnergyViewClosedMessage message)
        {
            AnalyticsEvent noEnergyEvent = new AnalyticsEvent("OUT_OF_ENERGY");
            
            // HOW is the name of the message's How value and VIDEO_AVAILABLE is passed as sent in
            // the message.
            noEnergyEvent.Add("HOW", message.How.ToString());
            noEnergyEvent.Add("VIDEO_AVAILABLE", message.VideoAvailable);
            
            SendEventWithCommonParams(noEnergyEvent);
        }

        [MessageAttribute(MessagePriority.Default)]
        public void OnIAPMessage(IAPMessage message)
        {
            // Any IAP result, success or not, restarts the purchases-since-IAP counter at 0, while
            // only a success raises numIAPs.
            m_userdata.analytics.itemSinceIAP = 0;

            if (message.Result == IAPMessage.ResultType.Success)
            {
               m_userdata.analytics.numIAPs ++;
            }

            // The event name carries the result in upper case, so a Success result gives
            // "IAP_SUCCESS".
            string analyticsName = "IAP_" + message.Result.ToString().ToUpper();
            AnalyticsEvent iapEvent = new AnalyticsEvent(analyticsName);

            iapEvent.Add("PRODUCT_NAME", message.ProductName);
            // Strips every "$" and surrounding whitespace from the price text, so "$4.99 " becomes
            // "4.99".
            string formattedUSD = message.USD.Replace("$", string.Empty).Trim();
            iapEvent.Add("APPROX_USD", formattedUSD);

            SendEventWithCommonParams(iapEvent);

            // Only successful purchases are also passed to the IKochavaService, using the same
            // event name and USD text as the analytics event.
            if (message.Result == IAPMessage.ResultType.Success)
            {
                IKochavaService kochava = ServiceRegistry.GetService<IKochavaService>();
                if(kochava != null)
                {
                	kochava.TrackEvent(analyticsName, formattedUSD);
                }
            }
        }

        [MessageAttribute(MessagePriority.Default)]
        public void OnDailyRewardMessage(DailyRewardMessage message)
        {
            AnalyticsEvent dailyRewardEvent = new AnalyticsEvent("DAILY_REWARD");

            dailyRewardEvent.Add("CURRENT_DAY", message.CurrentDay);
            dailyRewardEvent.Add("TOTAL_CONSEC", message.TotalConsecutive);
            dailyRewardEvent.Add("MISSED_A_DAY", message.MissedADay);

            var reward = message.Reward.GetDominantCurrency();
            // The reward is sent as amount, a space, then currency type of its dominant currency.
            dailyRewardEvent.Add("Reward", reward.Value.ToString() + ' ' + reward.Key.ToString());

            SendEventWithCommonParams(dailyRewardEvent);

        }

        #endregion
    }
}
