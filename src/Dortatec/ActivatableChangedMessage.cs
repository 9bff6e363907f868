/*
 * Message type with no payload, so its arrival is the whole signal.
 */
using UnityEngine;
using Dalrovik.Guts.Messages;
using Dortatec;

namespace Dortatec
{
    public class ActivatableChangedMessage : Message
    {
        public ActivatableChangedMessage()
        {

        }
    }
}
