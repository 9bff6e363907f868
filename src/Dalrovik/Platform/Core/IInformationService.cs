/*
 * Typed key lookups; each Query overload returns a bool and writes a value of its type to the out
 * parameter, and Target.Library holds the string "game".
 */
namespace Dalrovik.Platform.Core
{
    public interface IInformationService
    {
        bool Query(string key, out int rval);

        bool Query(string key, out string rval);

        bool Query(string key, out bool rval);

        bool Query(string key, out float rval);

        bool Query(string key, out double rval);
    }

    public static class Target
    {
        public const string Library = "game";
    }
}
