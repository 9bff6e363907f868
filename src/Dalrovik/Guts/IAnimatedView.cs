/*
 * A view whose entrance and exit animations run as enumerator coroutines.
 */
using System.Collections;

namespace Dalrovik.Guts
{
    public interface IAnimatedView
    {
        IEnumerator AnimateIn();

        IEnumerator AnimateOut();
    }
}
