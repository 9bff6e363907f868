/*
 * Keeps a reference count of pause requests. Each Increment adds a request and each Decrement
 * removes one, ignoring calls once the count is zero. A message is sent only when the count moves
 * from zero to one or from one back to zero.
 */
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
namespace Dalrovik.Guts
{
    public class PauseController : MessageBehaviour
    {
        [Inject] public MessageBus MessageBus { get; set; }

        public bool Paused { get { return pauseCount > 0; } }
        private int pauseCount = 0;

        public void Increment()
        {
            pauseCount++;
            if (pauseCount == 1)
            {
                SendMessage(new PausedMessage());
            }
        }

        public void Decrement()
        {
            if (pauseCount == 0)
            {
                return;
            }
            pauseCount--;
            if (pauseCount == 0)
            {
                SendMessage(new UnpausedMessage());
            }
        }

        /// <summary>
        /// Resets the count without sending UnpausedMessage, so listeners are not told that the
        /// pause has ended.
        /// </summary>
        public void Clear()
        {
            pauseCount = 0;
        }
    }
}
