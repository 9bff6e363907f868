using UnityEngine;
using Dalrovik.Guts;
using Dalrovik.Platform;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts.Larva;
using Dalrovik.Platform.Coroutines;

using System;
using System.Collections;
using System.Collections.Generic;

namespace Dortatec
{
	/// <summary>
	/// Holds the player's balance and lifetime earnings, mirrors both into userdata after each
	/// change, and refills energy from elapsed realtime uptime.
	/// </summary>
	public class CurrencyController : MessageBehaviour 
	{
		private Currency			m_currency = new Currency();
		private Currency			m_earnedToDate = new Currency();
		
		private Userdata.Currency			m_userdata = null;
		private DefaultData.CurrencyController		m_defaults = null;
		
		private double timeOfNextEnergy = 0;
		private IRoutine checkEnergyCoroutine;
		
		[Inject]
		public UserdataController UserdataController { get; set; }
		
		[Inject]
		public DataController DataController { get; set; }
		
		[Inject]
		public RealtimeController RealtimeController { get; set; }
		
		public Currency Currency
		{
			// Hands out a copy so callers cannot change the balance without going through
			// AddCurrency or PayCost.
			get { return new Currency(m_currency); }
		}
		
		public Currency EarnedToDate
		{
			get { return new Currency(m_earnedToDate); }
		}
		
		public bool InfiniteEnergy
		{
			// Always true here, so CanAfford and PayCost ignore energy costs and GetNotifications
			// never schedules anything.
			get{return true;}
		}
		
		public bool IsEnergyMaxed
		{
			get{return true;}
		}
		
		public override void Setup ()
		{
			base.Setup();
			
			if (this.DataController != null)
			{
				DefaultData myDefaults = this.DataController.GetByType<DefaultData>();
				if (myDefaults != null)
				{
					m_defaults = myDefaults.currencyController;
				}
			}
				
			if (this.UserdataController != null && this.UserdataController.TheUserdata != null && this.UserdataController.TheUserdata.currency != null)
			{
				m_userdata = this.UserdataController.TheUserdata.currency;
			}
			else
			{
				m_userdata = new Userdata.Currency();
			}
			
			// Order matters: the balance must be loaded before the energy update adds to it, and
			// userdata is written last so it matches.
			LoadCurrency();
			ReInitCheckEnergyTimeCoroutine();
			UpdateUserdata();
		}
		
		[Message(MessagePriority.Lowest)]
		public void OnBattleCompletedMessage ( BattleCompletedMessage		message )
		{
			Currency rewardedCurrency = message.ScoreState.rewardCurrency;
			AddCurrency(rewardedCurrency);
		}
		
		///////////////////////////////////////////////////////////////////////
		
		public void AddCurrency( Currency		currencyToAdd )
		{	
			// Earned-to-date only grows here; spending in PayCost leaves it untouched.
			m_currency = m_currency + currencyToAdd;
			m_earnedToDate = m_earnedToDate + currencyToAdd;
			
			UpdateUserdata();
			
			SendMessage( new CurrencyChangedMessage() );
		}
		
		public bool CanAfford( Currency		cost )
		{
			if (this.InfiniteEnergy)
			{
				if (cost.GetAmount(CurrencyType.Energy) > 0)
				{
					// Copy first so the energy zeroing does not show up in the caller's cost
					// object.
					cost = new Currency(cost); //don't modify the passed in argument
					cost.SetAmount(CurrencyType.Energy, 0);
				}
			}
			return m_currency.CanAfford(cost);
		}

		//return true on success, false on insufficient funds
		public bool PayCost( Currency		cost )
		{
			//if the player is trying to buy something directly using energy and they have infinite energy
			//instead of automatically failing, just don't try and buy any energy
			if (this.InfiniteEnergy)
			{
				if (cost.GetAmount(CurrencyType.Energy) > 0)
				{
					cost = new Currency(cost); //don't modify the passed in argument
					cost.SetAmount(CurrencyType.Energy, 0);
				}
			}
			if (CanAfford(cost) == false)
			{
				return false;
			}
			
			m_currency = m_currency - cost;
			
			SendMessage( new CurrencyChangedMessage() );
			
			UpdateUserdata();
			
			return true;
		}
		
		///////////////////////////////////////////////////////////////////////
		//PRIVATE: initialization
		
