/*
 * Shows a continue dialog for a currency cost and records whether the player accepted. Setup
 * clears WantsToContinue, Show opens the dialog through the ModalData that ExtendedFlow loads, and
 * the dialog's continue callback sets the flag, so callers read WantsToContinue once the flow is
 * Done. GetContinueFlowMessage carries the cost and a settable Flow for a receiver to fill.
 */
using System.Collections;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using Dalrovik.Platform.Coroutines;

namespace Dortatec
{
	public class GetContinueFlowMessage : Message
    {
        public GetContinueFlowMessage(Currency cost)
        {
            Cost = cost;
        }

        public Currency Cost { get; private set; }

        public ContinueFlow Flow { get; set; }
    }

    public class ContinueFlow : ExtendedFlow
    {
        public class Settings
        {
			public Currency cost;
        }

        public bool WantsToContinue { get; private set; }

        [Inject]
        public Settings Defaults { get; set; }

        [Inject]
        public CurrencyController CurrencyController { get; set; }

        #region ExtendedFlow Implementation

        public override void Setup()
        {
            base.Setup();

            WantsToContinue = false;
        }

        public override IEnumerator Show()
        {
            // A missing Defaults, CurrencyController or cost ends Show without a dialog and leaves
            // WantsToContinue false, the same result as a decline.
            if (Defaults == null)
            {
                yield break;
            }

            if (CurrencyController == null) {
                yield break;
            }

            var cost = Defaults.cost;
            if (cost == null)
            {
                yield break;
            }
            
            var settings = new ContinueDialogView.Settings();
            settings.cost = cost;
            settings.continueButtonCallback = () => {
                YesButtonClicked();
            };         
            yield return ShowModal(Modals.continueDialogView, settings);
        }

        #endregion ExtendedFlow Implementation
        
        bool YesButtonClicked()
        {
            WantsToContinue = true;
            return true;
        }
    }
}
