using Dalrovik.Platform.Coroutines;

using System.Collections;

namespace Dalrovik.Guts
{
    /// <summary>
    /// Implementation of a coroutine specially designed for modals.
    /// </summary>
    // @cond
    public class WaitForModal : MethodRoutine
    {
        /// <summary>
        /// The modal being used by this routine.
        /// </summary>
        public IModalView Modal { get; set; }

        /// <summary>
        /// Sets the enumerator of modal to wait for.
        /// </summary>
        /// <param name="enumerator">The method enumerator to wait for.</param>
        public void SetEnumerator(IEnumerator enumerator)
        {
            // Replaces the body the routine steps, so it can wait on whatever the modal supplies.
            this.enumerator = enumerator;
        }
    }
    // @endcond
}