		private void LoadCurrency()
		{
			m_currency = new Currency();
			
			Currency defaultCurrency = null;
			if (m_defaults != null)
			{
				defaultCurrency = m_defaults.InitialCurrency;
			}
			foreach (CurrencyType type in Enum.GetValues(typeof(CurrencyType)))
			{
				string typeString = type.ToString();
				
				ulong amount = 0;
				// A saved value wins over the default, so defaults only seed currency types
				// missing from userdata.
				if (m_userdata.currency.ContainsKey(typeString))
				{
					amount = m_userdata.currency[typeString];
				}
				else if (defaultCurrency != null)
				{
					amount = defaultCurrency.GetAmount(type);
				}
				m_currency.SetAmount(type, amount);
				
				ulong earnedToDate = 0;
				if (m_userdata.earnedToDate.TryGetValue(typeString, out earnedToDate))
				{
					m_earnedToDate.SetAmount(type, earnedToDate);
				}
			}
					
			SendMessage(new CurrencyChangedMessage());
		}
		
		private void UpdateUserdata()
		{
			foreach (CurrencyType c in Enum.GetValues(typeof(CurrencyType)))
			{
				string cstring = c.ToString();
				ulong amount = m_currency.GetAmount(c);
				m_userdata.currency[cstring] = amount;
				
				ulong totalamount = m_earnedToDate.GetAmount(c);
				m_userdata.earnedToDate[cstring] = totalamount;
			}
		}

		/// <summary>
		/// Returns seconds until the next unit of energy, or -1 when a dependency is missing, which
		/// ends the check coroutine. Example: with 5 energy minutes (300 s) and 750 s elapsed, 2
		/// energy is given and the next check is in 150 s.
		/// </summary>
		private double DoEnergyUpdate()
		{
			if (this.RealtimeController == null || this.DataController == null || this.UserdataController == null)
			{
				return -1;
			}
			
	        double minToSec = 60;
			
			// m_defaults is not null-checked here, so missing DefaultData throws on the first
			// energy update.
			double timePerEnergy = m_defaults.energyMinutes * minToSec;
			double currentTime = this.RealtimeController.Uptime;
			double lastCheckTime = m_userdata.lastEnergyUptime;
			
			ulong energyToGive = 0;
			double timeAccumulatedTowardsHavingToGiveMoreEnergy = 0;
			double timeUntilNextCheck = timePerEnergy; //we're going to check again the moment enough time has passed that we'll want to give more energy
			
			if (currentTime >= lastCheckTime)
			{
				double timeSinceLastCheck = (currentTime - lastCheckTime);
				energyToGive = (ulong)( timeSinceLastCheck / timePerEnergy);
				timeAccumulatedTowardsHavingToGiveMoreEnergy = timeSinceLastCheck % timePerEnergy;
				timeUntilNextCheck = timePerEnergy - timeAccumulatedTowardsHavingToGiveMoreEnergy;
			}
			else
			{
				// Uptime lower than the saved mark cannot measure elapsed time, so the player gets
				// a full refill.
				energyToGive = this.m_defaults.MaxEnergy; //give them max energy because we can't figure out how much time went by while we were away (or they back up their time)
			}
			
			timeOfNextEnergy = currentTime + timeUntilNextCheck;
			
			if (energyToGive != 0)
			{
				ulong currentEnergy = m_currency.GetAmount(CurrencyType.Energy);
				ulong newEnergy = currentEnergy + energyToGive;
				// Caps at MaxEnergy. Energy already above the cap from other sources is left as
				// is, because only a positive difference is added.
				newEnergy = Math.Min(newEnergy, this.m_defaults.MaxEnergy);
				// Moves the mark back by the leftover partial interval so time already counted
				// toward the next unit is kept. Example: 750 s with 300 s per unit sets the mark
				// 150 s before now.
				m_userdata.lastEnergyUptime = (currentTime - timeAccumulatedTowardsHavingToGiveMoreEnergy);
				if (newEnergy > currentEnergy)
				{
					ulong energyToActuallyGive = newEnergy - currentEnergy;
					AddCurrency(new Currency(CurrencyType.Energy, energyToActuallyGive));
				}
				else
				{
					// Nothing is added at the cap, but the moved mark still has to be saved.
					UpdateUserdata();
				}
			}
			
			return timeUntilNextCheck;
		}
		
