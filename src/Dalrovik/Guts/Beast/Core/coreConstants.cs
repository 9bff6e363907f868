/*
 * Single compile-time constant holding the core service's name.
 */
namespace Dalrovik.Guts.Beast.Core
{
    public static class coreConstants
    {
        public const string CoreServiceName = "core";
    }
}
