using System;
using System.Reflection;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Every test drives the one static engine stand-in, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh game for each test, and the ways into it the tests share.</summary>
public static class TestGame
{
	/// <summary>The engine stand-in's reset, plus the game's statics that outlive it (profile, cached promos,
	/// the push URL latch, the Back-key lock), so no test sees what an earlier one left.</summary>
	public static void Reset()
	{
		UnityEngine.EngineHost.Reset();
		ForgetProfile();
		Static(typeof(YoyoCaching), "currentYoYo", 0);
		Static(typeof(RALVENIXHelper), "isURLOpened", false);
		YoyoCaching.yoyoImages.Clear();
		YoyoCaching.clickURLs.Clear();
		YoyoCaching.campaigns.Clear();
		G2WDR.ignoreEscape = false;
		IntroSceneScript.sessionCounted = false;
	}

	/// <summary>Drops the profile singleton: the next use loads it from the prefs.</summary>
	public static void ForgetProfile()
	{
		Static(typeof(PlayerProfile), "_instance", null);
	}

	static void Static(Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
	}

	/// <summary>The intro scene's first-launch stamp, which the purchase analytics read.</summary>
	public static void StampFirstLaunch()
	{
		PlayerPrefs.SetString("FIRST_LAUNCHED_ON", DateTime.UtcNow.Ticks.ToString());
	}

	/// <summary>The example's menu scene after its start; past the first run unless asked (GDPR and permission done).</summary>
	public static MenuLogic Menu(bool firstRun = false)
	{
		StampFirstLaunch();
		if (!firstRun)
		{
			PlayerPrefs.SetInt("GDPR_SHOWN", 1);
			PlayerPrefs.SetInt("PERMISSION_ASKED", 1);
		}
		Scenes.RegisterAll();
		SceneManager.LoadScene("MenuScene");
		EngineHost.Run(0.3f);
		return UnityEngine.Object.FindObjectOfType<MenuLogic>();
	}

	/// <summary>Sets up a race on GreenFields as the menus do, loads the map scene and runs the countdown (or the seconds given).</summary>
	public static GameLogic StartRace(GameType type, GameMode mode, int drivers, int laps = 3, int amount = 0, int careerEvent = 0, float seconds = 4.5f)
	{
		StampFirstLaunch();
		GameSettings s = GameSettings.Instance;
		s.GameType = type;
		s.GameMode = mode;
		s.NumberOfDrivers = drivers;
		s.laps = laps;
		s.checkpointAmmount = amount;
		s.currentCareerEvent = careerEvent;
		s.mapPath = "GreenFields";
		Scenes.RegisterAll();
		SceneManager.LoadScene(s.mapPath);
		EngineHost.Run(seconds);
		return GameLogic.Instance;
	}

	/// <summary>A free ride on GreenFields, as the free-drive menu sets it up.</summary>
	public static GameLogic StartFreeRide(float seconds = 4.5f)
	{
		return StartRace(GameType.QUickRace, GameMode.Freeride, 1, seconds: seconds);
	}

	/// <summary>Answers the open device alert with its OK button; returns the alert's title (null when none was open).</summary>
	public static string AnswerAlert()
	{
		string title = EtceteraAndroid.CurrentAlert?.title;
		EtceteraAndroidManager.AnswerAlert("OK");
		return title;
	}

	/// <summary>A new object with one component, under parent when given.</summary>
	public static T Make<T>(string name, GameObject parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	/// <summary>GameSettings and the profile hold career event index as GameLogic reads it for a race.</summary>
	public static void AssertSetUpFor(int index)
	{
		GameSettings s = GameSettings.Instance;
		CareerSettings.sCareerEvent e = CareerSettings.Instance.Career[index];
		Xunit.Assert.Equal(index, s.currentCareerEvent);
		Xunit.Assert.Equal(index, PlayerProfile.Instance.LastPlayedCareerLevel);
		Xunit.Assert.Equal(e._GameMode, s.GameMode);
		Xunit.Assert.Equal(e._Laps, s.laps);
		Xunit.Assert.Equal(e._Opponents.Length + 1, s.NumberOfDrivers);
		Xunit.Assert.Equal(e._Difficulty * 3, s.difficulty);
		Xunit.Assert.Equal(e._TrackNumber, s.raceTrack);
	}
}
