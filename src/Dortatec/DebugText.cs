using UnityEngine;
using UnityEngine.UI;

namespace Dortatec {
    /// <summary>
    /// Component that provides debug text to the DebugTextProvider.
    /// </summary>
    public class DebugText : MonoBehaviour {
        /// <summary>
        /// Interface for debug text providers.
        /// </summary>
        public interface ITextProvider {
            /// <summary>
            /// Implementers return the text shown for them.
            /// </summary>
            string DebugText { get; }
        }

        /// <summary>
        /// The color to use when showing this script's text.
        /// </summary>
        public Color color = Color.white;
    }
}
