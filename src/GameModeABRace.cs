using UnityEngine;

/// <summary>
/// A to B race: the checkpoints are passed once in order, from the start at checkpoint 0 to the
/// finish at the last one. Progress (DistanceTraveled) runs from 0 at the start to 1 at the
/// finish; the race ends when the player finishes.
/// </summary>
public class GameModeABRace : GameModeCircuitRace {

	protected override bool IsCircuit { get { return false; } }
}
