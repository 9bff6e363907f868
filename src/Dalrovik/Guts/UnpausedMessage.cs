/*
 * Declares a data-less Message subtype; receivers match on its type alone.
 */
using Dalrovik.Guts.Messages;

namespace Dalrovik.Guts {
	public class UnpausedMessage : Message {
		public UnpausedMessage() : base() { }
        }
}
