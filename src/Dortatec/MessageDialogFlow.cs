/*
 * Shows the messageDialogView modal through ShowModal, passing the injected messageDialogSettings
 * so the dialog is bound to them, or null settings when none were injected.
 */
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using System.Collections;

namespace Dortatec
{
    public class MessageDialogFlow : ExtendedFlow
    {
        public class Settings
        {
            public MessageDialogView.Settings messageDialogSettings;
        }

        [Inject]
        public Settings Defaults { get; set; }

        public override void Setup()
        {
            base.Setup();
        }

        public override IEnumerator Show()
        {
            object settings = null;
            if (Defaults != null)
            {
                settings = Defaults.messageDialogSettings;
            }

            yield return ShowModal(Modals.messageDialogView, settings);
        }
    }
}
