// The message framing that the six service clients share.
using Thrift;
using Thrift.Protocol;

namespace Dalrovik.Guts.Beast
{
    /// <summary>
    /// Base of the service clients. Begin_X writes the call message to oprot and returns what the
    /// transport's BeginFlush returns; End_X ends that flush, then reads the reply message from iprot.
    /// </summary>
    public abstract class ServiceClient
    {
        private TProtocol iprot_;
        private TProtocol oprot_;

        protected ServiceClient(TProtocol iprot, TProtocol oprot)
        {
            iprot_ = iprot;
            oprot_ = oprot;
        }

        /// <summary>
        /// Writes the call message (strict header, seqid 0) and starts the flush.
        /// </summary>
        protected System.IAsyncResult Send(string name, TBase args, System.AsyncCallback callback, object state)
        {
            oprot_.WriteMessageBegin(new TMessage(name, TMessageType.Call, 0));
            args.Write(oprot_);
            oprot_.WriteMessageEnd();
            return oprot_.Transport.BeginFlush(callback, state);
        }

        /// <summary>
        /// Ends the flush and reads the reply into result; an Exception message is thrown as a
        /// TApplicationException. The reply's name and seqid are not checked.
        /// </summary>
        protected void Receive(System.IAsyncResult asyncResult, TBase result)
        {
            oprot_.Transport.EndFlush(asyncResult);
            TMessage msg = iprot_.ReadMessageBegin();
            if (msg.Type == TMessageType.Exception)
            {
                TApplicationException x = TApplicationException.Read(iprot_);
                iprot_.ReadMessageEnd();
                throw x;
            }
            result.Read(iprot_);
            iprot_.ReadMessageEnd();
        }
    }
}
