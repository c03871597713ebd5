// The host's part, car prefabs: what Unity's Resources/Vehicles prefabs hold. Each car is a root
// with a Rigidbody, a collider and CarControl, a painted "Body" (renderer + TextureChanger) and an
// inactive "CarCamera" child that GameLogic switches on for the player's car.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Resources paths of the car prefabs: the garage's six cars and OpponentPlayer's table.</summary>
	public static readonly string[] CarPaths =
	{
		"Vehicles/Beetle 1", "Vehicles/CustomPickup", "Vehicles/X-Revo", "Vehicles/4x4 Truck",
		"Vehicles/Spieler Buggy", "Vehicles/Custom Beetle", "Vehicles/PeakClimber"
	};

	public static void RegisterPrefabs()
	{
		for (int i = 0; i < CarPaths.Length; i++)
			EngineHost.RegisterPrefab(CarPaths[i], Car(CarPaths[i].Substring(9), 26f + i));
	}

	static GameObject Car(string name, float maxSpeed)
	{
		GameObject car = EngineHost.CreatePrefab(name);
		car.AddComponent<Rigidbody>();
		CapsuleCollider hull = car.AddComponent<CapsuleCollider>();
		hull.radius = 1f;
		hull.height = 4f;
		hull.direction = 2;
		car.AddComponent<CarControl>().maxSpeed = maxSpeed;

		var body = new GameObject("Body");
		body.transform.SetParent(car.transform, false);
		body.transform.localPosition = new Vector3(0, 0.6f, 0);
		body.AddComponent<MeshFilter>().sharedMesh = Box(1.8f, 1.2f, 4f);
		body.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Mobile/Diffuse"));
		body.AddComponent<TextureChanger>();

		var cam = new GameObject("CarCamera");
		cam.transform.SetParent(car.transform, false);
		cam.AddComponent<CarCamera>();
		cam.SetActive(false);
		return car;
	}

	/// <summary>A box mesh (placeholder for the car's model), centred on the origin.</summary>
	static Mesh Box(float x, float y, float z)
	{
		var v = new Vector3[8];
		for (int i = 0; i < 8; i++)
			v[i] = new Vector3((i & 1) == 0 ? -x / 2 : x / 2, (i & 2) == 0 ? -y / 2 : y / 2, (i & 4) == 0 ? -z / 2 : z / 2);
		var mesh = new Mesh();
		mesh.vertices = v;
		mesh.triangles = new[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 };
		mesh.RecalculateBounds();
		return mesh;
	}
}
