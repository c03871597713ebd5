// The SDK stand-ins' own host hook (not part of any SDK): puts every SDK stand-in back to its first state —
// clears their static events and records, switches billing back to unpaid, removes any test video, forgets
// FMOD instances and running tweens. Meant to be called by EngineHost.Reset (or by a test before it starts).
public static class SdkHost
{
    public static void Reset()
    {
        Prime31.EtceteraAndroidManager.Reset();
        Prime31.GoogleCloudMessagingManager.Reset();
        Firebase.Messaging.FirebaseMessaging.Reset();
        Firebase.Analytics.FirebaseAnalytics.Reset();
        GoogleIAB.Reset();
        GoogleIABManager.Reset();
        MoPubAndroid.Reset();
        MoPubManager.Reset();
        IronSource.Reset();
        IronSourceEvents.Reset();
        ZalderexMoreGames.MoreGamesPanelController.Reset();
        FMOD_StudioSystem.Reset();
        DG.Tweening.TweenManager.Reset();
        UnityEngine.Social.Reset();
    }
}
