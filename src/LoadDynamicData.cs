/*
 * Bootstraps the app: it persists across scenes, starts loading IntroScene at once, tags the user
 * as new or returning, and, when online, fetches remote settings into RALVENIXDynamicConstants. An
 * init request supplies timers, flags, daily reward and store settings, plus the URL of a second
 * economy file with car prices, store packs and per-race coin rewards. Promo images then download
 * in their own coroutine into YoyoCaching. A download error leaves that part at its built-in
 * defaults, and the pause and quit callbacks push session coin totals as user properties.
 */
using System.Collections;
using System.Globalization;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadDynamicData : MonoBehaviour
{
	private void Awake()
	{
		// Kept alive across the scene change it starts next, so the downloads in Start keep
		// running after IntroScene replaces the current scene.
		DontDestroyOnLoad(gameObject);
		LoadIntroScene();
	}


	private IEnumerator Start()
	{
		// YouAreOld reads false until set here, so only the first run sets it along with
		// UnlockOlderCar and logs a new-user install event; later runs log as updated users.
		if (!Prime31.P31Prefs.getBool("YouAreOld"))
		{
			RALVENIXAnalyticsHelper.LogEvent("New Users");
			Prime31.P31Prefs.setBool("YouAreOld", true);
			Prime31.P31Prefs.setBool("UnlockOlderCar", true);

			Debug.Log("NEW USER");
			RALVENIXAnalyticsHelper.LogEvent("Install Date", "NEW USER",
			  RALVENIXHelper.GetCurrentDate(), 1);
		}
		else
		{
			RALVENIXAnalyticsHelper.LogEvent("Install Date", "Updated User",
			  RALVENIXHelper.GetCurrentDate(), 1);
		}
		//LOAD GLOBAL VARIABLES
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			WWW www_dynData = new WWW("https://s01.game-backend.example/games/init?game_id=hill_car_racing_android_1_2");
			yield return www_dynData;
			// A failed init request ends the coroutine before PlayerPrefs.Save, leaving every
			// remote value at its default.
			if (!string.IsNullOrEmpty(www_dynData.error))
			{
				yield break;
			}
			else
			{
				//Load Settings
				Debug.Log("JSON Loaded: " + www_dynData.text);
				JSONNode json_root = JSON.Parse(www_dynData.text);
				int parsed;
				// TryParse keeps the current timer when the field is missing or not a whole
				// number.
				if (int.TryParse(json_root["result"]["interstitial_timer"].Value, out parsed))
				{
					RALVENIXDynamicConstants.InterstitialTimerSeconds = parsed;
				}
				Debug.Log("INTERSTIT:" + RALVENIXDynamicConstants.InterstitialTimerSeconds);

				JSONNode extras = json_root["result"]["extras"];
				JSONNode latestVersion = extras["latest_version"];
				JSONNode gp = extras["grace_plays"];
				JSONNode careerwins2unlockqr = extras["career_wins_to_unlock_qr"];
				// Both optional fields override their constants only when present and non-empty;
				// ingame_banner counts as enabled only when it equals 1.
				if (null != careerwins2unlockqr && !string.IsNullOrEmpty(careerwins2unlockqr.Value))
				{
					RALVENIXDynamicConstants.CareerWinsToUnlockQR = careerwins2unlockqr.AsInt;
				}

				JSONNode ingameBanner = extras["ingame_banner"];
				if (null != ingameBanner && !string.IsNullOrEmpty(ingameBanner.Value))
				{
					RALVENIXDynamicConstants.InGameBannerEnabled = ingameBanner.AsInt == 1;
				}
				if (null != latestVersion)
				{
					// Read with the invariant culture, so the dot is the decimal mark on every device.
					RALVENIXHelper.LatestAppVersion = float.Parse(latestVersion.Value, CultureInfo.InvariantCulture);
				}

				// These fields are required: int.Parse throws on a missing, empty or non-numeric
				// value, which ends the coroutine and skips the economy, promos and Save.
				RALVENIXDynamicConstants.BaseDR = int.Parse(extras["dailyreward_base"].Value.Trim());
				RALVENIXDynamicConstants.DRIncrement = int.Parse(extras["dailyreward_daily_addition"].Value.Trim());

				RALVENIXDynamicConstants.GRACEPLAYS = int.Parse(gp.Value.Trim());
				Debug.Log("GP is: " + RALVENIXDynamicConstants.GRACEPLAYS);

				JSONNode storeOrder = extras["store_order"];
				RALVENIXDynamicConstants.StoreOrderJSON = storeOrder.ToString();

				//Load Economy
				string dynDataURL = json_root["result"]["extras"]["level_dynamic_data_url"].Value.Trim();
				Debug.Log("The URL is" + dynDataURL);
				WWW www_econData = new WWW(dynDataURL);
				yield return www_econData;
				if (!string.IsNullOrEmpty(www_econData.error))
				{
					// Economy defaults stay; the promos below and PlayerPrefs.Save do not need them.
					Debug.Log("www_econData error: " + www_econData.error);
				}
				else
				{
					JSONNode json_root_econ = JSON.Parse(www_econData.text);
					JSONNode coinRewards = json_root_econ["level_coin_rewards"];
					JSONNode carsEconomy = json_root_econ["cars_economy"];
					JSONNode storeEconomy = json_root_econ["store_economy"];
					// Six cars, indexed from 0 while the keys count from 1: car_1_coin_cost lands
					// in carCosts[0].
					int[] carCosts = new int[6];
					float[] carDollarCosts = new float[6];

					for (int i = 1; i <= 6; i++)
					{
						carCosts[i - 1] = int.Parse(carsEconomy["car_" + i + "_coin_cost"].Value.Trim());
					}
					for (int i = 1; i <= 6; i++)
					{
						// Invariant culture reads a cost such as 1.99 as one point nine nine even
						// on devices where the comma is the decimal mark.
						carDollarCosts[i - 1] = float.Parse(carsEconomy["car_" + i + "_dollar_cost"].Value.Trim(), CultureInfo.InvariantCulture);
					}

					RALVENIXDynamicConstants.CarCoinCosts = carCosts;
					RALVENIXDynamicConstants.CarDollarCosts = carDollarCosts;

					RALVENIXDynamicConstants.RemoveAdsDollarCost = float.Parse(storeEconomy["store_remove_ads_dollar_cost"].Value, CultureInfo.InvariantCulture);
					RALVENIXDynamicConstants.ComboDollarCost = float.Parse(storeEconomy["store_combo_dollar_cost"].Value, CultureInfo.InvariantCulture);
					RALVENIXDynamicConstants.Coinpack1DollarCost = float.Parse(storeEconomy["store_coin_pack_1_dollar_cost"].Value, CultureInfo.InvariantCulture);
					RALVENIXDynamicConstants.Coinpack1Value = int.Parse(storeEconomy["store_coin_pack_1_coin_value"].Value);
					RALVENIXDynamicConstants.Coinpack2DollarCost = float.Parse(storeEconomy["store_coin_pack_2_dollar_cost"].Value, CultureInfo.InvariantCulture);
					RALVENIXDynamicConstants.Coinpack2Value = int.Parse(storeEconomy["store_coin_pack_2_coin_value"].Value);
					RALVENIXDynamicConstants.Coinpack3DollarCost = float.Parse(storeEconomy["store_coin_pack_3_dollar_cost"].Value, CultureInfo.InvariantCulture);
					RALVENIXDynamicConstants.Coinpack3Value = int.Parse(storeEconomy["store_coin_pack_3_coin_value"].Value);

					// Each career_race_N entry is an array whose items 0, 1 and 2 give the 1st,
					// 2nd and 3rd place rewards for race N, stored at index N - 1 across 50 races.
					int[] careerRaceRewards_1st = new int[50];
					int[] careerRaceRewards_2nd = new int[50];
					int[] careerRaceRewards_3rd = new int[50];
					for (int i = 1; i <= 50; i++)
					{
						careerRaceRewards_1st[i - 1] = int.Parse(coinRewards["career_race_" + i][0].Value.Trim());
						careerRaceRewards_2nd[i - 1] = int.Parse(coinRewards["career_race_" + i][1].Value.Trim());
						careerRaceRewards_3rd[i - 1] = int.Parse(coinRewards["career_race_" + i][2].Value.Trim());
					}
					RALVENIXDynamicConstants.CareerRewardCoins1stPlace = careerRaceRewards_1st;
					RALVENIXDynamicConstants.CareerRewardCoins2ndPlace = careerRaceRewards_2nd;
					RALVENIXDynamicConstants.CareerRewardCoins3rdPlace = careerRaceRewards_3rd;


					// The quick-race leagues follow the same layout with 8, 12 and 11 races under
					// the qr_bl_, qr_ml_ and qr_pl_ keys.
					int[] QRBLRewards_1st = new int[8];
					int[] QRBLRewards_2nd = new int[8];
					int[] QRBLRewards_3rd = new int[8];
					for (int i = 1; i <= 8; i++)
					{
						QRBLRewards_1st[i - 1] = int.Parse(coinRewards["qr_bl_" + i][0].Value.Trim());
						QRBLRewards_2nd[i - 1] = int.Parse(coinRewards["qr_bl_" + i][1].Value.Trim());
						QRBLRewards_3rd[i - 1] = int.Parse(coinRewards["qr_bl_" + i][2].Value.Trim());
					}
					RALVENIXDynamicConstants.QRBLRewardCoins1stPlace = QRBLRewards_1st;
					RALVENIXDynamicConstants.QRBLRewardCoins2ndPlace = QRBLRewards_2nd;
					RALVENIXDynamicConstants.QRBLRewardCoins3rdPlace = QRBLRewards_3rd;
					int[] QRMLRewards_1st = new int[12];
					int[] QRMLRewards_2nd = new int[12];
					int[] QRMLRewards_3rd = new int[12];
					for (int i = 1; i <= 12; i++)
					{
						QRMLRewards_1st[i - 1] = int.Parse(coinRewards["qr_ml_" + i][0].Value.Trim());
						QRMLRewards_2nd[i - 1] = int.Parse(coinRewards["qr_ml_" + i][1].Value.Trim());
						QRMLRewards_3rd[i - 1] = int.Parse(coinRewards["qr_ml_" + i][2].Value.Trim());
					}
					RALVENIXDynamicConstants.QRMLRewardCoins1stPlace = QRMLRewards_1st;
					RALVENIXDynamicConstants.QRMLRewardCoins2ndPlace = QRMLRewards_2nd;
					RALVENIXDynamicConstants.QRMLRewardCoins3rdPlace = QRMLRewards_3rd;
					int[] QRPLRewards_1st = new int[11];
					int[] QRPLRewards_2nd = new int[11];
					int[] QRPLRewards_3rd = new int[11];
					for (int i = 1; i <= 11; i++)
					{
						QRPLRewards_1st[i - 1] = int.Parse(coinRewards["qr_pl_" + i][0].Value.Trim());
						QRPLRewards_2nd[i - 1] = int.Parse(coinRewards["qr_pl_" + i][1].Value.Trim());
						QRPLRewards_3rd[i - 1] = int.Parse(coinRewards["qr_pl_" + i][2].Value.Trim());
					}
					RALVENIXDynamicConstants.QRPLRewardCoins1stPlace = QRPLRewards_1st;
					RALVENIXDynamicConstants.QRPLRewardCoins2ndPlace = QRPLRewards_2nd;
					RALVENIXDynamicConstants.QRPLRewardCoins3rdPlace = QRPLRewards_3rd;
				}

				//Load YOYO
				JSONNode result = json_root["result"];
				// Started as its own coroutine, so image downloads carry on after this method
				// reaches Save and returns.
				StartCoroutine(CacheYoYos(result));
			}

			// Runs only on the online path after a successful init request, once promo caching has
			// started but before it finishes.
			PlayerPrefs.Save();
		}
	}

	private IEnumerator CacheYoYos(JSONNode result)
	{
		// Promo entries are looked up by 1-based string keys "1" to "Count", while the PlayerPrefs
		// keys and the loop index count from 0.
		JSONNode yoyo = result["ingame_multi_promo"];
		if (null != yoyo)
		{
			for (int i = 0; i < yoyo.Count; i++)
			{
				JSONNode yoyoEntry = yoyo[(i + 1).ToString()];
				// An entry is downloaded only if the ToString() text of its image_url node differs
				// from the string stored under yoyo_image_url plus its index.
				if (null != yoyoEntry
				    &&
				    PlayerPrefs.GetString("yoyo_image_url" + i) != yoyoEntry["image_url"].ToString())
				{
					Debug.Log("No error " + i);
					Debug.Log("Image URL: " + yoyoEntry["image_url"].ToString());
					PlayerPrefs.SetString("yoyoimageurl", yoyoEntry["image_url"].Value);
					Debug.Log("Click URL : " + yoyoEntry["click_url"].ToString());
					WWW www_yoyoImage = new WWW(yoyoEntry["image_url"].Value);
					yield return www_yoyoImage;

					// A failed image adds nothing, so the three YoyoCaching lists stay aligned by
					// position across successful entries only.
					if (!string.IsNullOrEmpty(www_yoyoImage.error))
					{
						Debug.Log("www_yoyoImage error: " + www_yoyoImage.error);
						yield return null;
					}
					else
					{
						Texture2D texture = www_yoyoImage.texture;
						YoyoCaching.yoyoImages.Add(Sprite.Create(
							texture,
							new Rect(0, 0, texture.width, texture.height),
							Vector2.one * 0.5f)
						  );
						YoyoCaching.clickURLs.Add(yoyoEntry["click_url"].Value.Trim());
						YoyoCaching.campaigns.Add(yoyoEntry["campaign"].Value.FormatForFirebase());
					}
				}
				else
				{
					Debug.Log("No new YOYO available");
				}
			}
		}
	}

	private void LoadIntroScene()
	{
		SceneManager.LoadSceneAsync("IntroScene");
	}

	void OnApplicationFocus(bool hasFocus)
	{
		if (hasFocus)
		{
		}
	}

	void OnApplicationQuit()
	{
		SendFirebaseSessionEndProperties();
	}

	/// <summary>
	/// Sent on both pause and quit, so the totals are pushed each time the app goes to the
	/// background as well as at exit.
	/// </summary>
	private static void SendFirebaseSessionEndProperties()
	{
		RALVENIXAnalyticsHelper.SetFirebaseUserProperty("total_coins_earned", RALVENIXHelper.sessionCoinsEarned);
		RALVENIXAnalyticsHelper.SetFirebaseUserProperty("total_coins_spent", RALVENIXHelper.sessionCoinsSpent);
	}

	private void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			SendFirebaseSessionEndProperties();
		}
	}
}
