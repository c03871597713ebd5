using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the in-race standings: the driver's name and its gap or score in the Text
/// children "Name" and "Value", the player's row in yellow, and the "Stars"
/// child's first stars shown (none for a negative count).
/// </summary>
public class PositionLabel : MonoBehaviour {

	public void SetValues(string name, string value, bool isPlayer, int stars) {
		SetText(transform, "Name", name, isPlayer);
		SetText(transform, "Value", value, isPlayer);
		ShowStars(transform, stars);
	}

	public static void SetText(Transform row, string child, string value, bool isPlayer) {
		Transform t = row.Find(child);
		Text text = t != null ? t.GetComponent<Text>() : null;
		if (text != null) {
			text.text = value;
			text.color = isPlayer ? Color.yellow : Color.white;
		}
	}

	public static void ShowStars(Transform row, int stars) {
		Transform holder = row.Find("Stars");
		if (holder == null)
			return;
		holder.gameObject.SetActive(stars > 0);
		for (int i = 0; i < holder.childCount; ++i)
			holder.GetChild(i).gameObject.SetActive(i < stars);
	}
}
