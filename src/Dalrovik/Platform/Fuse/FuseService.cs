/*
 * Checks for and shows rewarded video ads through the native "game" library. Each public call
 * creates a ServiceResponseHandle and passes its IntPtr and a static callback to native code. It
 * then returns the pending ServiceResponse straight away. The callback maps the IntPtr back to the
 * handle and fulfills it. CheckForIncentivizedVideoAds resolves to a bool for ad availability, and
 * ShowIncentivizedVideoAd resolves to a float currency amount.
 */
using System;
using System.Runtime.InteropServices;
using Dalrovik.Platform.Core;
using UnityEngine;
using AOT;
using Dalrovik.Platform.Extensions;

namespace Dalrovik.Platform.Fuse
{
    /// <summary>
    /// Bridges rewarded video ads through the native "game" library using the same held-handle
    /// pattern as the Facebook service.
    /// </summary>
    public class FuseService : IFuseService
    {
        [DllImport ("game")]
        private static extern void BFFuseCheckForIncentivizedVideoAds(OnCheckAdsDelegate callback, IntPtr handle, string adTag);

        [DllImport ("game")]
        private static extern void BFFuseShowIncentivizedVideoAd(OnAdFinishedDelegate callback, IntPtr handle, string adTag);

        public FuseService()
        {
        }

        /// <summary>
        /// adsAvailable arrives as an int and becomes the bool result through ToBool. An IntPtr
        /// that no longer maps to a handle is ignored.
        /// </summary>
        [MonoPInvokeCallback(typeof(OnCheckAdsDelegate))]
        static public void OnCheckAdsCallback( IntPtr handle, int responseCode, int adsAvailable )
        {
            var serviceResponseHandle = ServiceResponseHandle<FuseResponseCode, bool>.ServiceResponseHandleFromIntPtr( handle );
            if ( serviceResponseHandle != null )
                serviceResponseHandle.Fulfill((FuseResponseCode) responseCode, adsAvailable.ToBool());
        }

        /// <summary>
        /// Hands the float currency amount to Fulfill unchanged, alongside the code.
        /// </summary>
        [MonoPInvokeCallback(typeof(OnAdFinishedDelegate))]
        static public void OnAdFinishedCallback ( IntPtr handle, int responseCode, float currency )
        {
            var serviceResponseHandle = ServiceResponseHandle<FuseResponseCode, float>.ServiceResponseHandleFromIntPtr( handle );
            if ( serviceResponseHandle != null )
                serviceResponseHandle.Fulfill((FuseResponseCode) responseCode, currency);
        }

        public ServiceResponse<FuseResponseCode, bool> CheckForIncentivizedVideoAds(string adTag)
        {
            var serviceResponseHandle = new ServiceResponseHandle<FuseResponseCode, bool>();
            BFFuseCheckForIncentivizedVideoAds ( OnCheckAdsCallback , serviceResponseHandle.GCHandleAsIntPtr, adTag );
            return serviceResponseHandle.ServiceResponse;
        }
        /// <summary>
        /// Native code invokes these delegates, so their parameter lists must match its callback
        /// signatures.
        /// </summary>
        public delegate void OnCheckAdsDelegate( IntPtr handle, int responseCode, int adsAvailable );

        public ServiceResponse<FuseResponseCode, float> ShowIncentivizedVideoAd(string adTag)
        {
            var serviceResponseHandle = new ServiceResponseHandle<FuseResponseCode, float>();
            BFFuseShowIncentivizedVideoAd ( OnAdFinishedCallback, serviceResponseHandle.GCHandleAsIntPtr, adTag );
            return serviceResponseHandle.ServiceResponse;
        }
        public delegate void OnAdFinishedDelegate( IntPtr handle, int responseCode, float currency );
    }
}
