/*
 * Boots the game's scenes against a local GameServer and checks which settings the remote answers
 * replace, then checks the intro scene's exit alert, session count and first-launch stamp.
 * BootWith resets the game, starts the server (optionally told to treat one path as missing),
 * points WWW_REDIRECT_URL at it or at an unreachable address so every WWW request is rerouted
 * there, and steps frames until the main menu is reached within 20 s. The values asserted when the
 * server is unreachable are the defaults that the other tests compare against. The intro tests
 * load IntroScene directly and drive it with keys, taps and alert answers.
 */
using System;
using System.Globalization;
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Boot through the game server to the menu, and the intro, in the example's scenes.
public class BootTests
{
	/// <summary>
	/// missing names a path the server treats as absent; the request is still made, as the
	/// missing-economy test checks.
	/// </summary>
	static GameServer BootWith(bool serverUp, string missing = null)
	{
		TestGame.Reset();
		var server = new GameServer();
		if (missing != null) server.Missing.Add(missing);
		server.Start();
		Environment.SetEnvironmentVariable("WWW_REDIRECT_URL", serverUp ? server.Url : GameServer.UnreachableUrl());
		Scenes.RegisterAll();
		Scenes.Boot();
		Assert.True(Scenes.StepUntil(Scenes.MenuReached, 20f), "main menu not reached");
		return server;
	}

	// A device whose culture writes the decimal mark as a comma reads the server's dotted prices and version alike.
	[Theory]
	[InlineData("")]
	[InlineData("de-DE")]
	public void BootReachesMenuWithServerSettings(string culture)
	{
		// An empty name gives the invariant culture, and de-DE writes 2.5 as 2,5; the device
		// culture is restored in finally even if the boot fails.
		CultureInfo device = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo(culture);
		GameServer server;
		try
		{
			server = BootWith(true);
			Assert.True(Scenes.StepUntil(() => YoyoCaching.yoyoImages.Count == 2, 120f), "promo banners not cached");
		}
		finally { CultureInfo.CurrentCulture = device; }
		server.Stop();

		// Only the /games requests are compared: init, then level-data, each exactly once and in
		// that order.
		Assert.Equal(new[] { "/games/init", "/games/level-data" }, server.Requests.Where(r => r.Path.StartsWith("/games")).Select(r => r.Path));
		// Several of these differ from the defaults asserted when the server is unreachable (15,
		// 5000, 500), so they prove the server's answer was applied.
		Assert.Equal(10, RALVENIXDynamicConstants.CareerWinsToUnlockQR);
		Assert.Equal(new[] { 0, 4000, 12000, 12000, 25000, 25000 }, RALVENIXDynamicConstants.CarCoinCosts);
		Assert.Equal(7.99f, RALVENIXDynamicConstants.ComboDollarCost);
		Assert.Equal(0.99f, RALVENIXDynamicConstants.CarDollarCosts[1]);
		Assert.Equal(1.3f, RALVENIXHelper.LatestAppVersion);
		// The first-place career rewards run to 50 entries, from 440 up to 2400.
		Assert.Equal(50, RALVENIXDynamicConstants.CareerRewardCoins1stPlace.Length);
		Assert.Equal(440, RALVENIXDynamicConstants.CareerRewardCoins1stPlace[0]);
		Assert.Equal(2400, RALVENIXDynamicConstants.CareerRewardCoins1stPlace[49]);
		Assert.Equal(new[] { 8, 12, 11 }, new[] { RALVENIXDynamicConstants.QRBLRewardCoins1stPlace.Length,
			RALVENIXDynamicConstants.QRMLRewardCoins2ndPlace.Length, RALVENIXDynamicConstants.QRPLRewardCoins3rdPlace.Length });
		Assert.Equal(660, RALVENIXDynamicConstants.QRPLRewardCoins3rdPlace[10]);
		Assert.Equal(600, RALVENIXDynamicConstants.BaseDR);
		Assert.Equal(5, RALVENIXDynamicConstants.GRACEPLAYS);
		Assert.Equal("https://games.example/offroad-trucks", YoyoCaching.clickURLs[0]);
		Assert.Equal(new[] { "offroad_trucks", "snow_rally" }, YoyoCaching.campaigns);
		Assert.Equal(4, YoyoCaching.yoyoImages[0].texture.width);
	}

