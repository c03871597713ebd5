using System;
using System.Collections.Generic;
using System.Globalization;
using Firebase.Analytics;
using UnityEngine;

/// <summary>
/// Analytics front: category/action/label/value events go to the log, named events and user
/// properties go to Firebase Analytics.
/// </summary>
public static class RALVENIXAnalyticsHelper
{
	// Set once the offline grace-play alert has been shown.
	public static bool isGracePlayPopupDisplayed;

	public static void LogEvent(string category, string action = "", string label = "", long value = 0)
	{
		Debug.Log(string.Format("GA: {0} | {1} | {2} | {3}", category, action, label, value));
	}

	// Value without a label, e.g. a time in seconds or a position.
	public static void LogEvent(string category, string action, double value)
	{
		LogEvent(category, action, string.Empty, (long)Math.Round(value));
	}

	/// <summary>
	/// keyValuePairs alternate parameter name and value; whole numbers and fractions keep their
	/// type, anything else is sent as text.
	/// </summary>
	public static void LogFirebaseEvent(string name, params object[] keyValuePairs)
	{
		List<Parameter> parameters = new List<Parameter>();
		for (int i = 0; i + 1 < keyValuePairs.Length; i += 2)
		{
			string key = Convert.ToString(keyValuePairs[i], CultureInfo.InvariantCulture);
			object value = keyValuePairs[i + 1];
			if (value is int || value is long || value is short || value is byte)
				parameters.Add(new Parameter(key, Convert.ToInt64(value)));
			else if (value is float || value is double)
				parameters.Add(new Parameter(key, Convert.ToDouble(value)));
			else
				parameters.Add(new Parameter(key, Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty));
		}
		FirebaseAnalytics.LogEvent(name, parameters.ToArray());
	}

	public static void SetFirebaseUserProperty(string name, object value)
	{
		FirebaseAnalytics.SetUserProperty(name, Convert.ToString(value, CultureInfo.InvariantCulture));
	}

	// First-time-user events are sent once per install.
	public static void LogFTUEEvent(string name, params object[] keyValuePairs)
	{
		if (PlayerPrefs.GetInt("FTUE_" + name, 0) == 1)
			return;
		PlayerPrefs.SetInt("FTUE_" + name, 1);
		PlayerPrefs.Save();
		LogFirebaseEvent(name, keyValuePairs);
	}
}
