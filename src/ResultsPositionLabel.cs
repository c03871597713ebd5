using UnityEngine;

/// <summary>
/// A row of the results table: the Text children "Place", "Name", "Value" (time, score or
/// KO/WINNER) and "Car", the player's row in yellow, and the "Stars" child's first
/// stars shown. In a career event the stars are the event's reward stars, so they show only
/// there; a quick race shows the place alone.
/// </summary>
public class ResultsPositionLabel : MonoBehaviour {

	public void SetValues(string name, string value, string carName, string place, int stars, bool isPlayer, bool isCareer) {
		PositionLabel.SetText(transform, "Place", place, isPlayer);
		PositionLabel.SetText(transform, "Name", name, isPlayer);
		PositionLabel.SetText(transform, "Value", value, isPlayer);
		PositionLabel.SetText(transform, "Car", carName, isPlayer);
		PositionLabel.ShowStars(transform, isCareer ? stars : 0);
	}
}
