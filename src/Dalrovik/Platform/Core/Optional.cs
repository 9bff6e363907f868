/*
 * Holds a value that may be unset, telling an unset state apart from a stored null or default
 * value.
 */
namespace Dalrovik.Platform.Core
{
    public class Optional<T>
    {
        bool initialized;
        T value;

        public Optional() {}

        public Optional(T value)
        {
            Set(value);
        }

        public bool HasValue { get { return initialized; } }

        public T Value
        {
            get
            {
                // Reading before Set throws. Set(null) or Set(default) still counts as set.
                if (!initialized)
                    throw new OptionalBadAccessException("Optional: Trying to access an uninitialized value!");

                return value;
            }
        }

        public void Set(T value)
        {
            this.value = value;
            initialized = true;
        }

        /// <summary>
        /// Converting a null Optional throws NullReferenceException.
        /// </summary>
        public static implicit operator bool(Optional<T> value)
        {
            return value.HasValue;
        }
    }
}
