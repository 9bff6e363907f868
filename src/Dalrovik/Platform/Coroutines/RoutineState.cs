/*
 * Routine lifecycle states; Running is first, so it is the default.
 */
namespace Dalrovik.Platform.Coroutines
{
    public enum RoutineState
    {
        Running, 
        Completed, 
        Killed
    }
}
