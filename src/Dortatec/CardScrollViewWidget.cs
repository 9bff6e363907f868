/*
 * Rebuilds a scrollable list of card widgets for the chosen card type, with one instance of that
 * type's prefab for each card the injected CardController reports as available. The list is
 * redrawn on Setup, on Begin, on any change of CurrentCardType, and on card equip, unequip,
 * acquire and remove messages. Clicking a widget passes its card to OnCardSelectedAction.
 */
using System;
using System.Collections.Generic;

using Dalrovik.Guts;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts.Larva;
using UnityEngine;

namespace Dortatec
{
	public class CardScrollViewWidget : MessageBehaviour
	{
		public enum CardType
		{
			None,
			Ability,
			Skill
		}
		
		/// <summary>
		/// Null is allowed; OnCardSelected then ignores clicks.
		/// </summary>
		public Action<CardController.Card> OnCardSelectedAction { get; set; }
		
		#region Serialized Fields

		public CardWidget abiltyCardPrefab;
		public CardWidget skillCardPrefab;

		public GameObject content;
		#endregion

		#region Injects
		[Inject]
		public CardController CardController { get; set; }
		#endregion

		private CardType m_currentCardType = CardType.None;
		public CardType CurrentCardType
		{
			get
			{
				return m_currentCardType;
			}
			set
			{
				// Refresh runs only on a real change, so assigning the current type again does not
				// rebuild the list.
				bool changed = m_currentCardType != value;
				m_currentCardType = value;
				if(changed)
				{
					Refresh();
				}
			}
		}

		#region Monobehaviour Methods

		public override void Setup()
		{
			base.Setup();
			CurrentCardType = CardType.None;
			// This call is needed because the line above does not trigger Refresh when the type
			// was already None.
			Refresh();
		}

		public override void Begin()
		{
			base.Begin();
			Refresh();
		}

		#endregion

		#region On Message Methods

		[Message(MessagePriority.VeryLow)]
		public void OnCardEquippedMessage(CardEquippedMessage message)
		{
			Refresh();
		}

		[Message(MessagePriority.VeryLow)]
		public void OnCardUnequippedMessage(CardUnequippedMessage message)
		{
			Refresh();
		}

		[Message(MessagePriority.VeryLow)]
		public void OnCardAcquiredMessage(CardAcquiredMessage message)
		{
			Refresh();
		}

		[Message(MessagePriority.VeryLow)]
		public void OnCardRemovedMessage(CardRemovedMessage message)
		{
			Refresh();
		}
		#endregion

		public void Refresh()
		{
			if(content == null || CardController == null)
			{
				return;
			}

			// Children are cleared before the switch, so the None case returns with an empty list.
			content.transform.DestroyAllChildren();
			CardWidget cardWidget = null;
			List<CardController.Card> cards = new List<CardController.Card>();
			switch(CurrentCardType)
			{
				case CardType.Ability:
					cardWidget = abiltyCardPrefab;
					CardController.GetAvailibleCards<AbilityCardData>(ref cards);
					break;
				case CardType.Skill:
					cardWidget = skillCardPrefab;
					CardController.GetAvailibleCards<SkillCardData>(ref cards);
					break;
				case CardType.None:
					return;
				// Reached only by values outside the three declared members, such as a cast
				// integer.
				default:
					Debug.LogErrorFormat("CardType {0} is not supported by this widget yet.", CurrentCardType);
					return;
			}

			if(cardWidget == null)
			{
				Debug.LogErrorFormat("Card widget for CardType {0} is not set.", CurrentCardType);
				return;
			}

			foreach(var card in cards)
			{
				var instance = cardWidget.gameObject
				                  .InstantiatePrefab(content.transform);
				if(instance == null)
				{
					Debug.LogError("ArgumentException?");
					continue;
				}
				var widget = instance.GetComponent<CardWidget>();
				if(widget == null)
				{
					Debug.LogError(string.Format("Cannot Instantiate: ({0}) ({1}) ({2}) ", gameObject.name, 
						cardWidget.gameObject.name, 
						cardWidget.name));
					continue;
				}
				widget.Card = card;

				// The listener reads widget.Card at click time; widget is declared inside the
				// loop, so each listener keeps its own instance.
				widget.OnClick.AddListener(delegate{
					OnCardSelected(widget.Card);
				});
			}
		}
		
		private void OnCardSelected(CardController.Card card)
		{
			if(OnCardSelectedAction == null)
			{
				return;
			}
			OnCardSelectedAction(card);
		}
	}
}
