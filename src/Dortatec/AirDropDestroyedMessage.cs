/*
 * Sent by AirDrop.Destroy; AirDropController removes the carried drop from its tracked list.
 */
using UnityEngine;
using Dalrovik.Guts.Messages;
using Dortatec;

namespace Dortatec
{
	public class AirDropDestroyedMessage : Message 
	{
		public AirDrop AirDrop {get;private set;}
		public AirDropDestroyedMessage(AirDrop airDrop)
		{
			AirDrop = airDrop;
		}
	}
}
