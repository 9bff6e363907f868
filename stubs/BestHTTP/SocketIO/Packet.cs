// Stand-in for BestHTTP's Socket.IO packet, named by src/BestHTTP/SocketIO/SocketIOTypes.cs; not BestHTTP's own code. Nothing uses it.
namespace BestHTTP.SocketIO
{
	public sealed class Packet
	{
	}
}
