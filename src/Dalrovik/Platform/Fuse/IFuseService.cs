/*
 * Two tag-based calls return a ServiceResponse with a FuseResponseCode and a value: a bool from
 * the check and a float from showing an ad.
 */
using Dalrovik.Platform.Core;

namespace Dalrovik.Platform.Fuse
{ 
    public enum FuseResponseCode
    {
        Invalid = -1,
        Success = 0,
        ServiceNotInitialized = 1,    
        Failed = 2,
        Cancelled = 3,
        TagNotFound = 4,
    }

    /// <summary>
    /// Provides access to Incentivized Offerwall services.
    /// </summary>
    public interface IFuseService 
    {
        ServiceResponse<FuseResponseCode, bool> CheckForIncentivizedVideoAds(string adTag);

        ServiceResponse<FuseResponseCode, float> ShowIncentivizedVideoAd(string adTag);
    }
}
