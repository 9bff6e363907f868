/*
 * Input priority levels numbered 0 to 3, from Blocking to General.
 */
namespace Dalrovik.Guts.Input
{
    public enum InputPriority
    {
        Blocking = 0, 
        Views = 1, 
        Touchable = 2,
        General = 3,
    }
}
