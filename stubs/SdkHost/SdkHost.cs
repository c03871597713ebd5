// The SDK stand-ins' own host hook (not part of any SDK): puts every SDK stand-in back to its first state —
// clears their static events and records, switches billing back to unpaid, removes any test video, forgets
// FMOD instances and running tweens. Meant to be called by EngineHost.Reset (or by a test before it starts).
using System;
using System.Reflection;

public static class SdkHost
{
    public static void Reset()
    {
        ClearEvents(typeof(Prime31.EtceteraAndroidManager), typeof(Prime31.GoogleCloudMessagingManager),
            typeof(Firebase.Messaging.FirebaseMessaging), typeof(GoogleIABManager), typeof(MoPubManager), typeof(IronSourceEvents));
        Prime31.EtceteraAndroidManager.Reset();
        Prime31.GoogleCloudMessagingManager.Reset();
        Firebase.Analytics.FirebaseAnalytics.Reset();
        GoogleIAB.Reset();
        MoPubAndroid.Reset();
        IronSource.Reset();
        ZalderexMoreGames.MoreGamesPanelController.Reset();
        FMOD_StudioSystem.Reset();
        DG.Tweening.TweenManager.Reset();
        UnityEngine.Social.Reset();
    }

    // Forgets every listener of the static events these stand-ins declare.
    static void ClearEvents(params Type[] types)
    {
        foreach (Type t in types)
            foreach (EventInfo e in t.GetEvents(BindingFlags.Public | BindingFlags.Static))
                t.GetField(e.Name, BindingFlags.NonPublic | BindingFlags.Static)?.SetValue(null, null);
    }
}
