/*
 * Forwards ad requests to the native "game" library. Banner calls pass a tag straight through and
 * return at once. ShowInterstitial returns a ServiceResponse immediately and completes it later: a
 * GC handle to a ServiceResponseHandle goes to native code as an IntPtr, comes back through the
 * static OnShowInterstitialCallback, and is resolved there to fulfil the response.
 */
using System;
using System.Runtime.InteropServices;
using Dalrovik.Platform.Core;
using AOT;


namespace Dalrovik.Platform.Ads
{
    /// <summary>
    /// Module for displaying ads from ad providers.
    /// </summary>
    public class AdsService : IAdsService
    {
			/// <summary>
			/// Native signature of the interstitial completion callback: the opaque handle given to
			/// BFAdsShowInterstitial comes back unchanged, with an integer result.
			/// </summary>
			public delegate void OnShowInterstitialDelegate(IntPtr handle, int responseCode);

	    #region External Platform Methods

	    [DllImport("game")]
			private static extern void BFAdsShowInterstitial(OnShowInterstitialDelegate callback, IntPtr handle, string adTag, float timeout);
			[DllImport("game")]
			private static extern void BFAdsShowBanners(string adTag);
			[DllImport("game")]
			private static extern void BFAdsRefreshBanners(string adTag);
			[DllImport("game")]
			private static extern void BFAdsHideBanners(string adTag);
			[DllImport("game")]
			private static extern void BFAdsHideAllBanners();
			[DllImport("game")]
			private static extern void BFAdsDisable();

	    #endregion External Platform Methods


	    #region OnShowInterstitialCallback

			/// <summary>
			/// The attribute lets native code call this static method on ahead-of-time compiled
			/// platforms. If the handle cannot be resolved, nothing is signalled here; otherwise
			/// the raw integer is cast to AdsResponseCode without a range check.
			/// </summary>
			[MonoPInvokeCallback(typeof(OnShowInterstitialDelegate))]
			public static void OnShowInterstitialCallback(IntPtr handle, int responseCode)
			{
				ServiceResponseHandle<AdsResponseCode> serviceResponseHandle = ServiceResponseHandle<AdsResponseCode>.ServiceResponseHandleFromIntPtr(handle);
				if (serviceResponseHandle != null)
				{
					serviceResponseHandle.Fulfill((AdsResponseCode) responseCode);
				}
			}

	    #endregion OnShowInterstitialCallback
			

			#region IAdsService Implementation

	    public ServiceResponse<AdsResponseCode> ShowInterstitial(string adTag, float timeout)
	    {
				// Allocating the handle keeps this object alive until the callback fulfils it, so it
				// survives until native code responds.
				ServiceResponseHandle<AdsResponseCode> serviceResponseHandle = new ServiceResponseHandle<AdsResponseCode> ();
				// The caller gets the response unsignalled, with Code still -1, until native code
				// invokes the callback.
				BFAdsShowInterstitial ( OnShowInterstitialCallback, serviceResponseHandle.GCHandleAsIntPtr, adTag, timeout );
				return serviceResponseHandle.ServiceResponse;
	    }

	    public void ShowBanners(string tag)
	    {
			  BFAdsShowBanners(tag);
	    }

			public void RefreshBanners(string tag)
	    {
			  BFAdsRefreshBanners(tag);
	    }

			public void HideBanners(string tag)
	    {
			  BFAdsHideBanners(tag);
	    }

			public void HideAllBanners()
			{
				BFAdsHideAllBanners();
			}

	    public void DisableAds()
	    {
			  BFAdsDisable();
	    }

	    #endregion IAdsService Implementation
    }
}
