/*
 * Runs the intro screen: on load it counts launches and, once per run of the app, the session and
 * first-launch time, then switches to MenuScene after 3.5 seconds or on an earlier GotoMenuScene
 * call, animating a loading label meanwhile. Escape cancels the timed switch and shows an exit
 * alert, whose handlers quit on "Yes", re-arm the timer on any other button, and unsubscribe
 * themselves so each press registers them afresh.
 */
using System;
using System.Collections;
using DG.Tweening;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IntroSceneScript : MonoBehaviour
{
	/// <summary>
	/// Static, so it survives scene reloads and the session is logged once per run of the app even
	/// when this scene loads again.
	/// </summary>
	public static bool sessionCounted;
	public Text lblTapToContinue;

	private bool isLoading;
	private bool isPopupShown;
	private string loading = "LOADING..";

	private void Awake()
	{
		RALVENIXHelper.LaunchCount++;
		string locale = PlayerProfile.Instance.Locale;
		Locale.Load("en");
		if (!sessionCounted)
		{
			sessionCounted = true;

			RALVENIXAnalyticsHelper.LogEvent(
				"Session Count",
				"Session Count",
				(++RALVENIXHelper.SessionCount).ToString()
			);
			// Written only when absent, so the stored UTC tick count keeps marking the first
			// launch seen with these PlayerPrefs.
			if (!PlayerPrefs.HasKey("FIRST_LAUNCHED_ON"))
			{
				PlayerPrefs.SetString(
					"FIRST_LAUNCHED_ON",
					DateTime.UtcNow.Ticks.ToString()
				);
			}
		}
		RALVENIXAdHelper.HideBanner();
		RALVENIXAnalyticsHelper.SetFirebaseUserProperty("total_coins_balance", PlayerProfile.Instance.Coins);
	}

	private void Start()
	{
		Invoke("GotoMenuScene", 3.5f);
	}

	public void GotoMenuScene()
	{
		// The guard turns a second call, such as the timer firing after a tap, into a no-op, and
		// CancelInvoke drops any pending timed call.
		if (isLoading) return;
		isLoading = true;
		CancelInvoke("GotoMenuScene");
		lblTapToContinue.text = loading;
		RALVENIXAnalyticsHelper.LogFirebaseEvent("ftue_intro_screen", new object[]
		{
			"tap", "tap"
		});
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			RALVENIXAnalyticsHelper.LogFirebaseEvent("internet", new object[]
			{
				"status", "off"
			});
		}
		else
		{
			RALVENIXAnalyticsHelper.LogFirebaseEvent("internet", new object[]
			{
				"status", "on"
			});
		}
		RALVENIXAnalyticsHelper.LogFirebaseEvent("app_open", new object[0]);
		StartCoroutine("AnimateLoading");
		StartCoroutine("LoadMenu");
	}

	private IEnumerator AnimateLoading()
	{
		// Adds a dot and folds four dots back to one, so the label cycles "." to "..." every
		// 0.15 seconds until the scene changes.
		while (true)
		{
			loading += ".";
			loading = loading.Replace("....", ".");
			lblTapToContinue.text = loading;
			yield return new WaitForSecondsRealtime(0.15f);
		}
	}

	private IEnumerator LoadMenu()
	{
		yield return SceneManager.LoadSceneAsync("MenuScene");
	}

	private void Update()
	{
		RALVENIXAdHelper.HideBanner();
		// isPopupShown stops repeated Escape presses from stacking alerts and duplicate handler
		// subscriptions until a handler clears it.
		if (!isPopupShown && Input.GetKeyUp(KeyCode.Escape))
		{
			CancelInvoke("GotoMenuScene");
			isPopupShown = true;
			RALVENIXAnalyticsHelper.LogEvent("Exit Popup", "Shown");
			EtceteraAndroidManager.alertButtonClickedEvent += EtceteraAndroidManager_AlertButtonClickedEvent;
			EtceteraAndroidManager.alertCancelledEvent += EtceteraAndroidManager_alertCancelledEvent;
			EtceteraAndroid.showAlert("Exit?", "Are you sure you want to exit the game?", "Yes", "No");
		}
	}

	private void OnDestroy()
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= EtceteraAndroidManager_AlertButtonClickedEvent;
		EtceteraAndroidManager.alertCancelledEvent -= EtceteraAndroidManager_alertCancelledEvent;
	}

	/// <summary>
	/// Dismissing the alert unhooks both handlers but does not re-arm the timer, so the screen
	/// waits for a GotoMenuScene call.
	/// </summary>
	private void EtceteraAndroidManager_alertCancelledEvent()
	{
		EtceteraAndroidManager.alertCancelledEvent -= EtceteraAndroidManager_alertCancelledEvent;
		EtceteraAndroidManager.alertButtonClickedEvent -= EtceteraAndroidManager_AlertButtonClickedEvent;
		isPopupShown = false;
	}

	private void EtceteraAndroidManager_AlertButtonClickedEvent(string buttonText)
	{
		isPopupShown = false;
		EtceteraAndroidManager.alertButtonClickedEvent -= EtceteraAndroidManager_AlertButtonClickedEvent;
		EtceteraAndroidManager.alertCancelledEvent -= EtceteraAndroidManager_alertCancelledEvent;
		RALVENIXAnalyticsHelper.LogEvent("Exit Popup", buttonText);
		if (buttonText == "Yes")
		{
			Application.Quit();
		}
		else
		{
			Invoke("GotoMenuScene", 3.5f);
		}
	}
}
