using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the in-race standings: the driver's name and its gap or score in the Text
/// children "Name" and "Value", the player's row in the highlight colour, and the "Stars"
/// child's first stars shown (none for a negative count).
/// </summary>
public class PositionLabel : MonoBehaviour {

	public Color normalColor = Color.white;
	public Color playerColor = Color.yellow;

	public void SetValues(string name, string value, bool isPlayer, int stars) {
		Color color = isPlayer ? playerColor : normalColor;
		SetText(transform, "Name", name, color);
		SetText(transform, "Value", value, color);
		ShowStars(transform, stars);
	}

	public static void SetText(Transform row, string child, string value, Color color) {
		Transform t = row.Find(child);
		Text text = t != null ? t.GetComponent<Text>() : null;
		if (text != null) {
			text.text = value;
			text.color = color;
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
