using Dalrovik.Guts;
using Dalrovik.Guts.Messages;

using Dortatec.Battle;

namespace Dortatec {
    /// <summary>
    /// Message to notify the HUD that it needs to show a new hud element.
    /// </summary>
    public class AddHudElementMessage : Message {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="hudElementType"></param>
        public AddHudElementMessage(HudElementType hudElementType, float duration) {
            // Duration is the lifetime of the HUD element. How it is applied is up to whoever
            // handles the message.
            HudElementType = hudElementType;
            Duration = duration;
        }

        /// <summary>
        /// The type of hud element to show.
        /// </summary>
        public HudElementType HudElementType { get; private set; }

        /// <summary>
        /// The duration of the hud element's lifetime.
        /// </summary>
        public float Duration { get; private set; }
    }
}
