/*
 * These tests exercise the service wrappers the game calls. They read what the game sent from
 * FirebaseAnalytics.Logged, MoPubAndroid.Banners, FMOD_StudioSystem.instance.Instances and
 * EngineHost's logs and opened URLs. They feed events in through IronSource,
 * GoogleCloudMessagingManager and FirebaseMessaging. Scenes are built with EngineHost.Build and
 * advanced with Step or Run, and ClaimedYesterday sets the daily reward's stored claim state
 * through PlayerPrefs. The push test redirects requests to a local GameServer through
 * WWW_REDIRECT_URL and clears the variable afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Firebase.Analytics;
using Firebase.Messaging;
using Prime31;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The services the game rests on: analytics, ads and reward video, sound manager, strings file, daily reward,
// the Back key under popups, push.
public class ServicesTests
{
	[Fact]
	public void AnalyticsSendsKeyValuePairsUserPropertiesAndFtueOnce()
	{
		TestGame.Reset();
		TestGame.StampFirstLaunch();
		GameObject menu = new GameObject("MenuLogic");
		// The object is made inactive before MenuLogic is added so Unity doesn't run its Awake,
		// and the test calls its methods directly.
		menu.SetActive(false);
		MenuLogic m = menu.AddComponent<MenuLogic>();
		m.FireBaseSelectCareer();
		// Expected entries take the form "event name key=value ..." or "user_property name=value",
		// and floats print as 0.5.
		RALVENIXHelper.SessionCount = 4;
		RALVENIXAnalyticsHelper.LogFirebaseEvent("rewarded", "coins", 250, "share", 0.5f);
		Assert.Contains("event select_chapter chapter_name=career chapter_state=unlocked", FirebaseAnalytics.Logged);
		Assert.Contains("user_property session_count=4", FirebaseAnalytics.Logged);
		Assert.Contains("event rewarded coins=250 share=0.5", FirebaseAnalytics.Logged);

		// Closing the GDPR popup sends the first-time event once, however often it is closed.
		m.GDPR_Popup = new GameObject("GDPR");
		m.MainMenu = new GameObject("Main");
		m.CloseGDPR();
		m.CloseGDPR();
		Assert.Single(FirebaseAnalytics.Logged, l => l.StartsWith("event ftue_ad_permission"));
		Assert.Equal(2, FirebaseAnalytics.Logged.Count(l => l.StartsWith("event privacy_policy_accept")));
	}

	[Fact]
	public void BannersAndInterstitialsStopOnceAdsAreRemoved()
	{
		TestGame.Reset();
		TestGame.StampFirstLaunch();
		// Starting from no ads makes the banner created next the only one.
		RALVENIXAdHelper.DestroyAds();
		string banner = RALVENIXHelper.mopubBannerPhoneID;
		RALVENIXAdHelper.CreateBanner();
		RALVENIXAdHelper.ShowBanner();
		// Banners maps a banner id to whether that banner is shown.
		Assert.True(MoPubAndroid.Banners[banner]);
		RALVENIXAdHelper.HideBanner();
		Assert.False(MoPubAndroid.Banners[banner]);
		AdvertManager.Instance.ShowInterstitial();
		Assert.Contains(EngineHost.Logs, l => l.Contains("RequestInterstitialAd"));

		// Once ads are removed nothing more reaches the ad service.
		PlayerProfile.Instance.ShowAds = 0;
		// DestroyAds clears the earlier banner, and with ShowAds at 0 none of the later calls may
		// create or request anything.
		RALVENIXAdHelper.DestroyAds();
		EngineHost.Logs.Clear();
		RALVENIXAdHelper.CreateBanner();
		RALVENIXAdHelper.ShowBanner();
		RALVENIXAdHelper.RequestInterstitial();
		AdvertManager.Instance.ShowInterstitial();
		Assert.Empty(MoPubAndroid.Banners);
		Assert.DoesNotContain(EngineHost.Logs, l => l.Contains("[MoPub]"));
	}

	[Fact]
	public void RewardVideoReportsWhatTheAdServiceAnswers()
	{
		TestGame.Reset();
		TestGame.StampFirstLaunch();
		// No consent is loaded yet. The load callback waits without answering, while
		// ShowRewardVideo answers false at once.
		Assert.False(AdvertManager.Instance.isGDPRConsentLoaded);
		bool? loaded = null, watched = null;
		AdvertManager.Instance.LoadRewardVideo(ok => loaded = ok);
		AdvertManager.Instance.ShowRewardVideo(ok => watched = ok);
		Assert.Null(loaded);
		Assert.False(watched);

		// A video arriving later answers the waiting load; watching it to the end is a success.
		IronSource.SetTestVideoAvailable(true);
		Assert.True(loaded);
		AdvertManager.Instance.ShowRewardVideo(ok => watched = ok);
		Assert.True(watched);
		// A completed view also increments VidsWatchedCount.
		Assert.Equal(1, RALVENIXHelper.VidsWatchedCount);
	}

	[Fact]
	public void SoundManagerMakesEventsAndPlaysPoolMusicAtTheMusicVolume()
	{
		TestGame.Reset();
		TestGame.StampFirstLaunch();
		SoundManager sm = null;
		MenuSound menuSound = null;
		EngineHost.Build(() =>
		{
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			GameObject go = new GameObject("soundmanager");
			sm = go.AddComponent<SoundManager>();
			// A one-track pool makes the random pick certain.
			sm.musicPool = new[] { "event:/Music/Track1" };
			menuSound = go.AddComponent<MenuSound>();
		});
		PlayerProfile.Instance.MusicVolume = 0.4f;
		GameObject.Find("soundmanager").GetComponent<SoundManager>().PlayRandomMusicFromPool();
		// The GUI event starts with its GUI_Event parameter set to the 2 passed in.
		menuSound.PlayEvent(2f);
		var music = FMOD_StudioSystem.instance.Instances.Single(e => e.Path == "event:/Music/Track1");
		var gui = FMOD_StudioSystem.instance.Instances.Single(e => e.Path == "event:/GUI");
		Assert.True(music.IsPlaying && gui.IsPlaying);
		Assert.Equal(2f, gui.Parameters["GUI_Event"]);
		Assert.Equal(0.4f, music.Volume);

		// The music follows the volume setting, and a new track replaces the old one.
		PlayerProfile.Instance.MusicVolume = 0.7f;
		// The new volume is picked up on the next frame, so 0.4 becomes 0.7.
		EngineHost.Step();
		Assert.Equal(0.7f, music.Volume);
		// Starting a new track releases the old instance. Because the released one is no longer
		// listed, exactly one Track1 instance remains.
		sm.PlayRandomMusicFromPool();
		Assert.True(music.IsReleased);
		Assert.Single(FMOD_StudioSystem.instance.Instances, e => e.Path == "event:/Music/Track1");
	}

	[Fact]
	public void StringsFileHasEveryKeyTheCodeAsksFor()
	{
		TestGame.Reset();
		Locale.Load("en");
		DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
		// This walks up from the test binaries until it finds a folder that holds src.
		while (!Directory.Exists(Path.Combine(dir.FullName, "src")))
			dir = dir.Parent;
		// This collects each literal key passed to Locale.Get("..."), adds format.0 to format.6,
		// and removes duplicates.
		var keys = Directory.GetFiles(Path.Combine(dir.FullName, "src"), "*.cs")
			.SelectMany(f => Regex.Matches(File.ReadAllText(f), "Locale\\.Get *\\(\"([^\"]+)\"\\)").Select(x => x.Groups[1].Value))
			.Concat(Enumerable.Range(0, 7).Select(n => "format." + n)).Distinct().ToList();
		Assert.True(keys.Count > 20);
		// Locale.Get returns the key itself when it has no entry, as the last assert shows. YES
		// and NO are exempt because their text may equal the key.
		Assert.DoesNotContain(keys, k => Locale.Get(k) == k && k != "YES" && k != "NO");
		Assert.Equal("missing.key", Locale.Get("missing.key"));
	}

	static void ClaimedYesterday(int days)
	{
		// This stores the given number of claimed days and a last claim date of yesterday in
		// yyyy-MM-dd form.
		PlayerPrefs.SetInt("DR_CLAIMED_DAYS", days);
		PlayerPrefs.SetString("DR_LAST_CLAIM_DATE", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"));
	}

	[Fact]
	public void DailyRewardFromTheEndScreenPaysAndUpdatesTheBlip()
	{
		TestGame.Reset();
		GameLogic game = TestGame.StartFreeRide(1f);
		int coins = PlayerProfile.Instance.Coins;
		// The blip is switched on so its removal after the claim can be seen.
		game.blip.SetActive(true);
		game.OnShowDR();
		// While the popup is open, ignoreEscape is set. Claiming pays BaseDR, refreshes the coin
		// label, and clears the blip, the popup and ignoreEscape.
		Assert.True(G2WDR.Instance.gameObject.activeInHierarchy && G2WDR.ignoreEscape);
		G2WDR.Instance.transform.Find("Claim").GetComponent<Button>().onClick.Invoke();
		Assert.Equal(coins + RALVENIXDynamicConstants.BaseDR, PlayerProfile.Instance.Coins);
		Assert.Equal(PlayerProfile.Instance.Coins.ToString(), game.Coins.text);
		Assert.False(game.blip.activeSelf || G2WDR.Instance.gameObject.activeSelf || G2WDR.ignoreEscape);
	}

	[Fact]
	public void DailyRewardPaysOnceADayGrowingForThirtyDays()
	{
		TestGame.Reset();
		TestGame.StampFirstLaunch();
		G2WDR dr = null;
		EngineHost.Build(() =>
		{
			dr = new GameObject("DailyReward").AddComponent<G2WDR>();
			dr.dayLabel = TestGame.Make<Text>("Day", dr.gameObject);
			dr.rewardLabel = TestGame.Make<Text>("Reward", dr.gameObject);
		});
		// Day n pays b + (n - 1) * inc, so day 1 pays b, day 2 pays b + inc and day 30 pays b + 29
		// * inc.
		int coins = PlayerProfile.Instance.Coins, b = RALVENIXDynamicConstants.BaseDR, inc = RALVENIXDynamicConstants.DRIncrement;
		dr.ShowDRUI(null);
		Assert.Equal(b.ToString(), dr.rewardLabel.text);
		dr.OnClaim();
		// A second claim the same day pays nothing; the next day pays one increment more.
		dr.ShowDRUI(null);
		// A second claim on the same day leaves isRewardAvailable false, and the balance still
		// shows one payment.
		dr.OnClaim();
		Assert.Equal(coins + b, PlayerProfile.Instance.Coins);
		Assert.False(G2WDR.isRewardAvailable);
		ClaimedYesterday(1);
		dr.OnClaim();
		// Two claims give b + (b + inc) = 2b + inc; with b = 700 and inc = 300, for example, that
		// is 1700.
		Assert.Equal(coins + 2 * b + inc, PlayerProfile.Instance.Coins);
		Assert.Equal(2, dr.lastClaimedDay);

		// Day 30 is the last.
		ClaimedYesterday(29);
		dr.OnClaim();
		// Adding day 30's b + 29 * inc gives a total of 3b + 30 * inc.
		Assert.Equal(coins + 3 * b + 30 * inc, PlayerProfile.Instance.Coins);
		ClaimedYesterday(30);
		// After 30 claimed days nothing more is available, even on the next day.
		Assert.False(G2WDR.isRewardAvailable);
	}

	[Fact]
	public void BackKeyClicksTheButtonUnlessAPopupIsUp()
	{
		TestGame.Reset();
		TestGame.StampFirstLaunch();
		int clicks = 0;
		ClickButtonOnBack back = null;
		GameObject popup = null;
		EngineHost.Build(() =>
		{
			Button b = new GameObject("Back").AddComponent<Button>();
			b.onClick.AddListener(() => clicks++);
			back = b.gameObject.AddComponent<ClickButtonOnBack>();
			popup = new GameObject("Popup");
			// The popup starts inactive, and while it is active it holds back Escape from the back
			// handler it names.
			popup.SetActive(false);
			popup.AddComponent<RALVENIXPopup>().mainMenuBackHandler = back;
		});
		// TapKey followed by Step gives one frame with Escape pressed.
		EngineHost.TapKey(KeyCode.Escape);
		EngineHost.Step();
		Assert.Equal(1, clicks);
		popup.SetActive(true);
		EngineHost.TapKey(KeyCode.Escape);
		EngineHost.Step();
		Assert.Equal(1, clicks);
		popup.SetActive(false);
		EngineHost.TapKey(KeyCode.Escape);
		EngineHost.Step();
		Assert.Equal(2, clicks);
	}

	[Fact]
	public void PushRegistrationReachesTheServerAndANotificationOpensItsUrlOnce()
	{
		TestGame.Reset();
		TestGame.StampFirstLaunch();
		GameServer server = new GameServer();
		server.Start();
		Environment.SetEnvironmentVariable("WWW_REDIRECT_URL", server.Url);
		try
		{
			// This is the token the registration is expected to send as registration_id.
			GoogleCloudMessagingManager.HostToken = "device-token-1";
			EngineHost.Build(() => new GameObject("PNS").AddComponent<PNS>());
			EngineHost.Run(0.5f);
			// Exactly one registration request is expected within half a second.
			GameServer.Request reg = server.Requests.Single(r => r.Path == "/android_devices/add");
			Assert.Equal("POST", reg.Method);
			Assert.Contains("registration_id=device-token-1", reg.Query);
			Assert.Contains("app_id=122", reg.Body);
		}
		finally
		{
			Environment.SetEnvironmentVariable("WWW_REDIRECT_URL", null);
			server.Stop();
		}
		var payload = new Dictionary<string, object> { { "badge", "1" }, { "message", "New cars" }, { "open_url", "https://games.example/new" } };
		// The same payload is delivered twice, but its open_url must be opened only once.
		GoogleCloudMessagingManager.DeliverNotification(payload);
		GoogleCloudMessagingManager.DeliverNotification(payload);
		Assert.Equal(new[] { "https://games.example/new" }, EngineHost.OpenedUrls);
	}

	[Fact]
	public void FirebaseNotificationOpensItsUrlOnlyWhenTapped()
	{
		TestGame.Reset();
		TestGame.StampFirstLaunch();
		EngineHost.Build(() => new GameObject("G2WPNSAndroid").AddComponent<G2WPNSAndroid>());
		var data = new Dictionary<string, string> { { "open_url", "https://games.example/event" } };
		// A message that arrives untapped opens nothing, and only NotificationOpened = true opens
		// its open_url.
		FirebaseMessaging.DeliverMessage(new FirebaseMessage { Data = data, NotificationOpened = false });
		Assert.Empty(EngineHost.OpenedUrls);
		FirebaseMessaging.DeliverMessage(new FirebaseMessage { Data = data, NotificationOpened = true });
		Assert.Equal(new[] { "https://games.example/event" }, EngineHost.OpenedUrls);
	}
}
