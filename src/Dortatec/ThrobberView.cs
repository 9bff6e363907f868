/*
 * Modal whose open and close animations end at once, so it appears and disappears instantly.
 */
using System.Collections;
using Dalrovik.Guts;

namespace Dortatec
{
    public class ThrobberView : ModalView
    {
        public override IEnumerator AnimateIn()
        {
            yield break;
        }

        public override IEnumerator AnimateOut()
        {
            yield break;
        }
    }
}
