/*
 * Opens a store or promo link when its button is clicked, logging analytics events whose set
 * depends on the link type, or, for the more-games case, sets a flag and reloads MenuScene. With
 * no network it opens nothing and calls the no-network handler instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LinkButton : MonoBehaviour
{
	public string URL = "https://play.google.com/store/apps/developer?id=Sample+Studio";
	public string IOS_URL;
	public string ANDROID_URL;
	public string promoStr;
	public LinkType type;
	public int num;

	void Start()
	{
		// Whatever URL held before, clicks open ANDROID_URL with every backslash removed, so a\/b
		// becomes a/b.
		URL = ANDROID_URL;
		URL = URL.Replace("\\", string.Empty);
	}

	public void OnBtnClicked()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			switch (type)
			{
				case LinkType.Default:
					Application.OpenURL(URL);
					break;
				case LinkType.AlsoPlay:
					Application.OpenURL(URL);
					RALVENIXAnalyticsHelper.LogEvent("Cross promotion-" + num, "Image URL", ("" + URL));
					RALVENIXAnalyticsHelper.LogEvent("Cross promotion-" + num, "Session", (RALVENIXHelper.SessionCount.ToString()));
					RALVENIXAnalyticsHelper.LogEvent("Cross promotion-" + num, "Day", (RALVENIXHelper.DAYS_SINCE_FIRST_LAUNCH.ToString()));
					// Items 1 and 3 of the chapter string array are sent as chapter name and
					// level, so the returned array must hold at least four entries.
					RALVENIXAnalyticsHelper.LogFirebaseEvent("also_play_homescreen", new object[]
					{
					"slot", num,
					"campaign", promoStr,
					"days_since_install", RALVENIXHelper.DAYS_SINCE_FIRST_LAUNCH,
					"session", RALVENIXHelper.SessionCount,
					"chapter_name", RALVENIXHelper.GetChapterStringFirebase(GameSettings.Instance.lastEventForGA)[1],
					"level_played", RALVENIXHelper.GetChapterStringFirebase(GameSettings.Instance.lastEventForGA)[3],
					"action", "tap"
					});
					break;
				case LinkType.YoYo:
					Application.OpenURL(URL);
					RALVENIXAnalyticsHelper.LogEvent("Promo Clicked-" + num, "Image URL", ("" + URL));
					RALVENIXAnalyticsHelper.LogEvent("Promo Clicked-" + num, "Session", (RALVENIXHelper.SessionCount.ToString()));
					RALVENIXAnalyticsHelper.LogEvent("Promo Clicked-" + num, "Day", (RALVENIXHelper.DAYS_SINCE_FIRST_LAUNCH.ToString()));

					// Unlike the also-play case, the chapter lookup here is keyed on the current
					// GameType rather than lastEventForGA.
					RALVENIXAnalyticsHelper.LogFirebaseEvent("yoyo_endscreen", new object[]
					{
					"slot", num,
					"campaign", promoStr,
					"days_since_install", RALVENIXHelper.DAYS_SINCE_FIRST_LAUNCH,
					"session", RALVENIXHelper.SessionCount,
					"chapter_name", RALVENIXHelper.GetChapterStringFirebase(GameSettings.Instance.GameType)[1],
					"level_played", RALVENIXHelper.GetChapterStringFirebase(GameSettings.Instance.GameType)[3],
					"action", "tap"
					});
					break;
				case LinkType.MoreGames:
					RALVENIXAnalyticsHelper.LogEvent("More games");
					// The static flag outlives the scene load below, carrying the more-games
					// request into MenuScene.
					MenuLogic.IS_MORE_GAMES_CLICKED = true;
					RALVENIXAnalyticsHelper.LogFirebaseEvent("screen_button_tap", new object[]
					{
						"button_name", "play_more_games",
						"source", "settings"
					});
					SceneManager.LoadScene("MenuScene");
					break;
				default:
					break;

			}
		}
		else
		{
			RALVENIXHelper.NoNetwork();
		}
	}

	public enum LinkType
	{
		Default,
		AlsoPlay,
		YoYo,
		MoreGames
	}
}
