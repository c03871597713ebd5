using UnityEngine;

/// <summary>
/// Free ride: the player drives about the map with no goal and no end; the game runs until
/// the player leaves through the pause menu.
/// </summary>
public class GameModeFreeRide : MonoBehaviour {

	public Transform[] Checkpoints;

	public void OnGameStateChanged(GameState state) {
		if (state != GameState.Starting)
			return;
		foreach (Driver d in GameLogic.Instance.vehicles) {
			d.isRacing = true;
			d.Target = null;
			d.RacePosition = 1;
		}
	}
}
