using System.Collections;

using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Loading;

namespace Dortatec {
    /// <summary>
    /// Flow for the Card Back Modal
    /// </summary>
    // @cond NODOC
    public class CardBackFlow : ExtendedFlow {
        #region Injects

        /// <summary>
        /// The card back settings default injection.
        /// </summary>
        [Inject]
        public CardBackView.Settings Defaults { get; set; }

        #endregion

        #region Lifecycle

        /// <summary>
        /// Method to show the modal.
        /// </summary>
        /// <returns></returns>
        public override IEnumerator Show() {
            // Passes the injected defaults as the card back view's settings.
            yield return ShowModal(Modals.cardBack, Defaults);
        }

        #endregion
    }
    // @endcond
}
