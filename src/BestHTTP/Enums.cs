/*
 * Enumerations for the HTTP client: request methods, the internal protocol kind, authentication
 * schemes, form encoding choices and logging levels.
 */
namespace BestHTTP
{
    public enum HTTPMethods
    {
        Get = 0,
        Head = 1,
        Post = 2,
        Put = 3,
        Delete = 4,
        Patch = 5
    }

    internal enum SupportedProtocols
    {
        HTTP = 0,
        WebSocket = 1
    }
}

namespace BestHTTP.Authentication
{
    public enum AuthenticationTypes
    {
        Unknown = 0,
        Basic = 1,
        Digest = 2
    }
}

namespace BestHTTP.Forms
{
    public enum HTTPFormUsage
    {
        /// <summary>
        /// Automatic is 0, so a field of this type left at its default value selects it.
        /// </summary>
        Automatic = 0,
        UrlEncoded = 1,
        Multipart = 2,
        Unity = 3
    }
}

namespace BestHTTP.Logger
{
    public enum Loglevels
    {
        /// <summary>
        /// The levels rise from All at 0 to None at 5.
        /// </summary>
        All = 0,
        Information = 1,
        Warning = 2,
        Error = 3,
        Exception = 4,
        None = 5
    }
}
