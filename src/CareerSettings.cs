using System;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The career: fifty events read from Resources/Career. Each event's opponents are OpponentPlayer
/// components on a child object named after the event. Made on first use on an object that
/// survives scene loads.
/// </summary>
public class CareerSettings : MonoBehaviour
{
	[Serializable]
	public class sCareerEvent
	{
		public string _EventName;
		public GameMode _GameMode;
		/// <summary>
		/// Laps for Race and Knockout (one lap per opponent), 1 for ABRace.
		/// </summary>
		public int _Laps;
		/// <summary>
		/// Gates (Jam) or items (Collector) to reach.
		/// </summary>
		public int _CheckPointAmmount;
		/// <summary>
		/// 0 to 2; the race uses three times this, as the quick-race leagues use 0, 3 and 6.
		/// </summary>
		public float _Difficulty;
		public int _TrackNumber;
		/// <summary>
		/// Scene name of the event's map.
		/// </summary>
		public string _Map;
		public OpponentPlayer[] _Opponents;
		public int EventPrize;
		public float catchupFactor;
	}

	static CareerSettings instance;

	public static CareerSettings Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("CareerSettings");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<CareerSettings>();
				instance.LoadCareer();
			}
			return instance;
		}
	}

	public sCareerEvent[] Career;

	public string GetMap(int eventIndex)
	{
		return Career[eventIndex]._Map;
	}

	void LoadCareer()
	{
		using (JsonDocument doc = JsonDocument.Parse(Resources.Load<TextAsset>("Career").text))
		{
			JsonElement events = doc.RootElement.GetProperty("Career");
			Career = new sCareerEvent[events.GetArrayLength()];
			int i = 0;
			foreach (JsonElement e in events.EnumerateArray())
			{
				sCareerEvent ev = new sCareerEvent();
				ev._EventName = e.GetProperty("EventName").GetString();
				ev._GameMode = (GameMode)Enum.Parse(typeof(GameMode), e.GetProperty("GameMode").GetString());
				ev._Laps = e.GetProperty("Laps").GetInt32();
				ev._CheckPointAmmount = e.GetProperty("CheckPointAmmount").GetInt32();
				ev._Difficulty = e.GetProperty("Difficulty").GetSingle();
				ev._TrackNumber = e.GetProperty("TrackNumber").GetInt32();
				ev._Map = e.GetProperty("Map").GetString();
				ev.EventPrize = e.GetProperty("EventPrize").GetInt32();
				ev.catchupFactor = e.GetProperty("catchupFactor").GetSingle();

				// Each opponent is [car, AI difficulty], e.g. ["Pickup", 2].
				GameObject holder = new GameObject(ev._EventName);
				holder.transform.parent = transform;
				JsonElement opponents = e.GetProperty("Opponents");
				ev._Opponents = new OpponentPlayer[opponents.GetArrayLength()];
				int j = 0;
				foreach (JsonElement o in opponents.EnumerateArray())
				{
					OpponentPlayer op = holder.AddComponent<OpponentPlayer>();
					op.Vehicle = (OpponentPlayer.eCars)Enum.Parse(typeof(OpponentPlayer.eCars), o[0].GetString());
					op.AIDifficulty = o[1].GetInt32();
					ev._Opponents[j++] = op;
				}
				Career[i++] = ev;
			}
		}
	}
}
