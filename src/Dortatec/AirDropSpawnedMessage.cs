/*
 * Defines an immutable message that carries the air drop just spawned; its constructor sets it
 * once.
 */
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;
using Dalrovik.Platform.Coroutines;
using Dortatec.Battle;
using UnityEngine;

namespace Dortatec
{
	public class AirDropSpawnedMessage : Message
	{
		public AirDropSpawnedMessage(AirDrop airDrop) { AirDrop = airDrop; }
		public AirDrop AirDrop { get; private set; }
	}
}
