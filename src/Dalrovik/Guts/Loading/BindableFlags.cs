/*
 * Bit flags for a bindable's status; InstallBindings occupies bit value 1.
 */
using System;

namespace Dalrovik.Guts.Loading
{
    [Flags]
    public enum BindableFlags
    {
        None = 0,

        InstallBindings = 1, 
    }
}
