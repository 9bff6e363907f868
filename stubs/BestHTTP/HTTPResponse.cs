// Stand-in for the BestHTTP response that src/ uses; not BestHTTP's own code.
namespace BestHTTP
{
	/// <summary>
	/// A reply that arrived: its status code and its body (empty, never null, when there is none).
	/// </summary>
	public class HTTPResponse
	{
		internal HTTPResponse(int statusCode, byte[] data)
		{
			StatusCode = statusCode;
			Data = data;
		}

		public int StatusCode { get; private set; }

		public byte[] Data { get; private set; }
	}
}
