/*
 * An object that installs bindings and exposes a settable BindableFlags status.
 */
namespace Dalrovik.Guts.Loading
{
    public interface IBindable
    {
        BindableFlags BindableStatus { get; set; }

        void InstallBindings();
    }
}
