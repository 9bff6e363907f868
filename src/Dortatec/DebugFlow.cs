using System.Collections;

using Dalrovik.Guts;
using Dalrovik.Guts.Loading;

using Dortatec;

namespace Dortatec {
    /// <summary>
    /// Controller for the Debug modal.
    /// </summary>
    public class DebugFlow : ExtendedFlow {
        /// <summary>
        /// Initial show state.
        /// </summary>
        public override IEnumerator Show() {
            // Passes null settings, so the debug modal uses its own defaults.
            yield return ShowModal(Modals.debugView, null);
        }
    }
}
