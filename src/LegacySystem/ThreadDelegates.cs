/*
 * Delegate types shaped like thread entry points, one taking a single object argument and one
 * taking none.
 */
namespace LegacySystem
{
    public delegate void ParameterizedThreadStart(object target);

    public delegate void ThreadStart();
}
