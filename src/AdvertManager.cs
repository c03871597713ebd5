using System;
using UnityEngine;

/// <summary>
/// Persistent ad manager: MoPub interstitials (spaced by the remote interstitial timer, none once
/// ads are removed) and IronSource rewarded videos, whose callbacks report whether the video was
/// available and watched to the end.
/// </summary>
public class AdvertManager : MonoBehaviour
{
	static AdvertManager instance;

	public static AdvertManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("AdvertManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<AdvertManager>();
			}
			return instance;
		}
	}

	// Set when MoPub has a GDPR consent dialog ready to show.
	public bool isGDPRConsentLoaded;

	Action<bool> onVideoLoaded;
	Action<bool> onVideoDone;
	float lastInterstitialTime = float.MinValue;

	void Awake()
	{
		instance = this;
		MoPubManager.OnConsentDialogLoadedEvent += OnConsentDialogLoaded;
		IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += OnVideoAvailabilityChanged;
		IronSourceEvents.onRewardedVideoAdRewardedEvent += OnVideoRewarded;
		IronSourceEvents.onRewardedVideoAdClosedEvent += OnVideoClosed;
		IronSourceEvents.onRewardedVideoAdShowFailedEvent += OnVideoShowFailed;
		IronSource.Agent.init(RALVENIXHelper.IronsourceAppKey);
		MoPubAndroid.LoadConsentDialog();
	}

	void OnDestroy()
	{
		MoPubManager.OnConsentDialogLoadedEvent -= OnConsentDialogLoaded;
		IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= OnVideoAvailabilityChanged;
		IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnVideoRewarded;
		IronSourceEvents.onRewardedVideoAdClosedEvent -= OnVideoClosed;
		IronSourceEvents.onRewardedVideoAdShowFailedEvent -= OnVideoShowFailed;
	}

	void OnConsentDialogLoaded()
	{
		isGDPRConsentLoaded = true;
	}

	/// <summary>
	/// Answers at once when a video is ready, otherwise when one becomes available.
	/// </summary>
	public void LoadRewardVideo(Action<bool> callback)
	{
		if (IronSource.Agent.isRewardedVideoAvailable())
			callback(true);
		else
			onVideoLoaded = callback;
	}

	/// <summary>
	/// The callback gets true only when the video was shown and rewarded, false when none was
	/// available, it failed or was closed early.
	/// </summary>
	public void ShowRewardVideo(Action<bool> callback)
	{
		if (!IronSource.Agent.isRewardedVideoAvailable())
		{
			callback(false);
			return;
		}
		onVideoDone = callback;
		RALVENIXHelper.RewardedImpressionCount++;
		IronSource.Agent.showRewardedVideo();
	}

	public void ShowInterstitial()
	{
		if (PlayerProfile.Instance.ShowAds == 0)
			return;
		if (Time.realtimeSinceStartup - lastInterstitialTime < RALVENIXDynamicConstants.InterstitialTimerSeconds)
			return;
		if (!MoPubAndroid.IsInterstitialReady(RALVENIXHelper.mopubInterstitialPhoneID))
		{
			RALVENIXAdHelper.RequestInterstitial();
			return;
		}
		lastInterstitialTime = Time.realtimeSinceStartup;
		RALVENIXHelper.InterstitialImpressionCount++;
		MoPubAndroid.ShowInterstitialAd(RALVENIXHelper.mopubInterstitialPhoneID);
		RALVENIXAdHelper.RequestInterstitial();
	}

	void OnVideoAvailabilityChanged(bool available)
	{
		if (available && onVideoLoaded != null)
		{
			Action<bool> cb = onVideoLoaded;
			onVideoLoaded = null;
			cb(true);
		}
	}

	void OnVideoRewarded(IronSourcePlacement placement)
	{
		RALVENIXHelper.VidsWatchedCount++;
		FinishVideo(true);
	}

	void OnVideoClosed()
	{
		FinishVideo(false);
	}

	void OnVideoShowFailed(IronSourceError error)
	{
		FinishVideo(false);
	}

	void FinishVideo(bool rewarded)
	{
		if (onVideoDone == null)
			return;
		Action<bool> cb = onVideoDone;
		onVideoDone = null;
		cb(rewarded);
	}
}
