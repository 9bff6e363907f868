/*
 * Wraps the native photo cache in the "game" library. Clearing and IsValidProvider are direct
 * synchronous calls. The refresh-all calls return a ServiceResponse carrying only a response code,
 * fulfilled by OnResponseCallback; RefreshPhoto and GetPhoto return one carrying a Photo,
 * fulfilled by OnPhotoCachedCallback, which copies the native image bytes into managed memory
 * before building the Photo.
 */
using System;
using System.Runtime.InteropServices;
using AOT;
using Dalrovik.Platform.Core;
using Dalrovik.Platform.Extensions;

namespace Dalrovik.Platform.Social
{
	internal class PhotoCacheService : IPhotoCacheService
	{
		#region Interop Methods
		
		[DllImport("game")]
		private static extern void BFPhotoCacheClearCache();

		[DllImport("game")]
		private static extern void BFPhotoCacheClearCacheForProvider(string providerId);

		[DllImport("game")]
		private static extern int BFPhotoCacheIsValidProvider(string providerId);
		
		[DllImport("game")]
		private static extern void BFPhotoCacheRefreshAllPhotos(OnResponseDelegate callback, IntPtr handle);
		
		[DllImport("game")]
		private static extern void BFPhotoCacheRefreshPhotosForProvider(OnResponseDelegate callback, IntPtr handle, string providerId);
		
		[DllImport("game")]
		private static extern void BFPhotoCacheRefreshPhoto(OnPhotoCachedDelegate callback, IntPtr handle, string personId, int size, string providerId);

		[DllImport("game")]
		private static extern void BFPhotoCacheGetPhoto(OnPhotoCachedDelegate callback, IntPtr handle, string personId, int size, string providerId);
		
		#endregion

		#region Delegates
		
		private delegate void OnResponseDelegate(IntPtr handle, int responseCode);
		
		/// <summary>
		/// friendId and providerId arrive as marshalled strings; photoData points to
		/// photoDataLength bytes of image data.
		/// </summary>
		private delegate void OnPhotoCachedDelegate(IntPtr handle, int responseCode, string friendId, string providerId, int photoDataLength, IntPtr photoData);

		#endregion
		
		#region Callbacks
		
		[MonoPInvokeCallback(typeof(OnResponseDelegate))]
		static void OnResponseCallback(IntPtr handle, int responseCode)
		{
			var serviceResponseHandle = ServiceResponseHandle<PhotoCacheResponseCode>.ServiceResponseHandleFromIntPtr(handle);
			if (serviceResponseHandle != null)
			{
				serviceResponseHandle.Fulfill((PhotoCacheResponseCode)responseCode);
			}
		}
		
		[MonoPInvokeCallback(typeof(OnPhotoCachedDelegate))]
		static void OnPhotoCachedCallback(IntPtr handle, int responseCode, string friendId, string providerId, int photoDataLength, IntPtr photoData)
		{
			// An unresolved handle drops the reply without reading the photo bytes.
			var serviceResponseHandle = ServiceResponseHandle<PhotoCacheResponseCode, Photo>.ServiceResponseHandleFromIntPtr(handle);
			if (serviceResponseHandle != null)
			{
				byte[] data = new byte[photoDataLength];
				// With a zero pointer the array stays zero-filled at the stated length, so the
				// Photo still gets a non-null Data array.
				if (photoData != IntPtr.Zero)
				{
					// Copies into a managed array so the Photo does not keep the native pointer.
					Marshal.Copy(photoData, data, 0, photoDataLength);
				}
				
				// Argument order follows the Photo constructor: person id first, then provider id.
				var photo = new Photo(friendId, providerId, data);
				
				serviceResponseHandle.Fulfill((PhotoCacheResponseCode)responseCode, photo);
			}
		}
		
		#endregion
		
		#region Public Calls
		
		public void ClearCache()
		{
			BFPhotoCacheClearCache();
		}

		public void ClearCache(string providerId)
		{
			BFPhotoCacheClearCacheForProvider(providerId);
		}
		
		public bool IsValidProvider(string providerId)
		{
			// The native int result is turned into a bool through the ToBool extension.
			return BFPhotoCacheIsValidProvider(providerId).ToBool();
		}
		
		public ServiceResponse<PhotoCacheResponseCode> RefreshAllPhotos()
		{
			var serviceResponseHandle = new ServiceResponseHandle<PhotoCacheResponseCode>();
			
			BFPhotoCacheRefreshAllPhotos(OnResponseCallback, serviceResponseHandle.GCHandleAsIntPtr);
			
			return serviceResponseHandle.ServiceResponse;
		}
		
		public ServiceResponse<PhotoCacheResponseCode> RefreshPhotosForProvider(string providerId)
		{
			var serviceResponseHandle = new ServiceResponseHandle<PhotoCacheResponseCode>();
			
			BFPhotoCacheRefreshPhotosForProvider(OnResponseCallback, serviceResponseHandle.GCHandleAsIntPtr, providerId);
			
			return serviceResponseHandle.ServiceResponse;
		}
		
		public ServiceResponse<PhotoCacheResponseCode, Photo> RefreshPhoto(string friendId, PhotoSize size, string providerId)
		{
			var serviceResponseHandle = new ServiceResponseHandle<PhotoCacheResponseCode, Photo>();
			
			// PhotoSize is passed as its int value; RefreshPhoto and GetPhoto share
			// OnPhotoCachedCallback and differ only in the native entry point they call.
			BFPhotoCacheRefreshPhoto(OnPhotoCachedCallback, serviceResponseHandle.GCHandleAsIntPtr, friendId, (int)size, providerId);
			
			return serviceResponseHandle.ServiceResponse;
		}
		
		public ServiceResponse<PhotoCacheResponseCode, Photo> GetPhoto(string friendId, PhotoSize size, string providerId)
		{
			var serviceResponseHandle = new ServiceResponseHandle<PhotoCacheResponseCode, Photo>();
			
			BFPhotoCacheGetPhoto(OnPhotoCachedCallback, serviceResponseHandle.GCHandleAsIntPtr, friendId, (int)size, providerId);
			
			return serviceResponseHandle.ServiceResponse;
		}
		
		#endregion
	}
}
