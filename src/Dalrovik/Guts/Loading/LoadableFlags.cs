/*
 * Bit flags Setup (1) and Begin (2), which combine to 3 when both are set.
 */
using System;

namespace Dalrovik.Guts.Loading
{
    [Flags]
    public enum LoadableFlags
    {
        None = 0,

        Setup = 1,

        Begin = 2, 
    }
}
