using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Dortatec;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The time server RealtimeController asks, on this machine (there is no internet): an NTP
	/// responder on 127.0.0.1 at a free UDP port. Each request gets a 48-byte reply whose transmit
	/// timestamp (bytes 40-47: seconds since 1900, big-endian, then the fraction) is
	/// <see cref="Time"/>, or the moment of the reply while Time is null.
	/// </summary>
	public sealed class NtpServer : IDisposable
	{
		static readonly DateTime s_epoch1900 = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		readonly UdpClient m_udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));

		/// <summary>Starts answering at once.</summary>
		public NtpServer()
		{
			Task.Run(Serve);
		}

		/// <summary>The UTC time the replies carry; null (the default) means now.</summary>
		public DateTime? Time { get; set; }

		/// <summary>
		/// Points the game's RealtimeController at this responder and asks again as the game does
		/// on resuming (OnApplicationPause(false)); then waits, in real time and without stepping
		/// frames (the request's 5 s time-out runs on frames), until the reply has been read.
		/// </summary>
		public void GiveTimeTo(RealtimeController realtime)
		{
			realtime.NTPServer = "127.0.0.1";
			realtime.NTPPort = ((IPEndPoint)m_udp.Client.LocalEndPoint).Port;
			EngineLoop.SendApplicationPause(false);
			// The boot's request (to port 123, where nothing answers) may still hold the socket
			// for a moment: ask again until a request reaches this responder.
			Assert.True(SpinWait.SpinUntil(() => { realtime.TryNTPRequest(); return realtime.HasServerTime; }, 5000), "no server time");
		}

		async Task Serve()
		{
			try
			{
				while (true)
				{
					UdpReceiveResult request = await m_udp.ReceiveAsync();
					long ticks = ((Time ?? DateTime.UtcNow) - s_epoch1900).Ticks;
					ulong seconds = (ulong)(ticks / TimeSpan.TicksPerSecond);
					ulong fraction = (ulong)(ticks % TimeSpan.TicksPerSecond) * 0x100000000UL / TimeSpan.TicksPerSecond;
					ulong stamp = (seconds << 32) | fraction;
					byte[] reply = new byte[48];
					reply[0] = 0x1c; // no leap warning, version 3, mode 4 (server)
					for (int i = 0; i < 8; i++)
					{
						reply[40 + i] = (byte)(stamp >> (56 - 8 * i));
					}
					await m_udp.SendAsync(reply, reply.Length, request.RemoteEndPoint);
				}
			}
			catch (ObjectDisposedException)
			{
			}
			catch (SocketException)
			{
			}
		}

		public void Dispose()
		{
			m_udp.Dispose();
		}
	}
}
