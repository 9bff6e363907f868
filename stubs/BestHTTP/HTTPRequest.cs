// Stand-in for the BestHTTP request that src/ uses, on System.Net.Http; not BestHTTP's own code.
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace BestHTTP
{
	/// <summary>
	/// Called once when a request ends: with the response, or with null when no reply came (the
	/// request's Exception then says why).
	/// </summary>
	public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

	/// <summary>
	/// One HTTP request. Send starts it on the shared HttpClient; the finished callback is not run
	/// on the network thread but queued, and runs in the engine's next frame.
	/// </summary>
	public class HTTPRequest
	{
		private static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { AutomaticDecompression = DecompressionMethods.GZip })
		{
			Timeout = TimeSpan.FromSeconds(60)
		};

		private readonly Uri uri;
		private readonly HTTPMethods method;
		private readonly OnRequestFinishedDelegate callback;
		private CancellationTokenSource cancel;

		public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
		{
			this.uri = uri;
			this.method = methodType;
			this.callback = callback;
		}

		/// <summary>
		/// There is no local cache, so this only holds the value.
		/// </summary>
		public bool DisableCache { get; set; }

		/// <summary>
		/// The body sent as it is, with no Content-Type.
		/// </summary>
		public byte[] RawData { get; set; }

		/// <summary>
		/// Why no response came: the connection failed, timed out or was aborted.
		/// </summary>
		public Exception Exception { get; private set; }

		public void Send()
		{
			if (cancel != null)
			{
				throw new InvalidOperationException("request already sent");
			}
			HTTPManager.Setup();
			cancel = new CancellationTokenSource();
			HttpRequestMessage message = new HttpRequestMessage(ToHttpMethod(method), uri);
			if (RawData != null)
			{
				message.Content = new ByteArrayContent(RawData);
			}
			Task.Run(() => Run(message, cancel.Token));
		}

		/// <summary>
		/// Cancels the request; the callback still comes, with a null response.
		/// </summary>
		public void Abort()
		{
			if (cancel != null)
			{
				cancel.Cancel();
			}
		}

		private async Task Run(HttpRequestMessage message, CancellationToken token)
		{
			HTTPResponse response = null;
			try
			{
				using (HttpResponseMessage reply = await client.SendAsync(message, token).ConfigureAwait(false))
				{
					byte[] data = await reply.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
					response = new HTTPResponse((int)reply.StatusCode, data);
				}
			}
			catch (Exception e)
			{
				Exception = e;
			}
			finally
			{
				message.Dispose();
			}
			HTTPManager.Enqueue(() => callback(this, response));
		}

		private static HttpMethod ToHttpMethod(HTTPMethods method)
		{
			switch (method)
			{
				case HTTPMethods.Get: return HttpMethod.Get;
				case HTTPMethods.Head: return HttpMethod.Head;
				case HTTPMethods.Post: return HttpMethod.Post;
				case HTTPMethods.Put: return HttpMethod.Put;
				case HTTPMethods.Delete: return HttpMethod.Delete;
				default: return HttpMethod.Patch;
			}
		}
	}
}
