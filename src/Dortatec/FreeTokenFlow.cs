/*
 * Shows a claim card for one unit of the configured free-token currency, with the tomorrow text
 * hidden and the close button disabled, by running ClaimCardFlow nested in this flow. It does
 * nothing when no Settings were injected.
 */
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using System.Collections;

namespace Dortatec
{
    public class FreeTokenFlow : ExtendedFlow
    {
        public class Settings
        {
            public CurrencyType freeTokenType;
        }

        [Inject]
        public Settings Defaults { get; set; }

        public override void Setup()
        {
            base.Setup();
        }

        public override IEnumerator Show()
        {
            if (Defaults == null)
            {
                yield break;
            }

            var settings = new ClaimCardView.Settings() {
                reward = new Currency(Defaults.freeTokenType, 1),
                hideTomorrowText = true,
                disableCloseButton = true,
            };

            yield return Yield< ClaimCardFlow >(RootView, settings);
        }

    }
}
