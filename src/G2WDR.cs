using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Daily reward panel (this object, hidden until shown). One claim per calendar day for up to
/// 30 days; day n (counting from 0) pays BaseDR + n * DRIncrement coins. Progress is kept in
/// PlayerPrefs. While the panel is up, Escape handling elsewhere is paused (ignoreEscape, shared
/// by every popup).
/// </summary>
public class G2WDR : MonoBehaviour
{
	public static bool ignoreEscape;
	public static G2WDR Instance;

	public const int MaxDays = 30;
	const string DaysKey = "DR_CLAIMED_DAYS";
	const string DateKey = "DR_LAST_CLAIM_DATE";

	public Text dayLabel;
	public Text rewardLabel;

	GameObject caller;

	public static bool isRewardAvailable
	{
		get { return ClaimedDays < MaxDays && PlayerPrefs.GetString(DateKey, string.Empty) != Today; }
	}

	// Days claimed so far.
	public int lastClaimedDay
	{
		get { return ClaimedDays; }
	}

	static int ClaimedDays
	{
		get { return PlayerPrefs.GetInt(DaysKey, 0); }
	}

	static string Today
	{
		get { return DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture); }
	}

	static int NextReward
	{
		get { return RALVENIXDynamicConstants.BaseDR + RALVENIXDynamicConstants.DRIncrement * ClaimedDays; }
	}

	void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Opens the panel; caller gets an UpdateBlipStatus message when it closes.
	/// </summary>
	public void ShowDRUI(GameObject caller)
	{
		this.caller = caller;
		ignoreEscape = true;
		if (isRewardAvailable)
		{
			dayLabel.text = "DAY " + (ClaimedDays + 1);
			rewardLabel.text = NextReward.ToString();
		}
		else
		{
			dayLabel.text = "DAY " + ClaimedDays;
			rewardLabel.text = ClaimedDays < MaxDays ? "COME BACK TOMORROW" : "ALL REWARDS CLAIMED";
		}
		gameObject.SetActive(true);
	}

	/// <summary>
	/// The panel's button: pays today's reward if it is still due, then closes the panel.
	/// </summary>
	public void OnClaim()
	{
		if (isRewardAvailable)
		{
			int reward = NextReward;
			PlayerProfile.Instance.Coins += reward;
			RALVENIXHelper.EarnedCoins += reward;
			PlayerPrefs.SetInt(DaysKey, ClaimedDays + 1);
			PlayerPrefs.SetString(DateKey, Today);
			PlayerProfile.Instance.Save();
			PlayerPrefs.Save();
		}
		gameObject.SetActive(false);
		ignoreEscape = false;
		if (caller != null)
			caller.SendMessage("UpdateBlipStatus");
	}
}
