/*
 * Phases of an input; Press comes first, so it is the default value.
 */
namespace Dalrovik.Guts.Input
{
    public enum InputState
    {
        Press,
        Hold,
        Release,
        None,
    }
}
