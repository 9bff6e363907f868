/*
 * A server response is a routine that also exposes the reply bytes, a status and an exception.
 */
#region

using Dalrovik.Platform.Coroutines;

#endregion

namespace Dalrovik.Guts.Beast
{
    public interface IServerResponse : IRoutine
    {
        byte[] Data { get; }

        ServerResponseStatus Status { get; }
        
        System.Exception Error { get; }
    }
}
