/*
 * Rotates a shared cache of promo sprites, click URLs and campaign names through a LinkButton on
 * an end screen. Start logs a "shown" analytics event for the current slot, then SetNextYoyo
 * applies that slot to the button and advances the static index. The index survives across
 * instances, and all three lists are read with the same index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class YoyoCaching : MonoBehaviour
{
	public LinkButton yoyo;
	/// <summary>
	/// Shared by every instance, so each new end screen continues from where the last one stopped.
	/// </summary>
	private static int currentYoYo;
	public static List<Sprite> yoyoImages = new List<Sprite>();
	public static List<string> clickURLs = new List<string>();
	public static List<string> campaigns = new List<string>();

	public void SetNextYoyo()
	{
		if (YoyoCaching.yoyoImages != null && YoyoCaching.clickURLs != null && YoyoCaching.yoyoImages[YoyoCaching.currentYoYo] != null && YoyoCaching.clickURLs[YoyoCaching.currentYoYo] != null)
		{
			this.yoyo.GetComponent<Image>().sprite = YoyoCaching.yoyoImages[YoyoCaching.currentYoYo];
			this.yoyo.promoStr = YoyoCaching.campaigns[YoyoCaching.currentYoYo];
			this.yoyo.num = YoyoCaching.currentYoYo + 1;
			this.yoyo.ANDROID_URL = YoyoCaching.clickURLs[YoyoCaching.currentYoYo];
			this.yoyo.URL = YoyoCaching.clickURLs[YoyoCaching.currentYoYo];
		}
		YoyoCaching.currentYoYo++;
		// Wraps using the image count: with 3 images, the index runs 0, 1, 2, then back to 0.
		if (YoyoCaching.currentYoYo > YoyoCaching.yoyoImages.Count - 1)
		{
			YoyoCaching.currentYoYo = 0;
		}
	}

	private void Start()
	{
		// Logged before SetNextYoyo advances the index, so the logged slot and campaign match the
		// promo being displayed.
		RALVENIXAnalyticsHelper.LogFirebaseEvent("yoyo_endscreen", new object[]
		{
			"slot",
			YoyoCaching.currentYoYo + 1,
			"campaign",
			YoyoCaching.campaigns[YoyoCaching.currentYoYo],
			"days_since_install",
			RALVENIXHelper.DAYS_SINCE_FIRST_LAUNCH,
			"session",
			RALVENIXHelper.SessionCount,
			"chapter_name",
			RALVENIXHelper.GetChapterStringFirebase(GameSettings.Instance.GameType)[1],
			"level_played",
			RALVENIXHelper.GetChapterStringFirebase(GameSettings.Instance.GameType)[3],
			"action",
			"shown"
		});
		this.SetNextYoyo();
	}
}
