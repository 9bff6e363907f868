/*
 * Resolves typed values by key through a parent chain: each source asks its own GetValueLocal,
 * then its parent. Subclasses supply values by overriding GetValueLocal; the base returns null and
 * only forwards. Properties and child sources register as dependents, and Invalidate fans out
 * through them, so cached values below a change are cleared.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Dalrovik.Guts.Properties
{
    public class PropertyDataSource : IPropertyDataSourceDependent
    {
        List<IPropertyDataSourceDependent> m_dependents;

        PropertyDataSource m_parent;
        public PropertyDataSource Parent
        {
            get { return m_parent; }
            set
            {
                // Moving to a new parent re-registers this source and invalidates its dependents,
                // since lookups that fell through to the old parent may now resolve differently.
                if (m_parent != value)
                {
                    if (m_parent != null)
                    {
                        m_parent.RemoveDependent(this);
                    }

                    m_parent = value;

                    if (m_parent != null)
                    {
                        m_parent.AddDependent(this);
                    }

                    Invalidate();
                }
            }
        }

        public PropertyDataSource() { }

        /// <summary>
        /// Unlike the Parent setter, this does not invalidate, as no dependent can exist yet.
        /// </summary>
        public PropertyDataSource(PropertyDataSource parent)
        {
            m_parent = parent;

            if (m_parent != null)
            {
                m_parent.AddDependent(this);
            }
        }

        public T GetValue<T>(string key)
        {
            T value;
            if (!TryGetValue<T>(key, out value))
            {
                throw new Exception("Key not found: " + key);
            }

            return value;
        }

        public T GetValue<T>(string key, T defaultValue)
        {
            T value;
            if (!TryGetValue(key, out value))
            {
                return defaultValue;
            }

            return value;
        }

        public object GetValue(string key, Type type)
        {
            // A null local result means absent, so a source cannot store null to hide a parent's
            // value.
            object value = GetValueLocal(key, type);

            if (value != null)
            {
                // Types must match exactly: a boxed int when long is asked, or a derived type,
                // throws.
                if (type != value.GetType())
                {
                    throw new Exception("TryGetValueLocal returned the wrong type. Expected: " + type + " Got: " + value.GetType());
                }
                return value;
            }

            if (Parent != null)
            {
                return Parent.GetValue(key, type);
            }

            return null;
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            // Example: TryGetValue<int>("hp") on a child without "hp" returns the parent's int, or
            // false with 0 when no source in the chain has it.
            object returnValue = GetValue(key, typeof (T));

            if (returnValue != null)
            {
                value = (T) returnValue;
                return true;
            }

            value = default(T);
            return false;
        }

        protected virtual object GetValueLocal(string key, Type type)
        {
            return null;
        }

        protected virtual string DebugValueLocal(string key, Type type)
        {
            object value = GetValueLocal(key, type);
            return value == null ? "null" : value.ToString();
        }

        /// <summary>
        /// Lists each source from this one up to the root with its local value or "null", showing
        /// where a key is resolved.
        /// </summary>
        public string DebugValue(string key, Type type)
        {
            StringBuilder builder = new StringBuilder();

            PropertyDataSource currentSource = this;
            while (currentSource != null)
            {
                builder.Append(currentSource.ToString() + ": ");
                string sourceDebug = currentSource.DebugValueLocal(key, type);
                builder.AppendLine(sourceDebug);
                currentSource = currentSource.Parent;
            }

            return builder.ToString();
        }

        public override string ToString()
        {
            return GetType().Name;
        }

        public void Invalidate()
        {
            if (m_dependents != null)
            {
                // Dependents that are sources pass the call on to their own dependents, so
                // invalidation reaches the whole subtree.
                foreach (IPropertyDataSourceDependent dependent in m_dependents)
                {
                    dependent.Invalidate();
                }
            }
        }

        internal void AddDependent(IPropertyDataSourceDependent dependent)
        {
            if (m_dependents == null)
            {
                m_dependents = new List<IPropertyDataSourceDependent>();
            }

            // Null is ignored; a dependent added twice is stored twice and invalidated twice.
            if (dependent != null)
            {
                m_dependents.Add(dependent);
            }
        }

        internal void RemoveDependent(IPropertyDataSourceDependent dependent)
        {
            if (m_dependents != null && dependent != null)
            {
                m_dependents.Remove(dependent);
            }
        }
    }
}
