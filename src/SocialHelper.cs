using System;
using UnityEngine;

/// <summary>
/// Achievements through the platform's social service; the player is signed in on first use.
/// </summary>
public class SocialHelper
{
	static SocialHelper instance;

	public static SocialHelper Instance
	{
		get { return instance ?? (instance = new SocialHelper()); }
	}

	public void ShowAchievementsUI()
	{
		SignedIn(() => Social.ShowAchievementsUI());
	}

	public void ReportAchievementProgress(string achievementId, double progress)
	{
		SignedIn(() => Social.ReportProgress(achievementId, progress, success =>
			Debug.Log("Achievement " + achievementId + " " + progress + (success ? " reported" : " not reported"))));
	}

	// Runs action once the local user is authenticated; a failed sign-in drops it.
	void SignedIn(Action action)
	{
		if (Social.localUser.authenticated)
		{
			action();
			return;
		}
		Social.localUser.Authenticate(success =>
		{
			if (success)
				action();
			else
				Debug.Log("Sign-in failed");
		});
	}
}
