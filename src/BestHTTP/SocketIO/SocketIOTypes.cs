/*
 * Socket.IO types: error codes, two callback delegates, a JSON encoder contract and transport
 * states.
 */
namespace BestHTTP.SocketIO
{
    public enum SocketIOErrors
    {
        UnknownTransport = 0,
        UnknownSid = 1,
        BadHandshakeMethod = 2,
        BadRequest = 3,
        Internal = 4,
        User = 5
    }
}

namespace BestHTTP.SocketIO.Events
{
    /// <summary>
    /// This delegate and SocketIOCallback have the same signature, but they are distinct delegate
    /// types, so an instance of one cannot be assigned to the other without wrapping it.
    /// </summary>
    public delegate void SocketIOAckCallback(Socket socket, Packet packet, params object[] args);

    public delegate void SocketIOCallback(Socket socket, Packet packet, params object[] args);
}

namespace BestHTTP.SocketIO.JsonEncoders
{
    using System.Collections.Generic;

    /// <summary>
    /// Decode turns JSON text into a list of objects, and Encode turns such a list back into text.
    /// </summary>
    public interface IJsonEncoder
    {
        List<object> Decode(string json);
        string Encode(List<object> obj);
    }
}

namespace BestHTTP.SocketIO.Transports
{
    public enum TransportStates
    {
        Connecting = 0,
        Opening = 1,
        Open = 2,
        Closed = 3,
        Paused = 4
    }
}
