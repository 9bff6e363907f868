/*
 * A loadable object with Setup and Begin steps and a settable LoadableFlags status.
 */
namespace Dalrovik.Guts.Loading
{
    public interface ILoadable
    {
        LoadableFlags LoadableStatus { get; set; }

        void Setup();

        void Begin();
    }
}
