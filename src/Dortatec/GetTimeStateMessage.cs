/*
 * Query message whose nullable RemainingTime stays null unless a receiver sets a value.
 */
using UnityEngine;
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;
using Dortatec.Battle;

namespace Dortatec
{
	public class GetTimeStateMessage : Message
    {
        public GetTimeStateMessage()
        {
            
        }

		public float? RemainingTime { get; set; }
    }
}
