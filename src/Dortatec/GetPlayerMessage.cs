/*
 * Query message whose Player stays null until a receiver sets it.
 */
using Dalrovik.Guts.Messages;

namespace Dortatec
{
	public class GetPlayerMessage : Message
	{
		public Player Player { get; set; }
	}
}
