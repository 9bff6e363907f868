/*
 * Yes/no quit confirmation modal. Quit becomes true only when yes is pressed, and either button
 * closes the view, so callers read Quit after the view closes.
 */
using Dalrovik.Guts;
using UnityEngine;
using UnityEngine.UI;

namespace Dortatec
{
    public class QuitView : ModalView
    {
        public Button yesButton;
        public Button noButton;

        public bool Quit { get; private set; }

        public override void Setup()
        {
            base.Setup();

            ClickAction(yesButton, YesButtonClicked);
            ClickAction(noButton, Close);
        }

        private void YesButtonClicked()
        {
            Quit = true;
            Close();
        }
    }
}
