/*
 * Sent by AirDrop after its animator reaches the Landed state; carries the drop that landed.
 */
using UnityEngine;
using Dalrovik.Guts.Messages;
using Dortatec;

namespace Dortatec
{
	public class AirDropLandedMessage : Message 
	{
		public AirDropLandedMessage(AirDrop airDrop)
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
