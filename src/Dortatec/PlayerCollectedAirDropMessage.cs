/*
 * Message that carries the air drop a player collected.
 */
using Dalrovik.Guts.Messages;

namespace Dortatec
{
	public class PlayerCollectedAirDropMessage : Message
	{
		public PlayerCollectedAirDropMessage(AirDrop airDrop)
		{
			AirDrop = airDrop;
		}
		
		public AirDrop AirDrop {get; private set;}
	}
}
