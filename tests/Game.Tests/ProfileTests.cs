/*
 * Checks that a PlayerProfile's coins, purchases, stars, paint choices and career rewards come
 * back intact when Save is followed by Load into a fresh instance, and that a new profile owns
 * only the first car, paint and map. One test serves JSON from a local HTTP listener to a
 * LoadDynamicData component, then checks which RALVENIXDynamicConstants were overwritten and which
 * kept their defaults. Another checks that Encrypt and Decrypt round-trip text. Each test begins
 * with TestGame.Reset.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;
using League = RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague;

// Profile save/load, unlocks, stars, Encrypt/Decrypt, and the boot's optional dynamic-data keys.
public class ProfileTests
{
	[Fact]
	public void ProfileKeepsCoinsUnlocksStarsAndPaintsAcrossSaveAndLoad()
	{
		TestGame.Reset();
		TestGame.StampFirstLaunch();
		PlayerProfile p = new PlayerProfile();
		p.Load();
		// 20000 coins cover both purchases below, and each successful unlock is expected to deduct
		// its price.
		p.Coins = 20000;
		Assert.True(p.UnlockCar(1));
		Assert.True(p.UnlockPaintJob(1, 2));
		p.SetStarForQR(League.MediumLeague, 3, 2);
		p.LastPainted[1] = 2;
		p.SetRewardForCareerEvent(0, 3);
		p.Save();

		PlayerProfile q = new PlayerProfile();
		q.Load();
		// The expected balance assumes car 1 costs 5000 and paint job 2 of car 1 costs 1000, so
		// 20000 - 5000 - 1000 = 14000.
		Assert.Equal(20000 - 5000 - 1000, q.Coins);
		Assert.True(q.IsCarUnlocked(1));
		Assert.False(q.IsCarUnlocked(2));
		// A bought paint is recorded in UnlockedContent by its thumbnail path, as the next test
		// also checks for the first paint's Thumb.
		Assert.Contains("Vehicles/CustomPickup/paint_thumb03", q.UnlockedContent);
		Assert.Equal(2, q.GetStarForQR(League.MediumLeague, 3));
		Assert.Equal(2, q.LastPainted[1]);
		Assert.Equal(3, q.GetRewardForCareerEvent(0));
	}

	[Fact]
	public void NewProfileOwnsOnlyTheFirstCarPaintAndMap()
	{
		TestGame.Reset();
		PlayerProfile p = new PlayerProfile();
		p.Load();
		Assert.True(p.IsCarUnlocked(0));
		Assert.False(p.IsCarUnlocked(1));
		// Too few coins: nothing is bought or spent.
		p.Coins = 400;
		Assert.False(p.UnlockCar(1));
		Assert.False(p.UnlockPaintJob(0, 1));
		// Both failed purchases must leave the 400 coins untouched.
		Assert.Equal(400, p.Coins);
		Assert.Contains(GameSettings.Instance.AllVehicle[0].paints[0].Thumb, p.UnlockedContent);
		Assert.Contains(GameSettings.Instance.AllMaps[0].Id, p.UnlockedContent);
	}

	// games/init without its optional keys, and a full economy document.
	static string Answer(string path)
	{
		// The answer depends on the request path: /games/init gets the extras object, whose
		// level_dynamic_data_url the loader is expected to follow, and any other path gets the
		// economy document.
		if (path.EndsWith("/games/init"))
		{
			// grace_plays, dailyreward_base and the padded " 300 " all arrive as strings, and the
			// asserts expect 4, 700 and 300, so the padding has to be tolerated.
			return "{\"result\":{\"extras\":{\"grace_plays\":\"4\",\"dailyreward_base\":\"700\",\"dailyreward_daily_addition\":\" 300 \","
				+ "\"store_order\":{\"coinpack1\":1},\"level_dynamic_data_url\":\"https://backend.example/games/level-data\"}}}";
		}
		// rows(prefix, n) makes n keys, prefix1 to prefixn, each holding ["900","500","100"]. For
		// example, rows("qr_pl_", 11) ends with qr_pl_11, whose 500 is read back as
		// QRPLRewardCoins2ndPlace[10].
		Func<string, int, string> rows = (prefix, n) => string.Join(",", Enumerable.Range(1, n).Select(i => "\"" + prefix + i + "\":[\"900\",\"500\",\"100\"]"));
		// car_i_coin_cost is i * 1000, so cars 1 to 6 cost 1000 to 6000, which matches the
		// CarCoinCosts assertion.
		string cars = string.Join(",", Enumerable.Range(1, 6).Select(i => "\"car_" + i + "_coin_cost\":\"" + i * 1000 + "\",\"car_" + i + "_dollar_cost\":\"1.5\""));
		// Every store key gets the value "2", and nothing below asserts on it.
		string store = string.Join(",", new[] { "remove_ads_dollar_cost", "combo_dollar_cost", "coin_pack_1_dollar_cost", "coin_pack_1_coin_value",
			"coin_pack_2_dollar_cost", "coin_pack_2_coin_value", "coin_pack_3_dollar_cost", "coin_pack_3_coin_value" }.Select(k => "\"store_" + k + "\":\"2\""));
		return "{\"level_coin_rewards\":{" + rows("career_race_", 50) + "," + rows("qr_bl_", 8) + "," + rows("qr_ml_", 12) + "," + rows("qr_pl_", 11)
			+ "},\"cars_economy\":{" + cars + "},\"store_economy\":{" + store + "}}";
	}

	[Fact]
	public void DynamicDataAppliesPresentKeysAndKeepsDefaultsForMissingOnes()
	{
		TestGame.Reset();
		EngineHost.RegisterScene("IntroScene", () => { });
		HttpListener server = new HttpListener();
		// Binding to port 0 lets the system pick a free port, and the listener is stopped at once
		// so HttpListener can claim the same number.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		// GetContext blocks until a request arrives. server.Stop in the finally block makes it
		// throw, and the empty catch turns that into the end of this worker.
		ThreadPool.QueueUserWorkItem(_ =>
		{
			try
			{
				while (true)
				{
					HttpListenerContext c = server.GetContext();
					byte[] body = Encoding.UTF8.GetBytes(Answer(c.Request.Url.AbsolutePath));
					c.Response.OutputStream.Write(body, 0, body.Length);
					c.Response.Close();
				}
			}
			catch (Exception) { }
		});
		string old = Environment.GetEnvironmentVariable("WWW_REDIRECT_URL");
		// The game's requests are pointed at the local server, and the previous value is restored
		// afterwards.
		Environment.SetEnvironmentVariable("WWW_REDIRECT_URL", "http://127.0.0.1:" + port);
		try
		{
			new GameObject("loader").AddComponent<LoadDynamicData>();
			// The engine is stepped up to 500 times, 10 ms apart (about five seconds), and the
			// loop stops once career row 50 (index 49) has set its first-place reward to 900.
			for (int i = 0; i < 500 && RALVENIXDynamicConstants.CareerRewardCoins1stPlace[49] != 900; i++)
			{
				EngineHost.Step();
				Thread.Sleep(10);
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("WWW_REDIRECT_URL", old);
			server.Stop();
		}
		Assert.Equal(700, RALVENIXDynamicConstants.BaseDR);
		Assert.Equal(300, RALVENIXDynamicConstants.DRIncrement);
		Assert.Equal(4, RALVENIXDynamicConstants.GRACEPLAYS);
		Assert.Equal(new[] { 1000, 2000, 3000, 4000, 5000, 6000 }, RALVENIXDynamicConstants.CarCoinCosts);
		Assert.Equal(500, RALVENIXDynamicConstants.QRPLRewardCoins2ndPlace[10]);
		// Missing keys leave the defaults.
		Assert.Equal(60, RALVENIXDynamicConstants.InterstitialTimerSeconds);
		Assert.Equal(15, RALVENIXDynamicConstants.CareerWinsToUnlockQR);
		Assert.True(RALVENIXDynamicConstants.InGameBannerEnabled);
	}

	[Fact]
	public void EncryptHidesTheTextAndDecryptGivesItBackButRejectsOtherText()
	{
		TestGame.Reset();
		string secret = PlayerProfile.Encrypt("coins=12345");
		Assert.DoesNotContain("12345", secret);
		Assert.Equal("coins=12345", PlayerProfile.Decrypt(secret));
		// Input that is not base64 is expected to fail with FormatException.
		Assert.Throws<FormatException>(() => PlayerProfile.Decrypt("not base64!"));
	}
}
