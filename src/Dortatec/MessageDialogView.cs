/*
 * Modal dialog with a message and a single OK button. Setup passes the button and Close to
 * ClickAction, registers the button as the back button when the root is an ExtendedRootView, and
 * fills the labels from the injected Settings. Any okButtonCallback is also passed to ClickAction
 * for the same button. Animating in and out waits on the Actions helpers for this gameObject.
 */
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using System;
using System.Collections;
using UnityEngine.UI;

namespace Dortatec
{
    public class MessageDialogView : ModalView
    {
        public class Settings
        {
            public string message;
            /// <summary>
            /// Label used unless the settings set another value.
            /// </summary>
            public string okButtonText = "OK";
            public Action okButtonCallback;
        }

        [Inject]
        public Settings Defaults { get; set; }

        [Inject]
        public RootView RootView { get; set; }

        public Button okButton;
        public Text okButtonLabel;
        public Text messageLabel;

        public override void Setup()
        {
            base.Setup();
            ClickAction(okButton, Close);

            if (RootView is ExtendedRootView)
            {
                (RootView as ExtendedRootView).AddBackButton(okButton, false, null);
            }

            if (Defaults != null)
            {
                messageLabel.text = Defaults.message;
                okButtonLabel.text = Defaults.okButtonText;
                if (Defaults.okButtonCallback != null)
                {
                    ClickAction(okButton, Defaults.okButtonCallback);
                }
            }
        }

        public override IEnumerator AnimateIn()
        {
            yield return Actions.WaitForAnimateIn(gameObject);
        }

        public override IEnumerator AnimateOut()
        {
            yield return Actions.WaitForAnimateOut(gameObject);
        }
    }
}
