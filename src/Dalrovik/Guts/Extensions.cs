using System;
using System.Collections.Generic;
using UnityEngine;
using Dalrovik.Platform.Coroutines;

namespace Dalrovik.Guts
{
    public static class Extensions
    {
        /// <summary>
        /// In-place Fisher-Yates shuffle using UnityEngine.Random, so the order depends on Unity's
        /// random state. Empty or one-item lists stay unchanged.
        /// </summary>
        public static void Shuffle<T>(this List<T> items)
        {
            int n = items.Count;
            for (int i = 0; i < n; ++i)
            {
                // Pick a number from i to n - 1 randomly
                int r = UnityEngine.Random.Range(i, n);
                T tmp = items[i];
                items[i] = items[r];
                items[r] = tmp;
            }
        }

        /// <summary>
        /// Applies the layer to the object itself and to every descendant.
        /// </summary>
        public static void SetLayerRecursively(this GameObject go, int layer)
        {
            Action<GameObject> cb = o => { o.layer = layer; };

            go.VisitDepthFirst(cb);
        }

        public static void SetLayerRecursivelyIfDefault(this GameObject go, int layer)
        {
            // Only objects whose layer is below 1 get the new layer; objects already on another
            // layer are left alone.
            Action<GameObject> cb = o => { if (o.layer < 1) o.layer = layer; };

            go.VisitDepthFirst(cb);
        }

