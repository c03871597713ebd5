// Stand-in for Unity's UnityEngine.Social achievements front end (and the ILocalUser it hands out, in
// UnityEngine.SocialPlatforms), which the game's SocialHelper calls. No sign-in service is contacted: the local
// user signs in at once, each call is logged, reported progress is kept in Social.ReportedProgress and the
// number of times the achievements screen was asked for in Social.AchievementsUIShown (stand-in's own records).
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static readonly LocalUser user = new LocalUser();
        static readonly Dictionary<string, double> reported = new Dictionary<string, double>();

        public static ILocalUser localUser { get { return user; } }

        /// <summary>Achievement id → last progress reported (stand-in's own).</summary>
        public static IReadOnlyDictionary<string, double> ReportedProgress { get { return reported; } }
        /// <summary>How many times ShowAchievementsUI was called (stand-in's own).</summary>
        public static int AchievementsUIShown { get; private set; }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("[Social] ReportProgress " + achievementID + " " + progress);
            bool ok = user.authenticated;
            if (ok) reported[achievementID] = progress;
            callback?.Invoke(ok);
        }

        public static void ShowAchievementsUI()
        {
            AchievementsUIShown++;
            Debug.Log("[Social] ShowAchievementsUI");
        }

        internal static void Reset()
        {
            reported.Clear();
            AchievementsUIShown = 0;
            user.authenticated = false;
        }

        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; internal set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Log("[Social] Authenticate: signed in");
                callback?.Invoke(true);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}
