/*
 * Client-side error kinds numbered 0 to 11; several share names with ServiceErrorCode entries but
 * not numbers, such as ResourceDoesNotExist at 11 against 10.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast
{
    public enum ErrorCode
    {
        Unknown = 0,
        NoConnection = 1,
        Cancelled = 2,
        Unavailable = 3,
        InternalError = 4,
        InvalidOperation = 5,
        BadRequest = 6,
        ClientVersionBad = 7,
        ClientNotAuthorized = 8,
        ClientOutOfSync = 9,
        ClientMissingTrustedAccount = 10,
        ResourceDoesNotExist = 11,
    }
}
