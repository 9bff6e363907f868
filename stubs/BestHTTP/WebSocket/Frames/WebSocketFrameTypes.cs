// Stand-in for BestHTTP's frame kinds, named by src/BestHTTP/WebSocket/Frames/IWebSocketFrameWriter.cs; not BestHTTP's own code. Nothing uses it.
namespace BestHTTP.WebSocket.Frames
{
	public enum WebSocketFrameTypes
	{
	}
}
