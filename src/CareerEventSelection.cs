using UnityEngine;

/// <summary>
/// Career menu: a stage button calls OnSelectEvent, which writes that event into GameSettings
/// and shows the next menu, as the quick-race selection does for a race.
/// </summary>
public class CareerEventSelection : MonoBehaviour
{
	public MenuLogic m;
	public GameObject g;

	/// <summary>
	/// eventNumInt is one-based: stage 1 is Career[0].
	/// </summary>
	public void OnSelectEvent(int eventNumInt)
	{
		int index = eventNumInt - 1;
		// Only stages up to the furthest unlocked one can be raced.
		if (index < 0 || index >= CareerSettings.Instance.Career.Length || index > PlayerProfile.Instance.CareerStageUnlocked)
		{
			return;
		}

		if (RALVENIXDynamicConstants.ftue_tap_level_career == 0)
		{
			RALVENIXDynamicConstants.ftue_tap_level_career = 1;
			RALVENIXAnalyticsHelper.LogFirebaseEvent("ftue_tap_level", new object[] { "chapter_name", "career", "chapter_played", eventNumInt.ToString() });
		}

		// The same set-up GameLogic.OnNextLevel makes for the next event.
		CareerSettings.sCareerEvent career = CareerSettings.Instance.Career[index];
		GameSettings.Instance.GameType = GameType.Career;
		GameSettings.Instance.lastEvent = GameSettings.LastEvent.Career;
		GameSettings.Instance.GameMode = career._GameMode;
		PlayerProfile.Instance.LastPlayedCareerLevel = GameSettings.Instance.currentCareerEvent = index;
		GameSettings.Instance.difficulty = career._Difficulty * 3.0f;
		GameSettings.Instance.opponents = OpponentsType.Random;
		GameSettings.Instance.NumberOfDrivers = career._Opponents.Length + 1;
		if (career._GameMode == GameMode.Race || career._GameMode == GameMode.Knockout || career._GameMode == GameMode.ABRace)
		{
			GameSettings.Instance.laps = career._Laps;
		}
		else
		{
			GameSettings.Instance.checkpointAmmount = career._CheckPointAmmount;
		}
		GameSettings.Instance.mapPath = CareerSettings.Instance.GetMap(index);
		GameSettings.Instance.raceTrack = career._TrackNumber;

		m.OnShowMenu(g);
	}
}
