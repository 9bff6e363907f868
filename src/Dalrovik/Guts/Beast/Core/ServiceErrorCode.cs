/*
 * Numbered error codes a service can report, from UnknownError at 0 through
 * ResourceDoesNotExistError at 10.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Core
{
    /// <summary>
    /// Beast Error codes.
    /// </summary>
    public enum ServiceErrorCode
    {
        /// <summary>
        /// Zero is the enum's default value, so an unset code reads as UnknownError.
        /// </summary>
        UnknownError = 0,
        BadClientInputError = 1,
        ClientOutOfDateError = 2,
        ClientOutOfSyncError = 3,
        TrustedAccountError = 4,
        NotAuthorizedError = 5,
        InvalidOperationError = 6,
        InternalServerError = 7,
        NoSuchServiceError = 8,
        ServiceRequestError = 9,
        ResourceDoesNotExistError = 10,
    }
}
