/*
 * A group of scenes held as a list, with a Bridge string.
 */
using System.Collections.Generic;

namespace Dalrovik.Guts.MultiScenes
{
    public interface IMultiScene
    {
        string Bridge { get; }

        List<Scene> Scenes { get; }
    }
}
