/*
 * Static helper shared across the game: it holds store, ad and achievement identifiers and web
 * links, opens those links, and shows native Android alerts and progress dialogs through
 * EtceteraAndroid. Many counters and flags are wrapped as properties: some read and write
 * PlayerPrefs and save on every set, while the coin, purchase, ad and unlock counters go through
 * P31Prefs and synchronize. It also builds chapter and level labels for Firebase and GA analytics
 * from GameSettings and the quick-race selection. Offline play is gated through a stored list of
 * grace-play levels.
 */
using DG.Tweening;
using Firebase.Analytics;
using Prime31;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using GoogleAds;

public static class RALVENIXHelper
{
    internal const string RateUsURL = "market://details?id=com.example.racinghillcarchallenge";
    public const string InterstitialLink = "http://s01.gameservices.example/games/init?game_id=hill_car_racing_android_1_2";
    public const string FEEDBACK_ID = "hill_car_racing_android";

    public const string IronsourceAppKey = "YOUR_IRONSOURCE_APP_KEY";

    //mopub
    public const string mopubBannerPhoneID = "YOUR_MOPUB_BANNER_PHONE_ID"; // full banner ad id in hc
    public const string mopubBannerTabID = "YOUR_MOPUB_BANNER_TAB_ID";   // lead bannner ad id in hc
    public const string mopubInterstitialPhoneID = "YOUR_MOPUB_INTERSTITIAL_PHONE_ID";
    public const string mopubInterstitialTabID = "YOUR_MOPUB_INTERSTITIAL_TAB_ID";

    public const string IAP_API_KEY = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
    public static Vector2 ScreenRes;

    public const string ACH_ROOKIE_RACER = "YOUR_ACHIEVEMENT_ROOKIE_RACER_ID";
    public const string ACH_TALENTED_RACER = "YOUR_ACHIEVEMENT_TALENTED_RACER_ID";
    public const string ACH_SKILLED_RACER = "YOUR_ACHIEVEMENT_SKILLED_RACER_ID";
    public const string ACH_SEASONED_RACER = "YOUR_ACHIEVEMENT_SEASONED_RACER_ID";
    public const string ACH_EXPERT_RACER = "YOUR_ACHIEVEMENT_EXPERT_RACER_ID";
   

    public const ushort PNS = 122;


    /// <summary>
    /// Targets for the three Open methods below; each is passed straight to Application.OpenURL.
    /// </summary>
    private const string MoreGameUrl = "http://www.gamestudio.example/en/android-games/android-game-apps.asp";
    private const string ComingSoonUrl = "http://www.gamestudio.example/en/iphone/coming-soon/hill-car-racing.asp";
    private const string FeedbackUrl = "http://s01.gameservices.example/feedback/view?game_id=hill_car_racing_android";

    internal const string PRIVACY_POLICY_URL = "http://www.gamestudio.example/corporate/privacy-policy.asp";

    /// <summary>
    /// Session totals kept only in static memory; unlike the properties below they are not written
    /// to prefs, so they start at zero on each launch.
    /// </summary>
    public static int sessionCoinsEarned;
    public static int sessionCoinsSpent;

    /// <summary>
    /// A static constructor runs once, before the class is first used, so ScreenRes keeps the
    /// screen size from that moment.
    /// </summary>
    static RALVENIXHelper()
    {
        // Cache the screen resolution
        ScreenRes.x = Screen.width;
        ScreenRes.y = Screen.height;
    }

    public static void OpenMoreGames()
    {
        Application.OpenURL(MoreGameUrl);
    }

    public static void ComingSoonGames()
    {
        Application.OpenURL(ComingSoonUrl);
    }

    public static void FeedBackUrl()
    {
        Application.OpenURL(FeedbackUrl);
    }

    public static void NoNetwork()
    {
        // Shows the native alert and also logs an error.
        RALVENIXHelper.ShowAlert("No Internet connection", "You are not connected to the Internet. Please try again later.");
        Debug.LogError("No Internet connection");
    }

    /// <summary>
    /// Shows a native progress dialog with an empty title; it stays up until HideWaitMessage is
    /// called.
    /// </summary>
    public static void ShowWaitMessage(string msg ="Please wait...")
    {
        EtceteraAndroid.showProgressDialog(string.Empty, msg);
    }

    public static void HideWaitMessage()
    {
        EtceteraAndroid.hideProgressDialog();
    } 

