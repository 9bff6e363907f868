/*
 * Declares one parameterless hook whose name matches the interface's own name.
 */
namespace Dalrovik.Guts.Beast
{
    public interface PreSubmitUpdate
    {
        void PreSubmitUpdate();
    }
}
