/*
 * Wraps MoPub calls for one banner ad unit and one interstitial ad unit, using a static flag so
 * show, hide and destroy act only on a banner that CreateBanner made.
 */
using UnityEngine;

/// <summary>
/// Banner and interstitial calls to MoPub; nothing is created or shown once ads are removed
/// (PlayerProfile.ShowAds is 0).
/// </summary>
public static class RALVENIXAdHelper
{
	/// <summary>
	/// Set by CreateBanner and cleared by DestroyAds; this stops a second create and guards show,
	/// hide and destroy.
	/// </summary>
	static bool bannerCreated;

	static bool AdsRemoved
	{
		get { return PlayerProfile.Instance.ShowAds == 0; }
	}

	public static void CreateBanner()
	{
		if (AdsRemoved || bannerCreated)
			return;
		bannerCreated = true;
		MoPubAndroid.CreateBanner(RALVENIXHelper.mopubBannerPhoneID, MoPubBase.AdPosition.BottomCenter);
	}

	public static void ShowBanner()
	{
		if (AdsRemoved || !bannerCreated)
			return;
		MoPubAndroid.ShowBanner(RALVENIXHelper.mopubBannerPhoneID, true);
	}

	/// <summary>
	/// This skips the ads-removed check, so a banner created before ads were removed can still be
	/// hidden.
	/// </summary>
	public static void HideBanner()
	{
		if (bannerCreated)
			MoPubAndroid.ShowBanner(RALVENIXHelper.mopubBannerPhoneID, false);
	}

	public static void RequestInterstitial()
	{
		if (AdsRemoved)
			return;
		MoPubAndroid.RequestInterstitialAd(RALVENIXHelper.mopubInterstitialPhoneID);
	}

	public static void DestroyAds()
	{
		if (bannerCreated)
			MoPubAndroid.DestroyBanner(RALVENIXHelper.mopubBannerPhoneID);
		bannerCreated = false;
	}
}
