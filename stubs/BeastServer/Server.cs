// Stand-in for the Beast game server that src/Dalrovik/Guts/Beast talks to; not the server's own
// code. It answers POST /beast with the DispatchToServices envelope (wire choices at the top of
// src/Dalrovik/Guts/Beast/Core/CoreServicePublic.cs) through the project's own Thrift structs, and
// keeps its state in memory (Services.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Dalrovik.Guts.Beast.Core;
using Thrift.Protocol;
using Thrift.Transport;

namespace BeastServer
{
	/// <summary>
	/// An HTTP listener on 127.0.0.1 at a given port. Each POST /beast body is one
	/// DispatchToServices call; its inner requests are answered in order, one response each. A body
	/// that is not such a call gets 400 with a bare ServiceError. Built unavailable, it answers every
	/// request with 503 and a short text page.
	/// </summary>
	public class Server : IDisposable
	{
		private readonly HttpListener m_listener = new HttpListener();
		private readonly Services m_services = new Services();
		private readonly bool m_unavailable;

		/// <summary>
		/// Usage: BeastServer PORT [--unavailable]. Serves until the process ends.
		/// </summary>
		public static void Main(string[] args)
		{
			int port;
			if (args.Length < 1 || !int.TryParse(args[0], out port))
			{
				Console.Error.WriteLine("usage: BeastServer PORT [--unavailable]");
				Environment.ExitCode = 2;
				return;
			}
			Server server = new Server(port, Array.IndexOf(args, "--unavailable") > 0);
			Console.WriteLine("Beast server stand-in on http://127.0.0.1:{0}/beast", port);
			server.Serve();
		}

		/// <summary>
		/// Starts listening on http://127.0.0.1:port/; nothing is answered before Start or Serve.
		/// </summary>
		public Server(int port, bool unavailable)
		{
			m_unavailable = unavailable;
			m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			m_listener.Start();
		}

		/// <summary>
		/// Answers requests on a background thread until Dispose.
		/// </summary>
		public void Start()
		{
			new Thread(Serve) { IsBackground = true }.Start();
		}

		/// <summary>
		/// Stops listening; a Serve loop in progress ends.
		/// </summary>
		public void Dispose()
		{
			m_listener.Close();
		}

		private void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = m_listener.GetContext();
				}
				catch (Exception)
				{
					// The listener was closed.
					return;
				}
				Answer(context);
			}
		}

		/// <summary>
		/// One request at a time, so the state needs no locks.
		/// </summary>
		private void Answer(HttpListenerContext context)
		{
			HttpListenerResponse response = context.Response;
			byte[] body;
			if (context.Request.HttpMethod != "POST" || context.Request.Url.AbsolutePath != "/beast")
			{
				response.StatusCode = 404;
				body = Encoding.UTF8.GetBytes("Not Found");
			}
			else if (m_unavailable)
			{
				response.StatusCode = 503;
				body = Encoding.UTF8.GetBytes("Service Unavailable");
			}
			else
			{
				MemoryStream request = new MemoryStream();
				context.Request.InputStream.CopyTo(request);
				try
				{
					body = Dispatch(request.ToArray());
					response.StatusCode = 200;
				}
				catch (Exception e)
				{
					response.StatusCode = 400;
					body = TMemoryBuffer.Serialize(new ServiceError { Code = ServiceErrorCode.BadClientInputError, Message = e.Message });
				}
			}
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
			response.Close();
		}

		private byte[] Dispatch(byte[] body)
		{
			TBinaryProtocol iprot = new TBinaryProtocol(new TMemoryBuffer(body));
			TMessage call = iprot.ReadMessageBegin();
			if (call.Name != "DispatchToServices")
			{
				throw new InvalidOperationException("no core method " + call.Name);
			}
			CoreServicePublic.DispatchToServices_args args = new CoreServicePublic.DispatchToServices_args();
			args.Read(iprot);
			iprot.ReadMessageEnd();
			ServiceResponses responses = new ServiceResponses { ServiceResponses_ = new List<ServiceResponse>() };
			foreach (ServiceRequest request in args.Requests.ServiceRequests_)
			{
				responses.ServiceResponses_.Add(m_services.Answer(request));
			}
			return Reply(call, new CoreServicePublic.DispatchToServices_result { Success = responses });
		}

		/// <summary>
		/// A complete reply message: strict header of type Reply with the call's name and seqid,
		/// then the result struct.
		/// </summary>
		internal static byte[] Reply(TMessage call, TBase result)
		{
			TMemoryBuffer buffer = new TMemoryBuffer();
			TBinaryProtocol oprot = new TBinaryProtocol(buffer);
			oprot.WriteMessageBegin(new TMessage(call.Name, TMessageType.Reply, call.SeqID));
			result.Write(oprot);
			oprot.WriteMessageEnd();
			return buffer.GetBuffer();
		}
	}
}
