/*
 * Sent by AirDrop once its animator has left the AnimateIn state; carries that drop.
 */
using UnityEngine;
using Dalrovik.Guts.Messages;
using Dortatec;

namespace Dortatec
{
	public class AirDropActiveMessage : Message 
	{
		public AirDropActiveMessage(AirDrop airDrop)
		{
			AirDrop = airDrop;
		}
		
		public AirDrop AirDrop
		{
			get; 
			private set;
		}
	}
}
