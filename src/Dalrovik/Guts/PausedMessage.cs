/*
 * Declares a Message subtype with no data; receivers act on its type alone.
 */
using Dalrovik.Guts.Messages;

namespace Dalrovik.Guts {
	public class PausedMessage : Message {
		public PausedMessage() : base() { }
        }
}