	[Fact]
	public void UnreachableServerKeepsDefaults()
	{
		GameServer server = BootWith(false);
		// Runs 2 s of frames with a condition that never holds, so any late request can end before
		// the checks; the result is ignored.
		Scenes.StepUntil(() => false, 2f);
		server.Stop();

		Assert.Equal("MenuScene", SceneManager.GetActiveScene().name);
		Assert.Equal(15, RALVENIXDynamicConstants.CareerWinsToUnlockQR);
		Assert.Equal(new[] { 0, 5000, 15000, 15000, 30000, 30000 }, RALVENIXDynamicConstants.CarCoinCosts);
		Assert.Equal(500, RALVENIXDynamicConstants.CareerRewardCoins1stPlace[0]);
		Assert.Empty(YoyoCaching.yoyoImages);
	}

	[Fact]
	public void MissingEconomyKeepsEconomyDefaultsAfterRemoteSettings()
	{
		GameServer server = BootWith(true, "/games/level-data");
		// The level-data request is still sent, so the server's missing answer is what keeps the
		// economy defaults.
		Assert.True(Scenes.StepUntil(() => server.Requests.Any(r => r.Path == "/games/level-data"), 120f));
		// The promos do not need the economy, so they are still cached.
		Assert.True(Scenes.StepUntil(() => YoyoCaching.yoyoImages.Count == 2, 120f), "promo banners not cached");
		server.Stop();

		// 10 comes from init while 5000 and 1000 are defaults, so remote settings and the economy
		// are applied separately.
		Assert.Equal(10, RALVENIXDynamicConstants.CareerWinsToUnlockQR);
		Assert.Equal(5000, RALVENIXDynamicConstants.CarCoinCosts[1]);
		Assert.Equal(1000, RALVENIXDynamicConstants.QRBLRewardCoins1stPlace[0]);
	}

	[Fact]
	public void IntroExitAlertNoRearmsTheTimer()
	{
		TestGame.Reset();
		Scenes.RegisterAll();
		SceneManager.LoadScene("IntroScene");
		// Escape is held for one frame and released on the next, after which the exit alert must
		// be open.
		EngineHost.Step(0.1f);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Step(0.1f);
		EngineHost.ReleaseKey(KeyCode.Escape);
		EngineHost.Step(0.1f);
		Assert.NotNull(EtceteraAndroid.CurrentAlert);

		// The open alert holds the intro past its 3.5 s
		Scenes.StepUntil(() => false, 5f);
		Assert.Equal("IntroScene", SceneManager.GetActiveScene().name);

		Assert.True(EtceteraAndroidManager.AnswerAlert("No"));
		// After No, 3.2 s is still short of the 3.5 s wait but 4.2 s reaches the menu, so the
		// timer started again from the answer.
		Scenes.StepUntil(() => false, 3.2f);
		Assert.Equal("IntroScene", SceneManager.GetActiveScene().name);
		Assert.True(Scenes.StepUntil(() => SceneManager.GetActiveScene().name == "MenuScene", 1f));
	}

	[Fact]
	public void IntroCountsTheSessionOnceStampsTheFirstLaunchTapShowsLoadingAndExitYesQuits()
	{
		TestGame.Reset();
		Scenes.RegisterAll();
		SceneManager.LoadScene("IntroScene");
		EngineHost.Step();
		// The first load stamps FIRST_LAUNCHED_ON; a second load must neither change it nor count
		// a second session.
		string firstLaunch = PlayerPrefs.GetString("FIRST_LAUNCHED_ON");
		Assert.NotEqual("", firstLaunch);
		SceneManager.LoadScene("IntroScene");
		EngineHost.Step();
		Assert.Equal(1, RALVENIXHelper.SessionCount);
		Assert.Equal(firstLaunch, PlayerPrefs.GetString("FIRST_LAUNCHED_ON"));

		Scenes.Tap("Canvas/Intro/TapArea");
		// The tap first turns the prompt into a LOADING text, and the menu follows on the next
		// frame.
		Assert.StartsWith("LOADING", UnityEngine.Object.FindObjectOfType<IntroSceneScript>().lblTapToContinue.text);
		EngineHost.Step();
		Assert.Equal("MenuScene", SceneManager.GetActiveScene().name);

		SceneManager.LoadScene("IntroScene");
		EngineHost.Step();
		EngineHost.TapKey(KeyCode.Escape);
		EngineHost.Step();
		// Answering Yes to the exit alert must request a quit.
		Assert.True(EtceteraAndroidManager.AnswerAlert("Yes"));
		Assert.True(EngineHost.QuitRequested);
	}
}
