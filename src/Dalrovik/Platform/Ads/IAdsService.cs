/*
 * Ad control: showing an interstitial returns a ServiceResponse keyed by AdsResponseCode, while
 * the banner calls take a tag and return nothing.
 */
using Dalrovik.Platform.Core;

namespace Dalrovik.Platform.Ads
{
    public enum AdsResponseCode
    {
        /// <summary>
        /// Invalid is -1, so the enum's zero default is Success, not a failure.
        /// </summary>
        Invalid = -1,
        Success = 0,
        ServiceNotIntialized = 1,
        TagNotActive = 2,
        InterstialRequestInFlight = 3,
        AdNotFoundInAdList = 4,
        InvalidAdTagForShowInterstitial = 5,
        InternalAdFailure = 6,
        Timeout = 7,
        ShowConditionsNotMeet = 8,
        Cancelled = 9,
    }

    public interface IAdsService
    {
        ServiceResponse<AdsResponseCode> ShowInterstitial(string adTag, float timeout);

        void ShowBanners(string tag);

        void RefreshBanners(string tag);

        void HideBanners(string tag);

        void HideAllBanners();

        void DisableAds();
    }
}
