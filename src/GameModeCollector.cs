using UnityEngine;
using System.Linq;

/// <summary>
/// Collector: items lie about the map; a driver driving into one picks it up for itemScore and
/// the item is gone until the next start. Every driver heads for the nearest item left, a
/// computer driver for one no other computer driver is after (Collectible.nearestAI). The game
/// ends when a driver has picked up itemAmmount items or none is left; drivers are ranked by
/// score, equal scores by who reached it first (lastPickupTime).
/// </summary>
public class GameModeCollector : GameModeBase {

	public Transform[] Checkpoints;
	public int itemAmmount;
	public int itemScore;

	Collectible[] items;

	protected override void Setup() {
		if (items == null) {
			items = new Collectible[Checkpoints.Length];
			for (int i = 0; i < Checkpoints.Length; ++i) {
				items[i] = Checkpoints[i].GetComponentInChildren<Collectible>();
				items[i].CollectibleHandler += OnItem;
			}
		}
		for (int i = 0; i < items.Length; ++i) {
			Checkpoints[i].gameObject.SetActive(true);
			items[i].nearestAI = null;
		}
		UpdateDrivers();
	}

	void OnItem(object sender, Driver driver) {
		int i = System.Array.IndexOf(items, (Collectible)sender);
		// Items count only while the race runs, and each only once.
		if (GameLogic.Instance.GameState != GameState.Racing || !driver.isRacing || !Checkpoints[i].gameObject.activeSelf)
			return;
		Checkpoints[i].gameObject.SetActive(false);
		driver.Score += itemScore;
		driver.lastPickupTime = RaceTime;
		bool itemsLeft = Checkpoints.Any(c => c.gameObject.activeSelf);
		if (driver.Score >= itemAmmount * itemScore || !itemsLeft) {
			driver.time = driver.lastPickupTime;
			GameLogic.Instance.finished.Add(driver);
			GameLogic.Instance.GameOver();
		}
	}

	/// <summary>
	/// Points every driver at the nearest item left, and ranks them.
	/// </summary>
	protected override void UpdateDrivers() {
		foreach (Driver d in Vehicles) {
			bool computer = d.getType() == DriverType.Computer;
			Transform best = Nearest(d, computer);
			if (best == null && computer)
				best = Nearest(d, false);
			if (computer) {
				for (int i = 0; i < items.Length; ++i) {
					if (items[i].nearestAI == d)
						items[i].nearestAI = null;
					if (Checkpoints[i] == best)
						items[i].nearestAI = d;
				}
			}
			d.Target = best;
		}

		RankByScore();
	}

	Transform Nearest(Driver d, bool unclaimed) {
		Transform best = null;
		float bestDistance = float.MaxValue;
		for (int i = 0; i < items.Length; ++i) {
			if (!Checkpoints[i].gameObject.activeSelf || (unclaimed && items[i].nearestAI != null && items[i].nearestAI != d))
				continue;
			float distance = Vector3.Distance(d.transform.position, Checkpoints[i].position);
			if (distance < bestDistance) {
				bestDistance = distance;
				best = Checkpoints[i];
			}
		}
		return best;
	}
}
