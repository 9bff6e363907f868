using UnityEngine;
using Dalrovik.Guts.Messages;
using Dortatec;

namespace Dortatec
{
	public class AirDropDestroyedMessage : Message 
	{
		public AirDropDestroyedMessage(AirDrop airDrop)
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
