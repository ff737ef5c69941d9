using System;

namespace Fenralor.Utils.Ads
{
    /// <summary>
    /// Callback that is returned for IInterstitialAdProviders when the player closes an ad
    /// </summary>
    /// <param name="finishedWatching">Boolean indicating whether or not the player watched the full ad</param>
    /// <param name="wasAdShown">Boolean indicating whether an ad was shown at all, meaning wether or not something happened in the ad</param>
    /// <param name="wasClicked">Boolean indicating if the player clicked on the ad</param>
    /// <param name="wasRewardedAd">Boolean indicating if the ad was a video ad you can reward the player with</param>
    /// <param name="provider">The interstitial provider so the caller can evaluate who called the callback</param>
    public delegate void InterstitialClosedCallback(bool finishedWatching, bool wasAdShown, bool wasClicked, bool wasRewardedAd,
        IInterstitialProvider provider);

    /// <summary>
    ///  Callback that is returned for if an IInterstitialAdProviders particular video ad is available. 
    ///  This should be called before calling ShowInterstitial to see if the ad is actually available right now.
    ///  Different providers might have different availabilities. e.g. Provider A might have a video available
    ///  right now with your specific zoneID, while Provider B only has video available for another zoneID.
    ///  You should then only call ShowInterstitial on Provider A.
    /// </summary>
    /// <param name="available">Boolean indicating whether or not the ad is available</param>
    /// <param name="provider">The interstitial provider so the caller can evaluate who called the callback</param>
    public delegate void CheckIsInterstitialAvailableCallback(bool available, IInterstitialProvider provider);

    /// <summary>
    /// The interface for providers of interstitial ads. Providers that implement this interface should at least 
    /// implement CheckIsInterstitialAvailable and ShowInterstitial to be able to show an interstial
    /// </summary>
    public interface IInterstitialProvider
    {
        /// <summary>
        /// Lets the caller tell which provider answered a callback.
        /// </summary>
        string ProviderName { get; }

        /// <summary>
        /// Ask first: availability can differ per provider and per zoneID, so ShowInterstitial
        /// should only be called on a provider that reported available for that zone.
        /// </summary>
        void CheckIsInterstitialAvailable(CheckIsInterstitialAvailableCallback callback, string zoneID);
        /// <summary>
        /// The result, including whether the ad was shown, finished, clicked or rewarded, arrives
        /// through the callback when the ad closes.
        /// </summary>
        void ShowInterstitial(InterstitialClosedCallback callback, string zoneID);
    }

    /// <summary>
    /// Screen anchor used when placing a banner.
    /// </summary>
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    /// <summary>
    /// The bool reports whether the banner was actually shown.
    /// </summary>
    public delegate void BannerShownCallback(bool shown);

    /// <summary>
    /// Answers for one provider, which is passed back so the caller can pick it.
    /// </summary>
    public delegate void CheckIsBannerAvailableCallback(bool available, IBannerProvider provider);

    /// <summary>
    /// Banner counterpart of IInterstitialProvider: check availability for a unit, size and
    /// position before showing it.
    /// </summary>
    public interface IBannerProvider
    {
        string ProviderName { get; }
        /// <summary>
        /// Availability is per adUnitID, size and position, so check with the same arguments you
        /// pass to ShowBanner.
        /// </summary>
        void CheckIsBannerAvailable(CheckIsBannerAvailableCallback callback, string adUnitID, AdSize adSize, AdPosition adPosition);
        void ShowBanner(BannerShownCallback callback, string adUnitID, AdSize adSize, AdPosition adPosition);
        /// <summary>
        /// Hides by ad unit, so pass the same adUnitID that was used to show the banner.
        /// </summary>
        void HideBanner(string adUnitID);
    }
}
