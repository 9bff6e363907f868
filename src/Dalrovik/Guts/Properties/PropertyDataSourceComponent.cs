/*
 * Exposes a PropertyDataSource from a GameObject so Property constructors can find it.
 */
using UnityEngine;

namespace Dalrovik.Guts.Properties
{
    public abstract class PropertyDataSourceComponent : MonoBehaviour
    {
        public abstract PropertyDataSource DataSource { get; }
    }
}
