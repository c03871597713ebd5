// The host's part: does what Unity's player does around the game's scripts, then boots the game.
// Starts the game-server stand-in on 127.0.0.1 and points WWW at it, registers the scenes and car
// prefabs, creates the first scene (its LoadDynamicData object) and steps frames until the main menu
// is up. With --race it then starts the first career race through the menu's own buttons.
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static int Main(string[] args)
	{
		var server = new GameServer();
		server.Start();
		Environment.SetEnvironmentVariable("WWW_REDIRECT_URL", server.Url);
		Console.WriteLine("[host] game server on " + server.Url);
		try
		{
			// The device's push token, which the push service hands PNS at registration
			Prime31.GoogleCloudMessagingManager.HostToken = "host-device-token";
			Scenes.RegisterAll();
			Console.WriteLine("[host] first scene: LoadDynamicData");
			Scenes.Boot();
			if (!Run(Scenes.MenuReached, 20f))
			{
				Console.WriteLine("[host] the main menu was not reached");
				return 1;
			}
			Console.WriteLine("[host] main menu reached");
			Run(() => YoyoCaching.yoyoImages.Count > 0, 5f);
			Console.WriteLine("[host] QR unlock after " + RALVENIXDynamicConstants.CareerWinsToUnlockQR
				+ " career wins, car costs " + string.Join(",", RALVENIXDynamicConstants.CarCoinCosts)
				+ ", promo banners cached: " + YoyoCaching.yoyoImages.Count);
			foreach (GameServer.Request r in server.Requests)
				Console.WriteLine("[host] server saw " + r.Method + " " + r.Path + (r.Query.Length > 0 ? "?" + r.Query : ""));
			return Array.IndexOf(args, "--race") < 0 || Race() ? 0 : 1;
		}
		finally
		{
			server.Stop();
		}
	}

	/// <summary>Career stage 1 from the menu's own buttons: Career, Stage1, then the garage's Next.</summary>
	static bool Race()
	{
		foreach (string button in new[] { "Canvas/MainMenu/Career", "Canvas/CareerMenu/Stages/Stage1", "Canvas/GarageMenu/Next" })
		{
			Console.WriteLine("[host] tap " + button);
			Scenes.Tap(button);
			Run(() => false, 1f);
		}
		if (!Run(() => GameLogic.Instance != null, 10f))
		{
			Console.WriteLine("[host] the race scene was not reached");
			return false;
		}
		Run(() => GameLogic.Instance.GameState == GameState.Racing, 10f);
		Run(() => false, 5f);
		Console.WriteLine("[host] " + GameSettings.Instance.mapPath + " " + GameLogic.Instance.GameMode + ": "
			+ GameLogic.Instance.GameState + ", player at " + GameLogic.Instance.PlayerVehicle.transform.position);
		return true;
	}

	static string scene;

	/// <summary>Steps frames (paced a little, so the server's answers arrive) and tells each scene load.</summary>
	static bool Run(Func<bool> done, float seconds)
	{
		return Scenes.StepUntil(done, seconds, () =>
		{
			string now = SceneManager.GetActiveScene().name;
			if (now != scene)
			{
				scene = now;
				Console.WriteLine("[host] scene loaded: " + now);
			}
			Thread.Sleep(4);
		});
	}
}
