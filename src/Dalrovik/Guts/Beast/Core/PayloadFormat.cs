/*
 * Tags a payload's encoding as binary (1) or JSON (2).
 */
namespace Dalrovik.Guts.Beast.Core
{
    public enum PayloadFormat
    {
        BINARY = 1,
        JSON = 2
    }
}
