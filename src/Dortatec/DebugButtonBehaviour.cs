using Dalrovik.Guts;
using Dalrovik.Guts.Loading;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;

using UnityEngine;
using UnityEngine.UI;

namespace Dortatec {
    /// <summary>
    /// Debug button behaviour. Hidden on setup; can show the debug modal.
    /// </summary>
    public class DebugButtonBehaviour : MessageBehaviour {
        /// <summary>
        /// Holds the button reference, which nothing assigns.
        /// </summary>
        private Button m_debugButton;

#pragma warning disable 0649

        /// <summary>
        /// The rootview.
        /// </summary>
        [Inject]
        public RootView RootView { get; set; }

#pragma warning restore 0649

        /// <summary>
        /// Setup.
        /// </summary>
        public override void Setup() {
            // The button starts hidden, so the debug modal can only open once something enables
            // it.
            gameObject.SetActive(false);
        }

        private void ShowDebugModal() {
            // Runs the debug flow on the injected root view, with no settings.
            Flow.Run<DebugFlow>(RootView, null);
        }
    }
}
