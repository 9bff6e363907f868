/*
 * Exposes a result of type T wrapped in Core.Optional.
 */
namespace Dalrovik.Platform.Coroutines
{
    public interface IReturn<T>
    {
        Core.Optional<T> Return { get; }
    }
}
