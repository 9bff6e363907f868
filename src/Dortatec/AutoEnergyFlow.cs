using System.Collections;

using Dalrovik.Guts;
using Dalrovik.Guts.Loading;

namespace Dortatec {
    /// <summary>
    /// Flow for the Auto Energy modal.
    /// </summary>
    public class AutoEnergyFlow : ExtendedFlow {
        /// <summary>
        /// Initial show state.
        /// </summary>
        public override IEnumerator Show() {
            // Shows the auto energy modal with no settings.
            yield return ShowModal(Modals.autoEnergyView, null);
        }
    }
}
