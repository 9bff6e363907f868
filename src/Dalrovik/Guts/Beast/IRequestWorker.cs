/*
 * Creates requests per service name and submits and flushes them as routines; Peek finds one by
 * service and tag and returns a wait routine.
 */
using Dalrovik.Platform.Coroutines;

namespace Dalrovik.Guts.Beast
{
    public interface IRequestWorker
    {
        IReturnRoutine<IRequest> NewRequest(string serviceName);

        IRoutine Submit(IRequest request);

        IRoutine Flush();

        IRequest Peek(string serviceName,
                           string tag,
                           out IRoutine wait);
    }
}
