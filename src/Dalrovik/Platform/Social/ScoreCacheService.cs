/*
 * Wraps the native score cache: RefreshScoresForProvider returns a ServiceResponse that
 * OnResponseCallback fulfils with a response code, while GetScores is synchronous, pinning a tuple
 * in a GCHandle that OnGetScoresCallback fills with a JSON-decoded FriendScore list before the
 * handle is freed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AOT;
using Dalrovik.Platform.Core;
using Dalrovik.Platform.Extensions;
using Newtonsoft.Json;

namespace Dalrovik.Platform.Social
{
	// Inside the namespace so that Core.Tuple wins over System.Tuple.
	using Dalrovik.Platform.Core;
	public class ScoreCacheService : IScoreCacheService
	{
		#region Interop Methods
		
		[DllImport("game")]
		private static extern void BFScoreCacheRefreshScoresForProvider(OnResponseDelegate callback, IntPtr handle, string providerId, string leaderboardId);
		
		[DllImport("game")]
		private static extern void BFScoreCacheGetScores(OnGetScoresDelegate callback, IntPtr handle, string providerId, string leaderboardId);
		
		#endregion

		
		#region Delegates
		
		private delegate void OnResponseDelegate(IntPtr handle, int responseCode);
		
		private delegate void OnGetScoresDelegate(IntPtr handle, int jsonBytesLength, IntPtr jsonBytes);
		
		#endregion
		
		
		#region Callbacks
		
		[MonoPInvokeCallback(typeof(OnResponseDelegate))]
		private static void OnResponseCallback(IntPtr handle, int responseCode)
		{
			var serviceResponseHandle = ServiceResponseHandle<ScoreCacheResponseCode>.ServiceResponseHandleFromIntPtr(handle);
			if (serviceResponseHandle != null)
			{
				// The int code is cast to the enum without range checking.
				serviceResponseHandle.Fulfill((ScoreCacheResponseCode)responseCode);
			}
		}
		
		[MonoPInvokeCallback(typeof(OnGetScoresDelegate))]
		private static void OnGetScoresCallback(IntPtr handle, int jsonBytesLength, IntPtr jsonBytes)
		{
			// As in the notification service, the pointer is cast directly to a GCHandle, and only
			// a zero pointer is guarded against.
			if (handle != IntPtr.Zero)
			{
				var gcHandle = (GCHandle)handle; 
				var tuple = (Tuple<List<FriendScore>>)gcHandle.Target;
				// Zero or negative length leaves Item1 null, so GetScores returns null.
				if (jsonBytesLength > 0)
				{
					string json = jsonBytes.IntPtrByteArrayToString(jsonBytesLength);
					// Deserialised with default settings, without the SerializedTypeBinder
					// settings the friend cache uses.
					tuple.Item1 = JsonConvert.DeserializeObject<List<FriendScore>>(json);
				}
			}
		}
		
		#endregion
		
		#region Public Calls
		
		public ServiceResponse<ScoreCacheResponseCode> RefreshScoresForProvider(string providerId, string leaderboardId)
		{
			var serviceResponseHandle = new ServiceResponseHandle<ScoreCacheResponseCode>();
			
			BFScoreCacheRefreshScoresForProvider(OnResponseCallback, serviceResponseHandle.GCHandleAsIntPtr, providerId, leaderboardId);
			
			return serviceResponseHandle.ServiceResponse;
		}
		
		public List<FriendScore> GetScores(string providerId, string leaderboardId)
		{
			// Item1 is read only after the native call returns, so it holds scores only if the
			// callback ran during that call.
			var tuple = Tuple.Create((List<FriendScore>)null);
			GCHandle handle = GCHandle.Alloc(tuple);
			
			BFScoreCacheGetScores(OnGetScoresCallback, (IntPtr)handle, providerId, leaderboardId);
			
			handle.Free();
			
			return tuple.Item1;
		}
		
		#endregion
	}
}
