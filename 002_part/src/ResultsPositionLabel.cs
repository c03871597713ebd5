using UnityEngine;

/// <summary>
/// A row of the results table: the Text children "Place", "Name", "Value" (time, score or
/// KO/WINNER) and "Car", the player's row in the highlight colour, and the "Stars" child's first
/// stars shown. In a career event the stars are the event's reward stars, so they show only
/// there; a quick race shows the place alone.
/// </summary>
public class ResultsPositionLabel : MonoBehaviour {

	public Color normalColor = Color.white;
	public Color playerColor = Color.yellow;

	public void SetValues(string name, string value, string carName, string place, int stars, bool isPlayer, bool isCareer) {
		Color color = isPlayer ? playerColor : normalColor;
		PositionLabel.SetText(transform, "Place", place, color);
		PositionLabel.SetText(transform, "Name", name, color);
		PositionLabel.SetText(transform, "Value", value, color);
		PositionLabel.SetText(transform, "Car", carName, color);
		PositionLabel.ShowStars(transform, isCareer ? stars : 0);
	}
}
