/*
 * Message carrying an ApplicationController.State, set once in the constructor and read-only
 * afterwards.
 */
using Dalrovik.Guts.Messages;

namespace Dalrovik.Guts
{
    public class ApplicationChangedMessage : Message
    {
        public readonly ApplicationController.State state;

        public ApplicationChangedMessage(ApplicationController.State state)
        {
            this.state = state;
        }
    }
}
