/*
 * Thrift contracts: a processor that reads from an input protocol and writes to an output
 * protocol, readable and writable structures, message types, and protocol factories.
 */
namespace Thrift
{
    public interface TProcessor
    {
        bool Process(Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot);
    }
}

namespace Thrift.Protocol
{
    public interface TAbstractBase
    {
        void Write(TProtocol tProtocol);
    }

    /// <summary>
    /// Adds Read to TAbstractBase, which has only Write.
    /// </summary>
    public interface TBase : TAbstractBase
    {
        void Read(TProtocol tProtocol);
    }

    public enum TMessageType
    {
        /// <summary>
        /// Numbering starts at 1, so a field of this type left at its default value of 0 matches no
        /// member.
        /// </summary>
        Call = 1,
        Reply = 2,
        Exception = 3,
        Oneway = 4
    }

    public interface TProtocolFactory
    {
        TProtocol GetProtocol(Thrift.Transport.TTransport trans);
    }
}
