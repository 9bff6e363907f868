using System.Collections;

namespace Dalrovik.Guts.MultiScenes
{
    /// <summary>
    /// Scene transition animations, each started after a delay.
    /// </summary>
    public interface IMultiSceneTransition
    {
        IEnumerator AnimateIn(float delay);

        IEnumerator AnimateOut(float delay);
    }
}
