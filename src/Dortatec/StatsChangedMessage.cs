/*
 * Payload-free bus message that only signals that stats changed.
 */
using Dalrovik.Guts.Messages;

namespace Dortatec
{
	public class StatsChangedMessage : Message
	{
		
	}
}