        /// <summary>
        /// Finds the first script that derives from the given interface
        /// Does nothing if this gameObject is null 
        /// </summary>
        /// <returns> The first instance of a script that derives from type T or null</returns>
        public static T GetInterface<T>(this GameObject go) where T : class
        {
            // Unity's overloaded equality makes destroyed objects count as null as well, so they
            // also return null here.
            if (go == null)
            {
                return null;
            }
            // Only MonoBehaviour components are checked, so built-in components never match T.
            var components = go.GetComponents<MonoBehaviour>();
            for (int i = 0; i < components.Length; i++)
            {
                if (components[i] is T)
                {
                    return components[i] as T;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches all children (breadth first) to find first script that derives from the given interface
        /// Does nothing if this gameObject is null 
        /// </summary>
        /// <returns> The first instance of a script that derives from type T or null</returns>
        public static T GetInterfaceInChildren<T>(this GameObject go) where T : class
        {
            if (go == null)
            {
                return null;
            }

            T ret = null;
            // Once a match is found, the traversal still visits every node; this early return just
            // skips the component search for the rest.
            Action<GameObject> cb = o =>
            {
                if (ret != null)
                {
                    return;
                }

                MonoBehaviour[] components = o.GetComponents<MonoBehaviour>();
                for (int i = 0; i < components.Length; i++)
                {
                    if (components[i] is T)
                    {
                        ret = components[i] as T;
                        // Stops at the first match on this object, so among several matching
                        // scripts the first in component order wins.
                        break;
                    }
                }

                return;
            };

            // Breadth-first order means a match on a shallower object wins over a deeper one. The
            // root is checked as well.
            go.VisitBreadthFirst(cb);
            return ret;
        }

        /// <summary>
        /// Finds all scripts that derives from the given interface
        /// </summary>
        /// <returns> A list of all scripts that derive from T, the list will be empty if none are found </returns>
        public static List<T> GetInterfaces<T>(this GameObject go) where T : class
        {
            // A null object gives a new empty list instead of null, so callers can loop over the
            // result without a check.
            if (go == null)
            {
                return new List<T>();
            }

            List<T> retList = new List<T>();

            var components = go.GetComponents<MonoBehaviour>();
            for (int i = 0; i < components.Length; i++)
            {
                if (components[i] is T)
                {
                    retList.Add(components[i] as T);
                }
            }

            return retList;
        }

        /// <summary>
        /// Finds all scripts that derives from the given interface within the given GameObjects children (breadth first)
        /// </summary>
        /// <returns> A list of all scripts that derive from T, the list will be empty if none are found </returns>
        public static List<T> GetInterfacesInChildren<T>(this GameObject go) where T : class
        {
            if (go == null)
            {
                return new List<T>();
            }
            // Results are ordered breadth first, and by component order within each object; the
            // root's matches come first.
            List<T> interfaces = new List<T>();
            Action<GameObject> cb = o =>
            {
                MonoBehaviour[] components = o.GetComponents<MonoBehaviour>();
                for (int i = 0; i < components.Length; i++)
                {
                    if (components[i] is T)
                    {
                        interfaces.Add(components[i] as T);
                    }
                }
            };

            go.VisitBreadthFirst(cb);
            return interfaces;
        }

        /// <summary>
        /// Visit the root game object then each child recursively
        /// </summary>
        public static void VisitDepthFirst(this GameObject go, Action<GameObject> callback)
        {
            // Pre-order traversal: a parent is visited before its children. Recursion depth equals
            // the depth of the hierarchy.
            callback(go);
            // childCount is read again on each pass, so children the callback adds or removes
            // change what gets visited.
            for (int i = 0; i < go.transform.childCount; ++i)
            {
                VisitDepthFirst(go.transform.GetChild(i).gameObject, callback);
            }
        }

        /// <summary>
        /// Visit the root game object then each child in breadth first order
        /// </summary>
        public static void VisitBreadthFirst(this GameObject go, Action<GameObject> callback)
        {
            // The linked list serves as a FIFO queue: remove from the front and append children at
            // the back, giving level order.
            LinkedList<Transform> linkedList = new LinkedList<Transform>();

            linkedList.AddLast(go.transform);
            while (linkedList.Count > 0)
            {
                // Each node is taken off the queue before its callback runs, so the callback sees
                // the queue without it.
                Transform t = linkedList.First.Value;
                linkedList.RemoveFirst();

                callback(t.gameObject);
                for (int i = 0; i < t.childCount; ++i)
                {
                    linkedList.AddLast(t.GetChild(i));
                }
            }
        }

        /// <summary>
        /// Return an IEnumerator that will move this objcet's transform from one interpolated position to another over the time specified by duration. 
        /// </summary>
        /// <param name="interpolator"> The interpolation function that should be used between from and to values </param>
        public static System.Collections.IEnumerator PositionAction(this Transform value, Vector3 from, Vector3 to, float duration, Func<float, float, float, float> interpolator)
        {
            // Writes localPosition, so the from and to values are relative to the parent rather
            // than world coordinates.
            return Actions.Interpolate<Vector3>(from, to, duration, Actions.MakeVector3Interpolator(interpolator), (position) => { value.localPosition = position; });
        }

        /// <summary>
        /// Return an IEnumerator that will move this objcet's transform from one interpolated position to another over the time specified by duration. 
        /// </summary>
        /// <param name="getDeltaTime">This is used to get the delta time each iteration </param>
        /// <param name="interpolator"> The interpolation function that should be used between from and to values </param>
        public static System.Collections.IEnumerator PositionAction(this Transform value, Vector3 from, Vector3 to, float duration, Func<float> getDeltaTime, Func<float, float, float, float> interpolator)
        {
            // This overload accepts a delta-time source, for example unscaled time, so the
            // animation can run at a rate the caller chooses.
            return Actions.Interpolate<Vector3>(from, to, duration, getDeltaTime, Actions.MakeVector3Interpolator(interpolator), (position) => { value.localPosition = position; });
        }

        /// <summary>
        /// Return an IEnumerator that will change this objcet's transform localScale by interpolating a value to another over the time specified by duration. 
        /// </summary>
        /// <param name="interpolator"> The interpolation function that should be used between from and to values </param>
        public static System.Collections.IEnumerator ScaleAction(this Transform value, Vector3 from, Vector3 to, float duration, Func<float, float, float, float> interpolator)
        {
            return Actions.Interpolate<Vector3>(from, to, duration, Actions.MakeVector3Interpolator(interpolator), (scale) => { value.localScale = scale; });
        }

        /// <summary>
        /// Return an IEnumerator that will change this objcet's transform localScale by interpolating a value to another over the time specified by duration. 
        /// </summary>
        /// <param name="getDeltaTime">This is used to get the delta time each iteration </param>
        /// <param name="interpolator"> The interpolation function that should be used between from and to values </param>
        public static System.Collections.IEnumerator ScaleAction(this Transform value, Vector3 from, Vector3 to, float duration, Func<float> getDeltaTime, Func<float, float, float, float> interpolator)
        {
            return Actions.Interpolate<Vector3>(from, to, duration, getDeltaTime, Actions.MakeVector3Interpolator(interpolator), (scale) => { value.localScale = scale; });
        }

        /// <summary>
        /// Return an IEnumerator that will change this objcet's transform localEulerAngles by interpolating a value to another over the time specified by duration. 
        /// </summary>
        /// <param name="interpolator"> The interpolation function that should be used between from and to values </param>
        public static System.Collections.IEnumerator RotateAction(this Transform value, Vector3 from, Vector3 to, float duration, Func<float, float, float, float> interpolator)
        {
            // Euler angles are interpolated component by component, so the rotation follows
            // numeric differences; going from 350 to 10 sweeps through 340 degrees instead of 20.
            return Actions.Interpolate<Vector3>(from, to, duration, Actions.MakeVector3Interpolator(interpolator), (rotation) => { value.localEulerAngles = rotation; });
        }

        /// <summary>
        /// Return an IEnumerator that will change this objcet's transform localEulerAngles by interpolating a value to another over the time specified by duration. 
        /// </summary>
        /// <param name="getDeltaTime">This is used to get the delta time each iteration </param>
        /// <param name="interpolator"> The interpolation function that should be used between from and to values </param>
        public static System.Collections.IEnumerator RotateAction(this Transform value, Vector3 from, Vector3 to, float duration, Func<float> getDeltaTime, Func<float, float, float, float> interpolator)
        {
            return Actions.Interpolate<Vector3>(from, to, duration, getDeltaTime, Actions.MakeVector3Interpolator(interpolator), (rotation) => { value.localEulerAngles = rotation; });
        }
    }
}
