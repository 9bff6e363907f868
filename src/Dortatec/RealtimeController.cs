using UnityEngine;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts;
using PlatformServiceRegistry = Dalrovik.Platform.Core.ServiceRegistry;
using PlatformIInformationService = Dalrovik.Platform.Core.IInformationService;
using PlatformTimeRoutine = Dalrovik.Platform.Coroutines.TimeRoutine;
using PlatformSequenceRoutine = Dalrovik.Platform.Coroutines.SequenceRoutine;
using PlatformLambdaRoutine = Dalrovik.Platform.Coroutines.LambdaRoutine;
using PlatformPredicateRoutine = Dalrovik.Platform.Coroutines.PredicateRoutine;
using System.Net.Sockets;
using System;


namespace Dortatec {
/// <summary>
/// Realtime controller.
/// </summary>
public class RealtimeController : MessageBehaviour {
	#region Constants
	// The time server is a setting, so a run without the internet can point it at this machine.
	public string NTPServer = "pool.ntp.org";
	public int NTPPort = 123;
	const int TimeoutMillis = 5000;
	#endregion 
	#region Members
	DateTime NineteenSeventyUTC = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	byte[] ntpDataBuffer = new byte[48];
	/// <summary>
	/// Non-null only while a request is pending. CloseSocket clears it so a later TryNTPRequest can
	/// start again.
	/// </summary>
	Socket socket = null;
	/// <summary>
	/// Offset from seconds since reboot to Unix seconds. Tying time to uptime keeps
	/// ServerUTCDateTime unaffected by changes to the device clock. It is null until a reply is
	/// parsed.
	/// </summary>
	double? uptimeToNTP = null;
	#endregion
	#region Properties
	public bool HasServerTime
	{
		get {
			return uptimeToNTP.HasValue;
		}
	}
	
	/// <summary>
	/// The current time according to the ntp server.
	/// </summary>
	public DateTime ServerUTCDateTime
	{
		get
		{
			if( !uptimeToNTP.HasValue ) {
				throw new NotSupportedException("This is only valid to call if HasServerTime is true");
			}
			// A sync reading 1,000,000 Unix seconds at uptime 200 stores 999,800. At uptime 260
			// this then gives 1,000,060.
			double epoch = this.Uptime + uptimeToNTP.Value;
			DateTime time = NineteenSeventyUTC.AddSeconds(epoch);
			return time;
		}
	}
	
	public double ClientUTCNow
	{
		get
		{
			DateTime now = DateTime.UtcNow;
			double epochNow = ToEpochSeconds(now);
			return epochNow;
		}
	}
	
	/// <summary>
	/// The uptime
	/// </summary>
	public double Uptime 
	{
		get {
			// Returns 0 when there is no information service or the query fails.
			double ret = 0d;
			var info = PlatformServiceRegistry.GetService<PlatformIInformationService>();
			if( info != null ) {
				if( info.Query("hw.time.seconds_since_reboot", out ret) ) {
				} else {
					Debug.LogError("InfoService exists, but could not get uptime.");
				}
			} else {
				
			}
			return ret;
		}
	}
	#endregion
	#region Messaging
	public override void Setup(){
		base.Setup();
		TryNTPRequest();
	}
	#endregion
	// method to request the time.
	public void TryNTPRequest() {
		// if we have sync'ed... just return
		if( uptimeToNTP.HasValue ) return;
		// if we are already trying, don't bother starting the request again
		if( socket != null ) return;
		DoNTPRequest();
	}

	private void DoNTPRequest() {
		try
		{
			socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			socket.SendTimeout = TimeoutMillis;
			socket.ReceiveTimeout = TimeoutMillis;

			// connect to the server
			socket.Connect(NTPServer,NTPPort);
			byte[] packet = new byte[48];
			packet[0] = 0x1b; // only thing we need to set.. literally no initialization needed (per RFC)
			socket.Send(packet);
			// get the overlapped thing going BEFORE the timeout.
			socket.BeginReceive(ntpDataBuffer, 0, 48, 0, new AsyncCallback(NTPRequestCallback), null);
			// timeout coroutine. Response comes asynch via NTPCallback function below
			var routine = new PlatformSequenceRoutine();
			// The socket is closed after 5 seconds even if no reply came. If the callback already
			// closed it, CloseSocket does nothing.
			routine.Add( new PlatformTimeRoutine(TimeoutMillis/1000f) );
			routine.Add( new PlatformLambdaRoutine(CloseSocket));
			RunCoroutine(routine,true);
		}
		catch(System.Exception e)
		{
			Debug.Log( e );
			// A failed setup leaves HasServerTime false, and the next resume tries again.
			CloseSocket();
		}
	}
	
	/// <summary>
	/// On NTP request callback.
	/// </summary>
	void NTPRequestCallback( object context ) {
		// A receive that failed, or that the time-out's CloseSocket cut short, holds no time.
		try {
			// This runs on a thread-pool thread, not Unity's main thread. A short reply returns
			// without closing the socket, and the time-out closes it.
			if( socket == null || socket.EndReceive((IAsyncResult)context) < 48 ) return;
		} catch( Exception ) {
			CloseSocket();
			return;
		}
		// from the callback, you can read the ntpDataBuffer. The transmit timestamp
		//   starts at byte 40.
		ulong intPart 		= 0;
		ulong fractPart 	= 0;

		// convert four bytes in the range starting at 40, and ending at 43. This is a 
		//   32 bit unsigned number representing numbers of seconds.
		for(int i = 0; i <= 3; i++)
			intPart 		= (intPart << 8) | ntpDataBuffer[40 + i];
		
		// then read the fraction of a second starting at 44.
		for(int i = 0; i <= 3; i++)
			fractPart = (fractPart << 8) | ntpDataBuffer[44 + i];      

	 	// close socket as soon as we are done blocking on it.
		CloseSocket();
		
		// convert small number into fractional value: stupid but it works
		double mult = 1d / 0x100000000L;
		// mult is 2^-32, so a fraction field of 0x80000000 adds 0.5 seconds.
		double fractional = fractPart * mult;
		// combine
		double total = intPart + fractional; // 5.15s
		// current time is 1900 + 5.15s.
		DateTime epoch1900 = new DateTime(1900,01,01,0,0,0,DateTimeKind.Utc);
		// NTP counts seconds from 1900 UTC. This is rebased to the Unix epoch, and the uptime read
		// at this moment is then subtracted.
		DateTime epochUTC  = epoch1900.AddSeconds(total);
		// convert to epoch seconds
		double epochNow = ToEpochSeconds(epochUTC);

		// remove the expected offset to get uptime.
		// this is the amount we will add to the uptime to get our absolute time.
		uptimeToNTP = epochNow - Uptime;
	}

	void CloseSocket() {
		if( socket != null ) {
			var s = socket;
			socket = null;
			s.Close();
		}
	}

	// helper
	double ToEpochSeconds(DateTime value)
	{
		TimeSpan span = (value - NineteenSeventyUTC);
		return span.TotalSeconds;
	}

	#region UnityMessages
	void OnApplicationPause(bool paused) {
		if( !paused ) {
			TryNTPRequest();
		}
	}
	#endregion
}
}