    public static void ShowAlert(string title, string msg)
    {
        // Logs title and message as a warning before showing the native dialog with a single OK
        // button.
        Debug.LogWarning(title + " - " + msg);
        EtceteraAndroid.showAlert(title, msg, "OK");
    }
    public static int SessionCount
    {
        get { return PlayerPrefs.GetInt("RALVENIX_SESSION_COUNT", 0); }
        // Every write saves prefs at once and mirrors the new count to the Firebase user property
        // session_count, so a ++ on this property does both.
        set { PlayerPrefs.SetInt("RALVENIX_SESSION_COUNT", value); PlayerPrefs.Save(); RALVENIXAnalyticsHelper.SetFirebaseUserProperty("session_count", value); }
    }

    public static string[] GracePlayLevels
    {
        get
        {
            // Empty entries are free slots; HasExhaustedGracePlays counts the non-empty ones to
            // find the next slot to fill.
            return PlayerPrefsX.GetStringArray("RALVENIX_GRACEPLAYS", string.Empty, 99);
        }
        set
        {
            PlayerPrefsX.SetStringArray("RALVENIX_GRACEPLAYS", value);
            PlayerPrefs.Save();
        }
    }

    public static int LaunchCount
    {
        get { return PlayerPrefs.GetInt("RALVENIX_LAUNCH_COUNT", 0); }
        set
        {
            PlayerPrefs.SetInt("RALVENIX_LAUNCH_COUNT", value);
            PlayerPrefs.Save();
        }
    }

    public static int LevelLaunchCount
    {
        get { return PlayerPrefs.GetInt("RALVENIX_LAUNCH_COUNT_LEVEL", 0); }
        set
        {
            PlayerPrefs.SetInt("RALVENIX_LAUNCH_COUNT_LEVEL", value);
            PlayerPrefs.Save();
        }
    }


    public static int WinCount
    {
        get { return PlayerPrefs.GetInt("RALVENIX_WinCount", 0); }
        set
        {
            PlayerPrefs.SetInt("RALVENIX_WinCount", value);
            PlayerPrefs.Save();
        }
    }

    static bool isDirectGarage = false;

    public static bool IsDirectGarage
    {
        get
        {
            return RALVENIXHelper.isDirectGarage;
        }
        set
        {
            RALVENIXHelper.isDirectGarage = value;
        }
    }

    internal static bool IsDirectShop;

    internal static bool isURLOpened = false;

    static Func<string, bool> wx;

    public static int DAYS_SINCE_FIRST_LAUNCH
    {
        get
        {
            DateTime now = DateTime.UtcNow;
            // Expects FIRST_LAUNCHED_ON to hold DateTime ticks as a decimal string; long.Parse
            // throws if the key is unset or not a number. Days truncates, so 47 hours since first
            // launch gives 1.
            DateTime firstLaunch = new DateTime(long.Parse(PlayerPrefs.GetString("FIRST_LAUNCHED_ON")));
            return now.Subtract(firstLaunch).Days;
        }
    }

    public static void LetterboxIFiPhoneX(Camera cam = null)
    {
    }

    public static string GetStorePrice(List<GoogleSkuInfo> skus, string id )
    {
        // Returns null for a null list or an id with no match; SingleOrDefault throws
        // InvalidOperationException if two entries share the id.
        if (skus == null)
            return null;
        GoogleSkuInfo sku = skus.SingleOrDefault(p => p.productId == id);
        if (sku == null)
            return null;
        // Joins currency code and price with a space, then deletes every INR substring: USD with
        // 0.99 gives USD 0.99, while INR leaves just a leading space before the price.
        return (sku.priceCurrencyCode + " " + sku.price).Replace("INR", string.Empty);
    }

