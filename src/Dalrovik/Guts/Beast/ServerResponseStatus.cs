/*
 * Outcome of a server exchange; Unknown comes first, so it is the default.
 */
namespace Dalrovik.Guts.Beast
{
    public enum ServerResponseStatus
    {
        Unknown,
        Success,
        NoConnection,
        Unavailable,
        InternalError,
        BadRequest
    }
}
