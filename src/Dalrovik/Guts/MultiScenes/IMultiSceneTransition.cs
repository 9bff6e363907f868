using System.Collections;

namespace Dalrovik.Guts.MultiScenes
{
    /// <summary>
    /// Scene transition animations, each running for the given duration in seconds.
    /// </summary>
    public interface IMultiSceneTransition
    {
        IEnumerator AnimateIn(float duration);

        IEnumerator AnimateOut(float duration);
    }
}
