// Stand-in for BestHTTP's Socket.IO socket, named by src/BestHTTP/SocketIO/SocketIOTypes.cs; not BestHTTP's own code. Nothing uses it.
namespace BestHTTP.SocketIO
{
	public sealed class Socket
	{
	}
}
