using System.Text.Json;
using UnityEngine;

/// <summary>
/// The race being set up, kept across scenes, and the game data (cars, maps, AI driver names)
/// read from Resources/GameData. Made on first use on an object that survives scene loads.
/// </summary>
public class GameSettings : MonoBehaviour
{
	public enum LastEvent
	{
		Menu,
		Career,
		QuickRace,
		Credits
	}

	static GameSettings instance;

	public static GameSettings Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("GameSettings");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<GameSettings>();
				instance.LoadData();
				instance.SetupQuality();
			}
			return instance;
		}
	}

	public GameType GameType;
	public GameMode GameMode;
	/// <summary>
	/// Scene name of the map to race on, also the map's Id.
	/// </summary>
	public string mapPath = "GreenFields";
	public int currentCareerEvent;
	public int laps = 3;
	/// <summary>
	/// Drivers in the race, the player included.
	/// </summary>
	public int NumberOfDrivers = 1;
	public int checkpointAmmount;
	public int targetScore;
	public float difficulty;
	public OpponentsType opponents;
	public int raceTrack;
	/// <summary>
	/// Set before loading the loading scene to go to the menu instead of the map.
	/// </summary>
	public bool loadmenu;
	public int lastMenuImage;

	LastEvent _lastEvent;

	/// <summary>
	/// The last Career or QuickRace event, kept when lastEvent goes back to Menu or Credits.
	/// </summary>
	public LastEvent lastEventForGA;

	public LastEvent lastEvent
	{
		get { return _lastEvent; }
		set
		{
			_lastEvent = value;
			if (value == LastEvent.Career || value == LastEvent.QuickRace)
			{
				lastEventForGA = value;
			}
		}
	}

	/// <summary>
	/// Garage order; the index is the car's index in the economy tables.
	/// </summary>
	public VehicleInfo[] AllVehicle;
	public MapInfo[] AllMaps;
	public DriverInfo[] AllDirverNames;

	public QualityShader ShaderQuality;
	public QualityPosteffect PosteffectQuality;
	public QualityRain RainQuality;
	public QualitySandStorm SandstormQuality;
	public TerrainMeshResolution TerrainQuality;

	public VehicleInfo PlayerVehicle
	{
		get { return AllVehicle[PlayerProfile.Instance.PlayerVehicleIndex]; }
	}

	/// <summary>
	/// The car whose prefab path is id, or null.
	/// </summary>
	public VehicleInfo GetCarByID(string id)
	{
		foreach (VehicleInfo v in AllVehicle)
		{
			if (v.Id == id)
			{
				return v;
			}
		}
		return null;
	}

	/// <summary>
	/// Sets the shader, post effect, rain, sandstorm and terrain levels from the profile's quality.
	/// </summary>
	public void SetupQuality()
	{
		switch (PlayerProfile.Instance.Quality)
		{
			case QualityGame.QG_Low:
				ShaderQuality = QualityShader.QS_Simple;
				PosteffectQuality = QualityPosteffect.QP_None;
				RainQuality = QualityRain.QR_Off;
				SandstormQuality = QualitySandStorm.QS_Off;
				TerrainQuality = TerrainMeshResolution.MESH_2;
				break;
			case QualityGame.QG_Medium:
				ShaderQuality = QualityShader.QS_Full;
				PosteffectQuality = QualityPosteffect.QP_WithoutFlare;
				RainQuality = QualityRain.QR_Simple;
				SandstormQuality = QualitySandStorm.QS_On;
				TerrainQuality = TerrainMeshResolution.MESH_2;
				break;
			default:
				ShaderQuality = QualityShader.QS_Full;
				PosteffectQuality = QualityPosteffect.QP_Full;
				RainQuality = QualityRain.QR_Best;
				SandstormQuality = QualitySandStorm.QS_On;
				TerrainQuality = TerrainMeshResolution.ORIGINAL_8;
				break;
		}
	}

	void LoadData()
	{
		JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		using (JsonDocument doc = JsonDocument.Parse(Resources.Load<TextAsset>("GameData").text))
		{
			JsonElement root = doc.RootElement;
			AllVehicle = root.GetProperty("AllVehicle").Deserialize<VehicleInfo[]>(options);
			AllMaps = root.GetProperty("AllMaps").Deserialize<MapInfo[]>(options);
			AllDirverNames = root.GetProperty("AllDirverNames").Deserialize<DriverInfo[]>(options);
		}
	}
}
