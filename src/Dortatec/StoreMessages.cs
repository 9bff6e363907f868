/*
 * Declares three store messages: two carry no data, and one carries a filter name set only at
 * construction.
 */
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;

namespace Dortatec {
	public class StoreShownMessage : Message {
		public StoreShownMessage() : base() { }
        }

	public class StoreDismissedMessage : Message {
		public StoreDismissedMessage() : base() { }
        }

	public class StoreFilterMessage : Message {
		public string FilterName { get; private set; }
		public StoreFilterMessage(string filterName) { FilterName = filterName; }
        }
}
