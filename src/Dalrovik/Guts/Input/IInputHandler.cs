/*
 * An input handler with an integer priority; Handle returns a bool for each event.
 */
namespace Dalrovik.Guts.Input
{
    public interface IInputHandler
    {
        int Priority { get; }

        bool Handle(InputEvent inputEvent);
    }
}
