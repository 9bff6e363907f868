/*
 * Computes player stat modifiers from equipped cards and derives the cached Health and
 * AttackRange. UpdateStats runs on Setup and on every card, experience, activatable or scene-load
 * message. It gathers the equipped cards, asks for the player through GetPlayerMessage to find its
 * Activatable, and refills one StatBucket per stat type. It then recomputes the cached values and
 * broadcasts StatsChangedMessage. GetStat applies a bucket to any base value, and GetCurrencyStat
 * does the same for gold amounts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;


namespace Dortatec
{
	public class StatController : MessageBehaviour, IStatController
	{
		DefaultData.StatController m_defaults;

		/// <summary>
		/// Per-stat sums of multiplier and additive card modifiers; CalculateStats resets and
		/// refills them, and GetValue applies them to a base value.
		/// </summary>
		class StatBucket
		{
			private float m_mult;
			private float m_add;

			
			public StatBucket CalculateStats(List<CardController.Card> cards, CardData.Stat.Type statType, Activatable activatable)
			{
				m_mult = 0.0f;
				m_add = 0.0f;
				foreach (var card in cards)
				{
					var cd = card.cardData;
					// Cards with a trigger count only while active, and only Activatable-triggered
					// cards with a known Activatable can be active; any other trigger type is
					// always skipped.
					if (cd.trigger != CardData.Trigger.None)
					{
						bool active = false;
						if (cd.trigger == CardData.Trigger.Activatable && activatable != null)
						{
							active = activatable.IsCardStatActive(card, statType);
						}
						
						if (active == false)
						{
							continue;
						}
					}
					
					CardData.Stat.Operation? op = null;
					float value = card.GetStat<CardData>(statType, out op);
					
					if (op.HasValue == false)
					{
						continue;
					}
					
					// only support mult and add operations for now
					
					if (op == CardData.Stat.Operation.Mult)
					{
						m_mult += value;
					}
					else if (op == CardData.Stat.Operation.Add)
					{
						m_add += value;
					}
				}
				
				// The summed multiplier is floored at -1, so the factor 1 + mult never goes
				// negative.
				m_mult = Mathf.Max(-1.0f, m_mult);

				return this;
			}
			
			public float GetValue(float baseValue)
			{
				// E.g. base 100, multipliers 0.2 and 0.3 and add 10 give 100 * 1.5 + 10 = 160; a
				// negative result clamps to 0.
				var newValue = baseValue * (1.0f + m_mult) + m_add;
				newValue = Mathf.Max(0.0f, newValue);
				return newValue;
			}		
		}

		Dictionary<CardData.Stat.Type, StatBucket> m_stats = new Dictionary<CardData.Stat.Type, StatBucket>(Enum.GetNames(typeof(CardData.Stat.Type)).Length);
		
		[Inject] public DataController DataController { get; set; }
		[Inject] public CardController CardController { get; set; }
		[Inject] public ExperienceController ExperienceController { get; set; }
		
		public int Health { get; private set; }

		public float AttackRange { get; private set; }

		public float GetStat(CardData.Stat.Type statType, float baseValue)
		{
			StatBucket bucket = null;
			if (m_stats.TryGetValue(statType, out bucket) == false)
			{
				// Buckets exist only after UpdateStats has filled them, so before that the base
				// value is returned unchanged.
				return baseValue;
			}
			
			return bucket.GetValue(baseValue);
		}
		
		public Currency GetCurrencyStat(Currency baseCurrency)
		{
			var cur = new Currency(baseCurrency);
			foreach (CurrencyType currencyType in Enum.GetValues(typeof(CurrencyType)))
			{
				if (cur.HasAmount(currencyType) == false)
				{
					continue;
				}
				
				// Each amount is converted to float for GetStat and back to ulong, and only gold
				// is modified; the other currency types just pass through the conversion.
				var amount = Convert.ToSingle(cur.GetAmount(currencyType));
				if (currencyType == CurrencyType.Gold)
				{
					amount = GetStat(CardData.Stat.Type.Gold, amount);
				}
				
				cur.SetAmount(currencyType, Convert.ToUInt64(amount));
			}

			return cur;
		}

		public override void Setup()
		{
			base.Setup();
			
			if (DataController != null)
			{
				m_defaults = DataController.GetByType<DefaultData>().statController;
			}
			
			UpdateStats();
		}
		
		public override void Begin()
		{
			base.Begin();
		}


		[Message(MessagePriority.Default)]
		public void OnCardLevelChangedMessage(CardLevelChangedMessage message)
		{
			UpdateStats();
		}
		
		[Message(MessagePriority.Default)]
		public void OnCardEquippedMessage(CardEquippedMessage message)
		{
			UpdateStats();
		}
		
		[Message(MessagePriority.Default)]
		public void OnCardUnequippedMessage(CardUnequippedMessage message)
		{
			UpdateStats();
		}
		
		[Message(MessagePriority.Default)]
		public void OnExperienceLevelChangedMessage(ExperienceLevelChangedMessage message)
		{
			UpdateStats();
		}
		
		[Message(MessagePriority.Default)]
		public void OnExperienceRankChangedMessage(ExperienceRankChangedMessage message)
		{
			UpdateStats();
		}

		[Message(MessagePriority.Default)]
		public void OnActivatableActiveStateMessage(ActivatableActiveStateMessage message)
		{
			UpdateStats();
		}

		
		[Message(MessagePriority.Default)]
		public void OnLoadSceneMessage(LoadSceneMessage message)
		{
			UpdateStats();
		}
		
		void UpdateStats()
		{
			if (m_defaults == null)
			{
				return;
			}

			List<CardController.Card> cards = new List<CardController.Card>();
			if (CardController != null)
			{
				if (CardController.GetEquippedCards<CardData>(ref cards) == false)
				{
					cards.Clear();
				}
			}
			
			var message = new GetPlayerMessage();
			SendMessage(message);
			
			// The Activatable comes from whichever listener fills in Player on the message; with
			// no player, every triggered card stays inactive.
			var activatable = message.Player == null ? null : message.Player.GetComponent<Activatable>();

			foreach (CardData.Stat.Type statType in Enum.GetValues(typeof(CardData.Stat.Type)))
			{
				StatBucket bucket = null;
				if (m_stats.TryGetValue(statType, out bucket) == false)
				{
					bucket = new StatBucket();
					m_stats.Add(statType, bucket);
				}
				bucket.CalculateStats(cards, statType, activatable);
			}

			UpdateCachedStats();

			SendMessage(new StatsChangedMessage());
		}

		void UpdateCachedStats()
		{
			int rank = 0;
			if (ExperienceController != null)
			{
				rank = ExperienceController.Rank;
			}
			
			int health = m_defaults.GetHealth(rank);
			// Base health for the current rank, using rank 0 when there is no
			// ExperienceController, then modified by Heart card stats and truncated to an int.
			Health = (int)GetStat(CardData.Stat.Type.Heart, health);
			
			AttackRange = GetStat(CardData.Stat.Type.AttackRange, m_defaults.attackRange);
		}
	}
}
