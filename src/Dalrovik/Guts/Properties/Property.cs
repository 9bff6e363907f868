/*
 * Caches one keyed lookup against a PropertyDataSource chain, falling back to an optional default.
 * Registering with the source in the constructor lets the source's Invalidate clear the cache, so
 * the next read looks up again. Value, ToString and the implicit conversion all read through
 * TryGetValue.
 */
using UnityEngine;

namespace Dalrovik.Guts.Properties
{
    public class Property<T> : IPropertyDataSourceDependent
    {
        PropertyDataSource m_dataSource;

        string m_key;

        T m_value;

        /// <summary>
        /// Set once m_value holds a found or default value; cleared by Invalidate.
        /// </summary>
        bool m_hasValue;

        T m_defaultValue;

        /// <summary>
        /// Lets a supplied default equal to default(T) still count as a value.
        /// </summary>
        bool m_hasDefaultValue;

        public Property(PropertyDataSource source, string key)
        {
            m_dataSource = source;
            m_key = key;

            // With a null source, only a default can supply a value.
            if (m_dataSource != null)
            {
                m_dataSource.AddDependent(this);
            }
        }

        public Property(PropertyDataSource source, string key, T defaultValue)
            : this(source, key)
        {
            m_defaultValue = defaultValue;
            m_hasDefaultValue = true;
        }

        public Property(GameObject source, string key)
            : this(GetDataSource(source), key)
        {

        }

        public Property(GameObject source, string key, T defaultValue)
            : this(GetDataSource(source), key, defaultValue)
        {

        }

        public string Key
        {
            get { return m_key; }
        }

        public PropertyDataSource DataSource
        {
            get { return m_dataSource; }
        }

        public T Value
        {
            get
            {
                T value;
                // Throws instead of returning default(T); the message tells a missing source from
                // a missing key.
                if (!TryGetValue(out value))
                {
                    if (m_dataSource == null)
                    {
                        throw new System.Exception("Property " + m_key + " does not have a data source.");
                    }
                    else
                    {
                        throw new System.Exception("Property " + m_key + " has a data source ( " + m_dataSource.ToString() + " ) but can't find a value");
                    }
                }

                return value;
            }
        }

        public static PropertyDataSource GetDataSource(GameObject gameObject)
        {
            PropertyDataSourceComponent component = gameObject.GetComponent<PropertyDataSourceComponent>();
            // Unity's bool conversion treats a destroyed component as absent, giving a null
            // source.
            return component ? component.DataSource : null;
        }

        public override string ToString()
        {
            string valueString = "ERROR";
            // Any exception from Value, including calling ToString on a null value, yields
            // "Key:ERROR".
            try
            {
                valueString = Value.ToString();
            }
            catch
            {

            }

            return string.Format("{0}:{1}", Key, valueString);
        }

        public bool TryGetValue(out T value)
        {
            // A cached value skips the lookup, so source changes show only after Invalidate.
            if (!m_hasValue)
            {
                bool gotValue = m_dataSource != null && m_dataSource.TryGetValue(m_key, out m_value);

                if (!gotValue)
                {
                    // The default is cached too: with default 5 and a missing key, reads return 5
                    // until invalidated.
                    if (m_hasDefaultValue)
                    {
                        m_value = m_defaultValue;
                    }
                    else
                    {
                        value = default(T);
                        return false;
                    }
                }
            }

            m_hasValue = true;
            value = m_value;
            return true;
        }

        #region IPropertyDataSourceDependent Members

        public void Invalidate()
        {
            m_hasValue = false;
        }
        #endregion

        public static implicit operator T(Property<T> property)
        {
            return property.Value;
        }
    }
}
