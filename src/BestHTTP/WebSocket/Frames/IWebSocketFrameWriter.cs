/*
 * Contract for a WebSocket frame source that reports its frame type and produces the frame's bytes
 * through Get.
 */
namespace BestHTTP.WebSocket.Frames
{
    public interface IWebSocketFrameWriter
    {
        WebSocketFrameTypes Type { get; }
        byte[] Get();
    }
}
