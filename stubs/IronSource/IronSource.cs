// Stand-in for the ironSource ads SDK (global namespace: IronSource, IronSourceEvents, IronSourcePlacement,
// IronSourceError) as GameLogic and the game's AdvertManager use it. No video is available unless a test's own
// call sets one with IronSource.SetTestVideoAvailable(true) (stand-in's own hook). showRewardedVideo then raises
// opened, rewarded and closed, and the video is used up; with no video it raises onRewardedVideoAdShowFailedEvent.
using System;
using UnityEngine;

public class IronSource
{
    static IronSource agent;
    static bool videoAvailable;

    public static IronSource Agent { get { return agent ?? (agent = new IronSource()); } }

    /// <summary>Test hook: makes a rewarded video available (or not) and tells the listeners.</summary>
    public static void SetTestVideoAvailable(bool available)
    {
        videoAvailable = available;
        IronSourceEvents.RaiseAvailabilityChanged(available);
    }

    public void init(string appKey) { Debug.Log("[IronSource] init " + appKey); }

    public bool isRewardedVideoAvailable() { return videoAvailable; }

    public void showRewardedVideo()
    {
        const string placementName = "DefaultRewardedVideo";
        Debug.Log("[IronSource] showRewardedVideo " + placementName);
        if (!videoAvailable)
        {
            IronSourceEvents.RaiseShowFailed(new IronSourceError(509, "No ads to show"));
            return;
        }
        videoAvailable = false;
        IronSourceEvents.RaiseOpened();
        IronSourceEvents.RaiseRewarded(new IronSourcePlacement());
        IronSourceEvents.RaiseClosed();
        IronSourceEvents.RaiseAvailabilityChanged(false);
    }

    internal static void Reset() { videoAvailable = false; }
}

public static class IronSourceEvents
{
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    internal static void RaiseAvailabilityChanged(bool available) { onRewardedVideoAvailabilityChangedEvent?.Invoke(available); }
    internal static void RaiseOpened() { onRewardedVideoAdOpenedEvent?.Invoke(); }
    internal static void RaiseRewarded(IronSourcePlacement placement) { onRewardedVideoAdRewardedEvent?.Invoke(placement); }
    internal static void RaiseClosed() { onRewardedVideoAdClosedEvent?.Invoke(); }
    internal static void RaiseShowFailed(IronSourceError error) { onRewardedVideoAdShowFailedEvent?.Invoke(error); }
}

public class IronSourcePlacement
{
}

public class IronSourceError
{
    readonly int code;
    readonly string description;

    public IronSourceError(int errorCode, string errorDescription) { code = errorCode; description = errorDescription; }

    public override string ToString() { return code + " : " + description; }
}
