/*
 * Wraps a native friend cache in the "game" library, exposing refresh, clear, query and
 * provider-activation calls. Refreshes are asynchronous: each creates a ServiceResponseHandle,
 * passes its pointer to native code and returns its ServiceResponse, which
 * OnRefreshFriendsCallback later fulfils with a response code and a JSON-decoded Person list.
 * Queries and GetActiveProviders are synchronous: they pin a tuple in a GCHandle, let the native
 * call fill it through a static callback, then free the handle and return the tuple's item. Clear
 * and the provider activation calls pass straight through and return nothing.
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
	public class FriendCacheService : IFriendCacheService
	{
		#region Interop Methods
		
		/// <summary>
		/// The IntPtr handle given to each refresh or query is expected back as the callback's
		/// first argument, which is how the callback finds the waiting result.
		/// </summary>
		[DllImport("game")]
		private static extern void BFFriendCacheRefreshFriends(OnRefreshFriendsDelegate callback, IntPtr handle);
		
		[DllImport("game")]
		private static extern void BFFriendCacheRefreshFriendsForProvider(OnRefreshFriendsDelegate callback, IntPtr handle, string providerId);
		
		[DllImport("game")]
		private static extern void BFFriendCacheClear();

		[DllImport("game")]
		private static extern void BFFriendCacheClearForProvider(string providerId);
		
		[DllImport("game")]
		private static extern void BFFriendCacheQueryAllFriends(OnQueryFriendsDelegate callback, IntPtr handle, int sortOptions);

		[DllImport("game")]
		private static extern void BFFriendCacheQueryFriendsWithId(OnQueryFriendsDelegate callback, IntPtr handle, string friendId, int sortOptions);

		[DllImport("game")]
		private static extern void BFFriendCacheQueryFriendsWithIdAndProvider(OnQueryFriendsDelegate callback, IntPtr handle, string friendId, string providerId, int sortOptions);

		[DllImport("game")]
		private static extern void BFFriendCacheQueryFriendsWithProvider(OnQueryFriendsDelegate callback, IntPtr handle, string providerId, int sortOptions);

		[DllImport("game")]
		private static extern void BFFriendCacheActivateProvider(string providerId);

		[DllImport("game")]
		private static extern void BFFriendCacheDeactivateProvider(string providerId);

		/// <summary>
		/// The int returned here is not read; GetActiveProviders takes its result only from the
		/// callback.
		/// </summary>
		[DllImport("game")]
		private static extern int BFFriendCacheGetActiveProviders(GetActiveProvidersDelegate callback, IntPtr handle);
		
		#endregion

		#region Delegates

		/// <summary>
		/// jsonBytes points to jsonBytesLength bytes of JSON text, turned into a string with
		/// IntPtrByteArrayToString before deserialising.
		/// </summary>
		private delegate void OnRefreshFriendsDelegate(IntPtr handle, int responseCode, int jsonBytesLength, IntPtr jsonBytes);

		private delegate void OnQueryFriendsDelegate(IntPtr handle, int jsonBytesLength, IntPtr jsonBytes);
		
		/// <summary>
		/// names points to an array of namesLength pointers, each to an ANSI string.
		/// </summary>
		private delegate void GetActiveProvidersDelegate(IntPtr handle, int namesLength, IntPtr names);

		#endregion
		
		#region Callbacks
		
		/// <summary>
		/// Static and marked with MonoPInvokeCallback so native code can call it under AOT
		/// compilation; all per-call state has to travel through the handle argument.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnRefreshFriendsDelegate))]
		private static void OnRefreshFriendsCallback(IntPtr handle, int responseCode, int jsonBytesLength, IntPtr jsonBytes)
		{
			// If the pointer does not resolve to a handle, the response is left unfulfilled and
			// the JSON is not read.
			var serviceResponseHandle = ServiceResponseHandle<FriendCacheResponseCode, List<Person>>.ServiceResponseHandleFromIntPtr(handle);
			if (serviceResponseHandle != null)
			{
				string json = jsonBytes.IntPtrByteArrayToString(jsonBytesLength);
				List<Person> persons = JsonConvert.DeserializeObject<List<Person>>(json, SerializedTypeBinder.MakeJsonSerializerSettings());
				
				// The int is cast to the enum unchecked, so a code outside the named values passes
				// through as is.
				serviceResponseHandle.Fulfill((FriendCacheResponseCode)responseCode, persons);
			}
		}
		
		[MonoPInvokeCallback(typeof(OnQueryFriendsDelegate))]
		private static void OnQueryFriendsCallback(IntPtr handle, int jsonBytesLength, IntPtr jsonBytes)
		{
			GCHandle gcHandle;
			if (handle.GetGCHandle(out gcHandle))
			{
				// With zero or negative length Item1 keeps its initial null, so the Query methods
				// return null rather than an empty list.
				if (jsonBytesLength > 0)
				{
					var tuple = (Tuple<List<Person>>)gcHandle.Target;
					string json = jsonBytes.IntPtrByteArrayToString(jsonBytesLength);
					tuple.Item1 = JsonConvert.DeserializeObject<List<Person>>(json, SerializedTypeBinder.MakeJsonSerializerSettings());
				}
			}
		}
		
		[MonoPInvokeCallback(typeof(GetActiveProvidersDelegate))]
		private static void GetActiveProvidersCallback(IntPtr handle, int namesLength, IntPtr names)
		{
			GCHandle gcHandle;
			if (handle.GetGCHandle(out gcHandle))
			{
				var tuple = (Tuple<List<string>>)gcHandle.Target;
				// Example: namesLength 2 copies two pointers and appends two strings to the list
				// GetActiveProviders created; a reply of 0 leaves that list empty, not null.
				if (namesLength > 0)
				{
					var namesPtrs = new IntPtr[namesLength];
					Marshal.Copy(names, namesPtrs, 0, namesLength);
					foreach (IntPtr namePtr in namesPtrs)
					{
						tuple.Item1.Add(Marshal.PtrToStringAnsi(namePtr));
					}
				}
			}
		}
		
		#endregion
		
		#region Public Calls
		
		/// <summary>
		/// Returns at once; the response is fulfilled whenever native code invokes
		/// OnRefreshFriendsCallback.
		/// </summary>
		public ServiceResponse<FriendCacheResponseCode, List<Person>> RefreshFriends()
		{
			var serviceResponseHandle = new ServiceResponseHandle<FriendCacheResponseCode, List<Person>>();
			
			BFFriendCacheRefreshFriends(OnRefreshFriendsCallback, serviceResponseHandle.GCHandleAsIntPtr);
			
			return serviceResponseHandle.ServiceResponse;
		}

		public ServiceResponse<FriendCacheResponseCode, List<Person>> RefreshFriends(string providerId)
		{
			var serviceResponseHandle = new ServiceResponseHandle<FriendCacheResponseCode, List<Person>>();
			
			BFFriendCacheRefreshFriendsForProvider(OnRefreshFriendsCallback, serviceResponseHandle.GCHandleAsIntPtr, providerId);
			
			return serviceResponseHandle.ServiceResponse;
		}
		
		public void Clear()
		{
			BFFriendCacheClear();
		}

		public void Clear(string providerId)
		{
			BFFriendCacheClearForProvider(providerId);
		}
		
		public List<Person> QueryAllFriends(FriendCacheQuerySortOptions sortOptions)
		{
			// Item1 is read right after the native call, so it is set only if native code invokes
			// the callback before returning; the GCHandle lets the callback reach the tuple and is
			// freed before return.
			var tuple = Tuple.Create((List<Person>)null);
			GCHandle handle = GCHandle.Alloc(tuple);
			
			BFFriendCacheQueryAllFriends(OnQueryFriendsCallback, (IntPtr)handle, (int)sortOptions);
			
			handle.Free();
			
			return tuple.Item1;
		}
		
		public List<Person> QueryFriendsByFriendId(string friendId, FriendCacheQuerySortOptions sortOptions)
		{
			var tuple = Tuple.Create((List<Person>)null);
			GCHandle handle = GCHandle.Alloc(tuple);
			
			BFFriendCacheQueryFriendsWithId(OnQueryFriendsCallback, (IntPtr)handle, friendId, (int)sortOptions);
			
			handle.Free();
			
			return tuple.Item1;
		}
		
		public List<Person> QueryFriendsByFriendIdAndProviderId(string friendId, string providerId, FriendCacheQuerySortOptions sortOptions)
		{
			var tuple = Tuple.Create((List<Person>)null);
			GCHandle handle = GCHandle.Alloc(tuple);
			
			BFFriendCacheQueryFriendsWithIdAndProvider(OnQueryFriendsCallback, (IntPtr)handle, friendId, providerId, (int)sortOptions);
			
			handle.Free();
			
			return tuple.Item1;
		}
		
		public List<Person> QueryFriendsByProviderId(string providerId, FriendCacheQuerySortOptions sortOptions)
		{
			var tuple = Tuple.Create((List<Person>)null);
			GCHandle handle = GCHandle.Alloc(tuple);
			
			BFFriendCacheQueryFriendsWithProvider(OnQueryFriendsCallback, (IntPtr)handle, providerId, (int)sortOptions);
			
			handle.Free();
			
			return tuple.Item1;
		}

		public void ActivateProvider(string providerId)
		{
			BFFriendCacheActivateProvider(providerId);
		}

		public void DeactivateProvider(string providerId)
		{
			BFFriendCacheDeactivateProvider(providerId);
		}

		public List<string> GetActiveProviders()
		{
			// Starts with an empty list, unlike the queries, because the callback appends to it
			// instead of replacing it.
			var tuple = Tuple.Create(new List<string>());
			GCHandle handle = GCHandle.Alloc(tuple);

			BFFriendCacheGetActiveProviders(GetActiveProvidersCallback, (IntPtr)handle);

			handle.Free();

			return tuple.Item1;
		}
		
		#endregion
	}
}
