using Dalrovik.Guts;
using Dalrovik.Guts.Loading;
using System;
using UnityEngine;

namespace Dortatec
{
    public static class LoaderExtensions
    {
        /// <summary>
        /// Instantiation is always without starting. The object is reset to its parent's origin
        /// before StartPrefab runs, so startup sees the final transform.
        /// </summary>
        public static GameObject InstantiatePrefab(UnityEngine.Object prefab, Transform parent, int? layer, bool startPrefab)
        {
            GameObject loadedObject = Loader.InstantiatePrefab(prefab, parent, layer, false);
            if(loadedObject != null)
            {
                // Local transform is only reset when a parent is given.
                if(parent != null)
                {
                    loadedObject.transform.localPosition = Vector3.zero;
                    loadedObject.transform.localRotation = Quaternion.identity;
                    loadedObject.transform.localScale = Vector3.one;
                }
                if(startPrefab)
                {
                    Loader.StartPrefab(loadedObject);
                }
            }
            return loadedObject;
        }
    }
}
