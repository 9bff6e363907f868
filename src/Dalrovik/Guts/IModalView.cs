/*
 * A closable modal view with its root, enumerator animations, and Will and Did hooks around each
 * animation in and out.
 */
using System.Collections;

namespace Dalrovik.Guts
{
    public interface IModalView
    {
        bool Closed { get; }

        void Close();

        RootView GetRoot();

        IEnumerator AnimateIn();

        IEnumerator AnimateOut();

        void WillAnimateIn();

        void DidAnimateIn();

        void WillAnimateOut();

        void DidAnimateOut();
    }
}