    /// <summary>
    /// Returns true only when the device is offline, the level is not yet in the grace-play list,
    /// and the list already holds GRACEPLAYS or more names; then it alerts, logs a Firebase event
    /// and sets the popup flag. Online play always returns false without recording. Example with
    /// GRACEPLAYS 3 and stored a, b: offline, level C is stored as c in slot 2 and allowed; the
    /// next new level is then blocked.
    /// </summary>
    internal static bool HasExhaustedGracePlays(string levelStr)
    {
        // New names are written at index playCount, so filled slots are expected to run
        // contiguously from index 0.
        int playCount = RALVENIXHelper.GracePlayLevels.Count(g => !string.IsNullOrEmpty(g));
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // Names are lowered and trimmed both here and when stored, so Level1 and level1 count
            // as one level.
            if (!RALVENIXHelper.GracePlayLevels.Contains(levelStr.Trim().ToLower()))
            {
                // A stored count at or above GRACEPLAYS, e.g. after the limit was lowered, blocks.
                if (playCount >= (int)(RALVENIXDynamicConstants.GRACEPLAYS))
                {
                    RALVENIXHelper.ShowAlert("No Internet Connection", "Please switch on your internet to continue playing.");
                    RALVENIXAnalyticsHelper.LogFirebaseEvent("graceplay_popup", new object[] { "shown", "popup_shown" });
                    RALVENIXAnalyticsHelper.isGracePlayPopupDisplayed = true;
                    return true;
                }   
                else
                {
                    // Writes into the array returned by the getter and assigns it back through the
                    // setter, which saves prefs; the array must be longer than playCount or the
                    // index throws.
                    string[] temp = RALVENIXHelper.GracePlayLevels;
                    temp[playCount] = levelStr.ToLower().Trim();
                    RALVENIXHelper.GracePlayLevels = temp;
                }
            }
            else
            {
               return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Invariant culture keeps the dot as decimal separator on any device: 1.2 gives 1.2f, while a
    /// three-part version such as 1.2.3 throws FormatException.
    /// </summary>
    public static float ApplicationVersion()
    {
        // Convert version to a float.
        return float.Parse(Application.version, CultureInfo.InvariantCulture.NumberFormat);
    }


    public static float LatestAppVersion
    {
        get
        { 
            // Defaults to 1 when nothing has been stored yet.
            return PlayerPrefs.GetFloat("LatestAppVersion", 1);
        }
        set
        {
            PlayerPrefs.SetFloat("LatestAppVersion", value);
            PlayerPrefs.Save();
        }
    }

    public static int TimesUpdatePopupShown
    {
        get
        {
            return PlayerPrefs.GetInt("TimesUpdatePopupShown", 0);
        }
        set
        {
            PlayerPrefs.SetInt("TimesUpdatePopupShown", value);
            PlayerPrefs.Save();
        }
    }

    public static string GetCurrentDate()
    {
        // Uses local time and the current culture's short date format, so the string differs
        // between locales.
        return DateTime.Now.Date.ToShortDateString();
    }

    public static string GetEarnedBoughtStr(int cost)
    {
        // Earned when the stored earned-coin total covers the cost: cost 500 with 800 earned gives
        // Earned, with 300 earned gives Bought.
        return (cost <= RALVENIXHelper.EarnedCoins) ? "Earned" : "Bought";
    }

    public static int EarnedCoins
    {
        get
        {
            // Read and written through P31Prefs, with synchronize after each write, unlike the
            // PlayerPrefs-backed properties above.
            return P31Prefs.getInt("EarnedCoins", 0);
        }
        set
        {
            P31Prefs.setInt("EarnedCoins", value);
            P31Prefs.synchronize();
        }
    }


    /*
     * According to the new app events in firebase
     * chapter_name.
     * 
     * level_played.
     * 
     */

    internal static string[] GetChapterStringFirebase(GameSettings.LastEvent lastEventForGA)
    {
        // Any value other than QuickRace, including Menu and Credits, reports as Career.
        switch (lastEventForGA)
        {
            case GameSettings.LastEvent.Career:
                return GetChapterStringFirebase(GameType.Career);
            case GameSettings.LastEvent.QuickRace:
                return GetChapterStringFirebase(GameType.QUickRace);
            default:
                return GetChapterStringFirebase(GameType.Career);
        }
    }

    internal static string[] GetChapterStringFirebase(GameType gameType)
    {
        // Result is two key/value pairs in order; slots 1 and 3 stay empty for a game type with no
        // case.
        string[] returnStr = new string[] { "chapter_name", string.Empty, "level_played",string.Empty };
        switch (gameType)
        {
            case GameType.Career:
                returnStr[1] = "career";
                // currentCareerEvent is zero-based, so event 0 is reported as level 1.
                returnStr[3] = (GameSettings.Instance.currentCareerEvent + 1).ToString();
                break;
            case GameType.QUickRace:
                if(GameSettings.Instance.GameMode == GameMode.Freeride)
                {
                    // Free ride reports fd with the lowercased map path and skips the league
                    // lookup.
                    returnStr[1] = "fd";
                    returnStr[3] = GameSettings.Instance.mapPath.ToLower();
                    return returnStr;
                }
                string leagueStr = string.Empty;
                int raceNumber = 0;
               

                switch (RALVENIXQuickRaceSelection.LeagueSelected)
                {
                    case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.BeginnerLeague:
                        raceNumber = RALVENIXQuickRaceSelection.currentRace;
                        leagueStr = "BL";
                        break;
                    case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.MediumLeague:
                        raceNumber = RALVENIXQuickRaceSelection.currentRace;
                        leagueStr = "ML";
                        break;
                    case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.ProLeague:
                        raceNumber = RALVENIXQuickRaceSelection.currentRace;
                        leagueStr = "PL";
                        break;
                    default:
                        break;
                }
                // Medium league with race index 2 gives qr_ml and 3; an unmatched league leaves
                // qr_ and 1.
                returnStr[1] = "qr" + "_" + leagueStr.ToLower();
                returnStr[3] = (raceNumber + 1).ToString();
                break;

        }
        return returnStr;
    }
    /// <summary>
    /// Same rules as the Firebase version in one string: Career event index 2 gives Career:3, free
    /// ride gives FreeDrive, pro league race index 4 gives QuickRace:PL:5; a game type with no case
    /// gives an empty string.
    /// </summary>
    public static string GetChapterStringGA(GameType t)
    {
        string returnStr = string.Empty;
        switch (t)
        {
            case GameType.Career:
                returnStr = "Career:" + (GameSettings.Instance.currentCareerEvent + 1);
                break;
            case GameType.QUickRace:
                if (GameSettings.Instance.GameMode == GameMode.Freeride)
                {
                    return "FreeDrive";
                }
                string leagueStr = string.Empty;
                int raceNumber = 0;
                switch(RALVENIXQuickRaceSelection.LeagueSelected)
                    {
                        case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.BeginnerLeague:
                        raceNumber = RALVENIXQuickRaceSelection.currentRace;
                        leagueStr = "BL";
                        break;
                    case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.MediumLeague:
                        raceNumber = RALVENIXQuickRaceSelection.currentRace;
                        leagueStr = "ML";
                        break;
                    case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.ProLeague:
                        raceNumber = RALVENIXQuickRaceSelection.currentRace;
                        leagueStr = "PL";
                        break;
                    default:
                            break;
                    }
                // An unmatched league yields QuickRace::1.
                returnStr = "QuickRace:" + leagueStr + ":" + (raceNumber + 1);
                break;
        }
        return returnStr;
    }

    public static string GetChapterStringGA(GameSettings.LastEvent e)
    {

        // Menu and Credits break out of the switch and, like default, fall back to the Career
        // label.
        switch (e)
        {
            case GameSettings.LastEvent.Menu:
                break;
            case GameSettings.LastEvent.Career:
                return GetChapterStringGA(GameType.Career);
            case GameSettings.LastEvent.QuickRace:
                return GetChapterStringGA(GameType.QUickRace);
            case GameSettings.LastEvent.Credits:
                break;
            default:
                return GetChapterStringGA(GameType.Career);
        }
        return GetChapterStringGA(GameType.Career);
    }

    public static bool IsQRMLUnlocked
    {
        get
        {
            return true;
        }
        set
        {
            PlayerPrefsX.SetBool("IsQRMLUnlocked", value);
            PlayerPrefs.Save();
        }
    }

    public static bool IsQRPLUnlocked
    {
        get
        {
            return true;
        }
        set
        {
            PlayerPrefsX.SetBool("IsQRPLUnlocked", value);
            PlayerPrefs.Save();
        }
    }


    /// <summary>
    /// This and the counters below follow the EarnedCoins pattern: read with default 0,
    /// synchronized after every write.
    /// </summary>
    public static int IAPsBoughtCount
    {
        get { return P31Prefs.getInt("IAPsBoughtCount", 0); }
        set
        {
            P31Prefs.setInt("IAPsBoughtCount",value);
            P31Prefs.synchronize();
        }
    }

    public static int VidsWatchedCount
    {
        get { return P31Prefs.getInt("VidsWatchedCount", 0); }
        set
        {
            P31Prefs.setInt("VidsWatchedCount",value);
            P31Prefs.synchronize();
        }
    }

    public static int CarsUnlockedCount
    {
        get { return P31Prefs.getInt("CarsUnlockedCount", 0); }
        set
        {
            P31Prefs.setInt("CarsUnlockedCount",value);
            P31Prefs.synchronize();
        }
    }

    public static int RewardedImpressionCount
    {
        get { return P31Prefs.getInt("RewardedImpressionCount", 0); }
        set {
            P31Prefs.setInt("RewardedImpressionCount",value);
            P31Prefs.synchronize();
        }
    }

    public static int InterstitialImpressionCount
    {
        get { return P31Prefs.getInt("InterstitialImpressionCount", 0); }
        set {
            P31Prefs.setInt("InterstitialImpressionCount",value);
            P31Prefs.synchronize();
        }
    }


}
