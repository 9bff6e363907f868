/*
 * Data asset naming a context class and a scene list. IMultiScene reads them through Bridge and
 * Scenes exactly as stored.
 */
using System.Collections.Generic;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.MultiScenes;
using UE = UnityEngine;

namespace Dortatec
{
    public class MultiSceneData : Data, IMultiScene
    {
        [Class(typeof(Context))]
        public string context;

        public List<Scene> scenes;

        public string Bridge
        {
            get { return context; }
        }

        public List<Scene> Scenes
        {
            get { return scenes; }
        }
    }
}
