/*
 * Queued service request that is also a routine. Step does nothing, so the routine only completes
 * when Finish is called or fails through DoThrow, both driven from outside. It carries the write
 * and read transports, a sequence number and per-request hooks.
 */
using System;
using Dalrovik.Platform.Coroutines;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast.Internal
{
  /// <summary>
  /// Internal, client-side type holding everything related to a queued Service request.
  /// </summary>
  internal class Request : BasicRoutine, IRequest
  {

    internal Dalrovik.Guts.Beast.Core.ServiceRequest serviceRequest;
    internal DiscardableTransport writeBuffer;
    internal DiscardableTransport readBuffer;
    internal int sequence;

    /// <summary>
    /// Requires serviceRequest to be set.
    /// </summary>
    public string ServiceName { get { return serviceRequest.ServiceName; } }

    public Object Context { get; set; }

    public string Tag { get; set; }

    public RequestPreSubmitDecorator PreSubmit { get; set; }

    public RequestSubmitFinalizer Finalizer { get; set; }

    public TProtocol WriteProtocol { get; set; }

    public TProtocol ReadProtocol { get; set; }

    public override void Step() {}

    internal void Finish() { state = RoutineState.Completed; }

    internal void DoThrow(Exception e) { Throw(e, true); }
  }
}
