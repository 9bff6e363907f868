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
        /// With active the clone is switched on before it is started.
        /// </summary>
        public static GameObject InstantiatePrefab(this UnityEngine.Object prefab, Transform parent, int? layer = null, bool startPrefab = true, bool active = false)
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
                if(active)
                {
                    loadedObject.SetActive(true);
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
