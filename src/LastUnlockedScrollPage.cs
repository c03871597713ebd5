/*
 * On enable, reads the unlocked-stage value for the career or the chosen quick-race league, and a
 * quarter second later snaps the scroll view to the matching page; disabling resets the page and
 * stops a pending snap.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI.Extensions;

public class LastUnlockedScrollPage : MonoBehaviour
{
	public ScrollSnap scrollSnap;
	public GameType type;

	public RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague league;

	private void OnEnable()
	{
		int idx = 0;
		switch (type)
		{
			case GameType.Career:
				idx = PlayerProfile.Instance.CareerStageUnlocked;
				break;
			case GameType.QUickRace:
				switch (league)
				{
					case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.BeginnerLeague:
						idx = RALVENIXQuickRaceSelection.BLStageUnlocked;
						break;
					case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.MediumLeague:
						idx = RALVENIXQuickRaceSelection.MLStageUnlocked;
						break;
					case RALVENIXQuickRaceSelection.RALVENIXQuickRaceLeague.ProLeague:
						idx = RALVENIXQuickRaceSelection.PLStageUnlocked;
						break;
					default:
						break;
				}
				break;
		}
		// Integer division by six gives the page, so stage 13 maps to page 13 / 6 = 2; an
		// unmatched type or league leaves page 0.
		StartCoroutine(ScrollTo(idx / 6));
	}

	private void OnDisable()
	{
		try
		{
			if (scrollSnap)
			{
				scrollSnap.ResetPage();
			}
		}
		catch (System.NullReferenceException) { }
		StopAllCoroutines();
	}

	private IEnumerator ScrollTo(int idx)
	{
		yield return new WaitForSecondsRealtime(0.25f);
		if (scrollSnap.gameObject.activeInHierarchy)
		{
			scrollSnap.ChangePage(idx);
		}
	}
}
