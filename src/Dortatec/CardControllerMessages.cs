/*
 * Declares the card messages sent over the message bus. The equip, unequip, acquire and
 * level-change messages each carry the affected card, while the limit-changed and removed messages
 * carry no data and only signal that something changed.
 */
using UnityEngine;
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts.PTree;
using Dortatec.Battle;

namespace Dortatec {
	public class CardUnequippedMessage : Message {
		
		public CardUnequippedMessage(CardController.Card card) {
			Card = card;
		}

		public CardController.Card Card { get; private set; }
	}
	
	public class CardEquippedMessage : Message {
		
		public CardEquippedMessage(CardController.Card card) {
			Card = card;
		}
		
		public CardController.Card Card { get; private set; }
		
	}
	
	public class CardLimitChangedMessage : Message {
		public CardLimitChangedMessage()
        {
			
		}	
	}
	
	public class CardAcquiredMessage : Message {
        
        public CardAcquiredMessage(CardController.Card card)
        {
            Card = card;
        }

        public CardController.Card Card { get; private set; }
	}
	
	/// <summary>
	/// Has no constructor or payload, so receivers learn only that a card was removed, not which
	/// one.
	/// </summary>
	public class CardRemovedMessage : Message
	{
		
	}
	
	public class CardLevelChangedMessage : Message {
		public CardLevelChangedMessage(CardController.Card card)
        {
			Card = card;
		}
		
		public CardController.Card Card { get; private set; }
	}
	
}
