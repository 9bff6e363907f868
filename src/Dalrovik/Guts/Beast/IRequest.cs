/*
 * A request carries a tag, an untyped context, a decorator that receives the request itself, a
 * finalizer delegate, and Thrift write and read protocols.
 */
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast
{
    public delegate void RequestSubmitFinalizer();

    public delegate void RequestPreSubmitDecorator(IRequest request);

    public interface IRequest
    {
        string Tag { get; set; }

        object Context { get; set; }

        RequestPreSubmitDecorator PreSubmit { get; set; }

        RequestSubmitFinalizer Finalizer { get; set; }

        TProtocol WriteProtocol{ get; }

        TProtocol ReadProtocol{ get; }
    }
}