		private void ReInitCheckEnergyTimeCoroutine()
		{
			// Kill any running loop first so two loops never grant energy for the same interval.
			if (this.checkEnergyCoroutine != null)
			{
				this.checkEnergyCoroutine.Kill();
			}
			this.checkEnergyCoroutine = RunCoroutine(CheckEnergyTimeCoroutine(), true);
		}
		 
		private IEnumerator CheckEnergyTimeCoroutine()
		{
			double timeUntilNextCheck = DoEnergyUpdate();
			// A negative value from DoEnergyUpdate stops the loop for good until the coroutine is
			// started again.
			while (timeUntilNextCheck >= 0)
			{
				yield return new TimeRoutine((float)timeUntilNextCheck);
				timeUntilNextCheck = DoEnergyUpdate();
			} 
		}
		
		///////////////////////////////////////////////////////////////////////
		public double GetAndUpdateTimeUntilNextEnergyCheck()
		{
			if (this.RealtimeController == null)
			{
				return 0;
			}
			
			// Below zero means the planned check already passed without running, so it is run now
			// and the loop is restarted on the new schedule.
			double timeUntil = this.timeOfNextEnergy - this.RealtimeController.Uptime;
			if (timeUntil < 0)
			{
				//we really should have already done this before, but we might've missed it somehow
				timeUntil = DoEnergyUpdate();
				ReInitCheckEnergyTimeCoroutine();
			}
			return timeUntil;
		}
		
		///////////////////////////////////////////////////////////////////////
		// Pause/Unpause

		void	OnApplicationFocus(bool	hasFocus)
		{
			if (hasFocus)
			{
				// Catches up energy earned while the app was in the background, since the timed
				// loop may not have run then.
				DoEnergyUpdate();
			}
		}
		
		///////////////////////////////////////////////////////////////////////
		//DEBUGGING
		
		//force an energy check to happen near immediately (1 second)
		public void FakeEnergyCheckTime()
		{
			if (m_userdata != null && this.RealtimeController != null)
			{
				//set the last check time to now
				m_userdata.lastEnergyUptime = this.RealtimeController.Uptime;
				
				//now rerun the coroutine, which will check energy stuff immediately (lastEnergyUptime in userdata will be significantly smaller than current uptime)
				ReInitCheckEnergyTimeCoroutine();
			}
		}
		
		public void MaxOutEnergy()
		{
			ulong maxAmount = m_defaults.MaxEnergy;
			ulong currentAmount = m_currency.GetAmount(CurrencyType.Energy);
			if (currentAmount < maxAmount)
			{
				ulong energyToAdd = maxAmount - currentAmount;
				AddCurrency(new Currency(CurrencyType.Energy, energyToAdd));
			}
		}
		
		///////////////////////////////////////////////////////////////////////
		// NOTIFICATIONS
		public List<LocalNotificationController.Info> GetNotifications()
		{
			List<LocalNotificationController.Info> notifications = new List<LocalNotificationController.Info>();
		
			if (this.InfiniteEnergy == false) //no notifications are shown if you have infinite energy
			{
				//if the player's current energy is below their max, schedule a notification for when they would've reached max energy
				ulong currentEnergy = m_currency.GetAmount(CurrencyType.Energy);
				ulong maxEnergy = this.m_defaults.MaxEnergy;
				
				if (currentEnergy < maxEnergy)
				{
					double timeUntilNextEnergy = this.timeOfNextEnergy - this.RealtimeController.Uptime;
					//only do this check if everything is initialized correctly and timeUntilNextEnergy is values we expect
					if (timeUntilNextEnergy > 0)
					{
						double minute = 60;
						double timePerEnergy = this.m_defaults.energyMinutes * minute;
						
						// One unit arrives after timeUntilNextEnergy and the rest come at full
						// intervals. Example: 3 of 5 energy with 100 s left and 300 s per unit
						// gives 100 + 1 × 300 = 400 s.
						ulong energyCellsUntilMax = (maxEnergy - currentEnergy) - 1;
						double timeUntilMax = timeUntilNextEnergy + (energyCellsUntilMax * timePerEnergy);
						
						LocalNotificationController.Info info = new LocalNotificationController.Info();
						info.Seconds = timeUntilMax;
						info.Message = "Snake Eyes is fully rested. Get back to the battle!";
						notifications.Add(info);
					}
				}
			}
			
			return notifications;
		}
		
	}
}
