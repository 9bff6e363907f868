/*
 * Wraps a CardController.Card in a message whose card is set only by its constructor.
 */
using Dalrovik.Guts.Messages;

namespace Dortatec {
	public class CardXpChangedMessage : Message {
		public CardController.Card Card { get; private set; }
		public CardXpChangedMessage(CardController.Card card) { Card = card; }
	}
}
