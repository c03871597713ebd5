// Stand-in for the MoPub ads SDK (global namespace: MoPubBase, MoPubAndroid, MoPubManager) as MenuLogic and
// the game's ad helpers use it. No ad is loaded or shown and no consent dialog loads: a banner or
// interstitial request answers with its failed event, LoadConsentDialog with OnConsentDialogFailedEvent,
// ShowConsentDialog only logs, and the consent status stays Unknown. Banners keeps the banners asked for and
// whether they were last shown or hidden (stand-in's own record).
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoPubBase
{
    public class Consent
    {
        public enum Status { Unknown }
    }

    public enum AdPosition { BottomCenter }
}

public class MoPubAndroid : MoPubBase
{
    static readonly Dictionary<string, bool> banners = new Dictionary<string, bool>();

    public static Consent.Status CurrentConsentStatus { get { return Consent.Status.Unknown; } }
    /// <summary>Ad unit id → shown, for each banner created and not destroyed (stand-in's own).</summary>
    public static IReadOnlyDictionary<string, bool> Banners { get { return banners; } }

    public static void LoadConsentDialog()
    {
        Debug.Log("[MoPub] LoadConsentDialog: no consent dialog available");
        MoPubManager.RaiseConsentDialogFailed("No consent dialog available");
    }

    public static void ShowConsentDialog() { Debug.Log("[MoPub] ShowConsentDialog: no consent dialog loaded"); }

    public static void CreateBanner(string adUnitId, AdPosition position)
    {
        Debug.Log("[MoPub] CreateBanner " + adUnitId + " " + position);
        banners[adUnitId] = true;
        MoPubManager.RaiseAdFailed(adUnitId, "No fill");
    }

    public static void ShowBanner(string adUnitId, bool shouldShow)
    {
        Debug.Log("[MoPub] ShowBanner " + adUnitId + " " + shouldShow);
        if (banners.ContainsKey(adUnitId)) banners[adUnitId] = shouldShow;
    }

    public static void DestroyBanner(string adUnitId)
    {
        Debug.Log("[MoPub] DestroyBanner " + adUnitId);
        banners.Remove(adUnitId);
    }

    public static void RequestInterstitialAd(string adUnitId)
    {
        Debug.Log("[MoPub] RequestInterstitialAd " + adUnitId);
        MoPubManager.RaiseInterstitialFailed(adUnitId, "No fill");
    }

    public static bool IsInterstitialReady(string adUnitId) { return false; }

    public static void ShowInterstitialAd(string adUnitId) { Debug.Log("[MoPub] ShowInterstitialAd " + adUnitId + ": none loaded"); }

    internal static void Reset() { banners.Clear(); }
}

public static class MoPubManager
{
    /// <summary>Never raised: the consent status never changes and no consent dialog loads.</summary>
    public static event Action<MoPubBase.Consent.Status, MoPubBase.Consent.Status, bool> OnConsentStatusChangedEvent { add { } remove { } }
    public static event Action OnConsentDialogLoadedEvent { add { } remove { } }
    public static event Action<string> OnConsentDialogFailedEvent;
    /// <summary>Ad unit id, error.</summary>
    public static event Action<string, string> OnAdFailedEvent;
    /// <summary>Ad unit id, error.</summary>
    public static event Action<string, string> OnInterstitialFailedEvent;

    internal static void RaiseConsentDialogFailed(string error) { OnConsentDialogFailedEvent?.Invoke(error); }
    internal static void RaiseAdFailed(string adUnitId, string error) { OnAdFailedEvent?.Invoke(adUnitId, error); }
    internal static void RaiseInterstitialFailed(string adUnitId, string error) { OnInterstitialFailedEvent?.Invoke(adUnitId, error); }
}
