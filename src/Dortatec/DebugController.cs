/*
 * Holds debug toggles and cheat actions that act on the injected controllers and on user data.
 * Setting Automation also sets AutoPlay, which BattleContext reads to choose AI input. ShowFPS
 * adds or removes an FPSCounter on this object, and TutorialDisabled is stored in PlayerPrefs. The
 * cheat methods complete every battle, unlock cards, shift daily-reward dates and counters, empty
 * a currency or add a key.
 */
using Dalrovik;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using UnityEngine;
using Dortatec;

/**
 * Used to control joes debug settings. Should be called by Unity messages from authoring scenes
 * such as DebugUI.
 */
namespace Dortatec
{
    public class DebugController : MessageBehaviour
    {
		private bool m_automation = false;

		[Inject]
		public BattleController BattleController { get; set; }

		[Inject]
		public UserdataController UserdataController { get; set; }

		[Inject]
		public RealtimeController RealtimeController { get; set; }

		[Inject]
		public CurrencyController CurrencyController { get; set; }

		[Inject]
		public CardController CardController { get; set; }

		public bool GodMode { get; set; }

		public bool AutoPlay { get; set; }
		/// <summary>
		/// Setting Automation to true or false copies the value to AutoPlay. Setting AutoPlay
		/// directly leaves Automation unchanged.
		/// </summary>
		public bool Automation
		{
			get
			{
				return m_automation;
			}
			set
			{
				m_automation = value;

				// keep autoPlay in sync with automation
				AutoPlay = value;
			}
		}

		/// <summary>
		/// Reads true only while an FPSCounter exists and is active and enabled. Setting true adds
		/// one only if it is missing; setting false destroys it.
		/// </summary>
		public bool ShowFPS
		{
			get
			{
				FPSCounter cmp = this.gameObject.GetComponent<FPSCounter>();
				return cmp != null && cmp.isActiveAndEnabled;
			}
			set
			{
				if(value)
				{
					gameObject.GetOrAddComponent<FPSCounter>();
				}
				else
				{
					FPSCounter cmp = this.gameObject.GetComponent<FPSCounter>();
					if (cmp != null)
					{
						Destroy(cmp);
					}
				}
			}
		}

		/// <summary>
		/// Stored as 1 or 0 under "tutorial_disabled", so it persists between sessions. A missing
		/// key reads as false.
		/// </summary>
		public bool TutorialDisabled
		{
			get
			{
				return PlayerPrefs.GetInt("tutorial_disabled", 0) == 1;
			}
			set
			{
				PlayerPrefs.SetInt("tutorial_disabled", value ? 1 : 0);
			}
		}

        public override void Setup()
        {	
            base.Setup();
        }

        /// <summary>
        /// Gives each battle its own Completion with a made-up score of 1337 and passes it to the
        /// battle controller as if that battle had been won.
        /// </summary>
        public void UnlockAllBattles()
        {
            foreach(BattleController.Battle b in BattleController.Battles)
            {
                BattleController.Completion completion = new BattleController.Completion();
                completion.scoreState = new ScoreController.BattleCompleteScoreState();
                completion.scoreState.gameScoreState.score = 1337.0f;
                completion.scoreState.Finalize(false, null);
                completion.battle = b;

                BattleController.CompleteBattle(completion);
            }
        }

        public void UnlockAllCards()
        {
            CardController.UnlockAllCards();
        }

        /// <summary>
        /// Takes the server UTC time converted to local time and drops the time of day. The daily
        /// reward's stored date becomes that day minus the given days, so 1 means yesterday.
        /// </summary>
        public void ChangeCheckinToTodayMinus(int days)
        {
            System.DateTime utc = RealtimeController.ServerUTCDateTime;
            System.DateTime realday = utc.ToLocalTime();
            System.DateTime today = realday.Date;
            System.DateTime daymatter = today - System.TimeSpan.FromDays(days);
            Userdata.DailyReward reward = UserdataController.TheUserdata.dailyReward;
            reward.year = daymatter.Year;
            reward.month = daymatter.Month;
            reward.day = daymatter.Day;
        }

        /// <summary>
        /// Adds to the running count of days; a negative argument lowers it.
        /// </summary>
        public void IncrementConseuctiveDays(int days)
        {
            Userdata.DailyReward reward = UserdataController.TheUserdata.dailyReward;
            reward.daysSoFar += days;
        }


        /// <summary>
        /// For Energy, infinite energy is turned off and the energy timer is reset to the current
        /// uptime first. Then, for any type, a cost equal to the current balance of that type is
        /// paid.
        /// </summary>
        public void ZeroCurrency(CurrencyType type)
        {
            if(type == CurrencyType.Energy)
            {
                Userdata.Currency c = UserdataController.TheUserdata.currency;
                c.infiniteEnergy = false;
                c.lastEnergyUptime = RealtimeController.Uptime;
                CurrencyController.FakeEnergyCheckTime();
            }


            ulong amt = CurrencyController.Currency.GetAmount(type);
            CurrencyController.PayCost(new Currency(type, amt));
        }

        /// <summary>
        /// Adds exactly one EpicKey per call.
        /// </summary>
        public void AddEpicKey()
        {
            CurrencyController.AddCurrency(new Currency(CurrencyType.EpicKey, 1));
        }
    }
}
