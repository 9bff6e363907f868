/*
 * Sends one server request and returns a response that is itself a routine.
 */
using Dalrovik.Platform.Coroutines;

namespace Dalrovik.Guts.Beast
{
    public interface IServerConnection
    {
        IServerResponse Send(IServerRequest request);
    }
}
