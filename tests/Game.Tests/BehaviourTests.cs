/*
 * Drives the game one frame at a time through EngineHost to check terrain tiling and wrap-around,
 * the free camera, particle emission cycles, FMOD music, voice and GUI sounds, a pop-in label, the
 * end-screen promo, small scene props and the JSON helpers. Every test calls TestGame.Reset first;
 * most then start a free ride or build a tiny scene inside EngineHost.Build, advance time with
 * Step, Run or key and axis input, and then assert. Sound tests read live FMOD instances through
 * Events. Assert.Equal on Unity vectors goes through their exact Equals, not the 1e-5 tolerance of
 * ==, so expected vectors must match exactly, while scalar checks use the digit-precision
 * overloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FMOD.Studio;
using Firebase.Analytics;
using Prime31;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Terrain tiles, sound and the small behaviours, run in the map scene or in small scenes built here.
public class BehaviourTests
{
	/// <summary>
	/// Filters the FMOD system's instance list by event path prefix. Where is lazy, so each
	/// enumeration sees the instances live at that moment, and Assert.Single on the result checks
	/// that exactly one such sound exists.
	/// </summary>
	static IEnumerable<EventInstance> Events(string prefix)
	{
		return FMOD_StudioSystem.instance.Instances.Where(e => e.Path.StartsWith(prefix));
	}

	[Fact]
	public void TerrainTiles_MeshHeightsAndNormalsMatchTheWrappedLookupsAndThePlayerWraps()
	{
		TestGame.Reset();
		// Chosen before the free ride starts so the tiles are built at this resolution, which the
		// 33 by 33 vertex count below confirms.
		GameSettings.Instance.TerrainQuality = TerrainMeshResolution.MESH_2;
		GameLogic game = TestGame.StartFreeRide();
		TerrainManager tm = game.TerrainManager;
		Assert.Equal(new Vector2(Scenes.MapSize, Scenes.MapSize), tm.TerrainSize);

		// Nine tiles in rows of three from (-750, -750); the centre one is the player area.
		Assert.Equal(9, tm.transform.childCount);
		for (int i = 0; i < 9; i++)
		{
			Transform tile = tm.transform.GetChild(i);
			Assert.Equal("GreenFields Terrain" + i, tile.name);
			// Tile i sits in column i % 3 along x and row i / 3 along z, 500 apart: tile 4, the
			// centre, lands at (-250, 0, -250) and tile 5 at (250, 0, -250).
			Assert.Equal(new Vector3(-750 + 500 * (i % 3), 0, -750 + 500 * (i / 3)), tile.position);
			// The mode objects are left out, the scenery is copied.
			Assert.Equal(new[] { "Scenery(Clone)" }, Enumerable.Range(0, tile.childCount).Select(c => tile.GetChild(c).name));
		}
		Assert.Equal(tm.transform.GetChild(4).gameObject, tm.GetPlayerArea());
		Assert.False(tm.CheckWater());

		// MESH_2 keeps every second sample of the 65-sample heightmap; the tiles share the mesh.
		Mesh mesh = tm.transform.GetChild(0).GetComponent<MeshFilter>().sharedMesh;
		Assert.Same(mesh, tm.transform.GetChild(8).GetComponent<MeshFilter>().sharedMesh);
		Vector3[] verts = mesh.vertices, normals = mesh.normals;
		// Keeping every second of 65 samples gives (65 - 1) / 2 + 1 = 33 per side, so 1089
		// vertices.
		Assert.Equal(33 * 33, verts.Length);
		foreach (int tile in new[] { 4, 2 })
		{
			Vector3 at = tm.transform.GetChild(tile).position;
			// A stride of 37 visits 30 of the 1089 vertices (0 to 1073), and because 37 is prime
			// to the row length 33, each one falls in a different column.
			for (int v = 0; v < verts.Length; v += 37)
			{
				// Mesh vertices are local to their tile, so adding the tile's position gives the
				// world point; checking corner tile 2 as well as centre tile 4 shows the height
				// and normal lookups repeat from tile to tile. Precision 3 compares to three
				// decimals.
				Vector3 w = verts[v] + at;
				Assert.Equal(w.y, tm.GetHeight(w.x, w.z), 3);
				Vector3 n = tm.GetNormal(w.x, w.z);
				Assert.True(Vector3.Distance(n, normals[v]) < 1e-4f, "normal of vertex " + v);
			}
		}
		// A point one tile over reads the same ground; the light-map uv is the centre tile's.
		Assert.Equal(Scenes.Hill(0.52f, 0.54f) * 40f, tm.GetHeight(10, 20), 1);
		// (510, -480) is (10, 20) moved by +500 in x and -500 in z, one tile over on each axis, so
		// it must read the same height.
		Assert.Equal(tm.GetHeight(10, 20), tm.GetHeight(510, -480), 4);
		// (-490, 520) likewise maps back to (10, 20), so its light-map uv is the centre tile's
		// (0.52, 0.54), compared exactly.
		Assert.Equal(new Vector2(0.52f, 0.54f), tm.GetLightMapuv(-490, 520));

		// Past the map's edge the player's car comes back in on the other side, on the ground.
		Transform car = game.PlayerVehicle.transform;
		// x 260 and z -255 are just past the 250 edge; after one frame the test expects a 500
		// shift, to x -240 and z 245, with precision 0 rounding to whole units.
		car.position = new Vector3(260, 30, -255);
		EngineHost.Step();
		Assert.Equal(-240f, car.position.x, 0);
		Assert.Equal(245f, car.position.z, 0);
		// A further frame is stepped before checking that the car's height matches the ground at
		// its new place.
		EngineHost.Step();
		Assert.Equal(tm.GetHeight(car.position.x, car.position.z), car.position.y, 3);
	}

	[Fact]
	public void TerrainCopies_ShareOneTreelessDataLinkedAsNeighbours_TreesGoIntoSlices_LightMapIsPicked_NoReferenceClears()
	{
		TestGame.Reset();
		// The profile's quality comes back from the prefs; a race at High builds terrain copies.
		PlayerProfile.Instance.Quality = QualityGame.QG_Medium;
		PlayerProfile.Instance.Save();
		TestGame.ForgetProfile();
		Assert.Equal(QualityGame.QG_Medium, PlayerProfile.Instance.Quality);
		PlayerProfile.Instance.Quality = QualityGame.QG_High;
		GameLogic game = TestGame.StartFreeRide();
		TerrainManager tm = game.TerrainManager;
		TerrainData source = game.referenceTerrain.GetComponent<Terrain>().terrainData;
		Terrain[] tiles = Enumerable.Range(0, 9).Select(i => tm.transform.GetChild(i).GetComponent<Terrain>()).ToArray();
		// All nine tiles must hold the very same TerrainData object, and that object must be a
		// copy, not the reference terrain's own.
		Assert.All(tiles, t => Assert.Same(tiles[0].terrainData, t.terrainData));
		Assert.NotSame(source, tiles[0].terrainData);
		Assert.All(tiles, t => Assert.False(t.castShadows));
		Assert.NotNull(tiles[4].transform.Find("Scenery"));
		Assert.Null(tiles[4].transform.Find("Freeride"));
		// Rows grow along z: the centre's top is the row above, the edges have no neighbour.
		Assert.Equal(new[] { tiles[3], tiles[7], tiles[5], tiles[1] },
			new[] { tiles[4].leftNeighbor, tiles[4].topNeighbor, tiles[4].rightNeighbor, tiles[4].bottomNeighbor });
		Assert.Null(tiles[0].leftNeighbor);
		Assert.Null(tiles[8].topNeighbor);
		Assert.Equal(tm.GetHeight(10, 20), tm.GetHeight(-490, 520), 4);

		// Built again from a light-mapped reference with a tree: its light map is kept, the copies drop the tree,
		// and every tile gets the tree's slice (x and z at 0.5: slice 2 * 4 + 2) with its collider instead.
		Texture2D light = new Texture2D(2, 2);
		// Index 0 is an empty LightmapData, so the texture can be found only through the reference
		// terrain's lightmapIndex of 1.
		LightmapSettings.lightmaps = new[] { new LightmapData(), new LightmapData { lightmapColor = light } };
		game.referenceTerrain.GetComponent<Terrain>().lightmapIndex = 1;
		// A bush without a collider shares the slice: its object gets none of the tree's colliders.
		GameObject tree = TreeKind("Tree"), bush = TreeKind("Bush");
		tree.AddComponent<CapsuleCollider>().radius = 0.5f;
		source.treePrototypes = new[] { new TreePrototype { prefab = tree }, new TreePrototype { prefab = bush } };
		// The bush at 0.6 also lands in slice 10, since 0.6 * 4 = 2.4 drops to 2 on both axes; the
		// tree's heightScale of 2 shows up in the merged mesh below.
		source.treeInstances = new[] { new TreeInstance { position = new Vector3(0.5f, 0, 0.5f), widthScale = 1, heightScale = 2 },
			new TreeInstance { prototypeIndex = 1, position = new Vector3(0.6f, 0, 0.6f), widthScale = 1, heightScale = 1 } };
		// Rebuilt at ORIGINAL_8 with the same excluded children, so the new light map and tree
		// data are what change from the first build.
		tm.CreateTerrain(game.referenceTerrain, tm.ExcludedChildren, TerrainMeshResolution.ORIGINAL_8);
		GameObject area = tm.GetPlayerArea();
		Assert.Same(light, tm.LightmapTexture);
		// The copies' tree list is empty while the source keeps both instances, so dropping the
		// trees leaves the reference data untouched.
		Assert.Empty(area.GetComponent<Terrain>().terrainData.treeInstances);
		Assert.Equal(2, source.treeInstances.Length);
		Assert.Equal(0, area.transform.Find("Bush_Slice_10").childCount);
		Transform slice = area.transform.Find("Tree_Slice_10");
		Assert.Equal(1, slice.childCount);
		// Vertex 1 is the prototype's Vector3.up stretched to height 2 by heightScale and moved to
		// half of 500, i.e. 250, in x and z.
		Assert.Equal(new Vector3(250, 2, 250), slice.GetComponent<MeshFilter>().sharedMesh.vertices[1]);
		Assert.Single(slice.GetComponent<MeshFilter>().sharedMesh.bindposes);
		// The prefab's bark shader is replaced by Mobile/Diffuse on the slice.
		Assert.Equal("Mobile/Diffuse", slice.GetComponent<MeshRenderer>().materials[0].shader.name);
		// The tree's capsule collider is carried into a child named Tree Collider, keeping its 0.5
		// radius.
		Assert.Equal(0.5f, slice.Find("Tree Collider").GetComponent<CapsuleCollider>().radius);

		// Without a reference terrain the tiles go and the lookups are reset.
		tm.CreateTerrain(null, null, TerrainMeshResolution.MESH_2);
		// Unity destroys objects at the end of a frame, so a frame is stepped first; area is then
		// tested with ==, which a destroyed UnityEngine.Object satisfies even though the C#
		// reference is still set.
		EngineHost.Step();
		Assert.True(area == null);
		Assert.Null(tm.GetPlayerArea());
		Assert.Null(tm.LightmapTexture);
		Assert.Equal(Vector2.zero, tm.TerrainSize);
	}

	/// <summary>
	/// Makes a prefab with a single triangle (zero, up, right), one identity bind pose and the bark
	/// material, giving both tree kinds known geometry and a shader the slice must replace.
	/// </summary>
	static GameObject TreeKind(string name)
	{
		GameObject kind = EngineHost.CreatePrefab(name);
		kind.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.up, Vector3.right }, triangles = new[] { 0, 1, 2 }, bindposes = new[] { Matrix4x4.Scale(Vector3.one) } };
		kind.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(Shader.Find("Nature/Tree Soft Occlusion Bark")) };
		return kind;
	}

	[Fact]
	public void FreeCamera_ShiftAndCtrlScaleTheSpeed_F2SwitchesCameras_MMovesThePlayer()
	{
		TestGame.Reset();
		FreeCamera fly = null;
		Camera main = null;
		GameObject player = null;
		// The free camera gets its own disabled Camera and is wired to the tagged main camera at
		// (1, 2, 3) and to a bare Player object.
		EngineHost.Build(() =>
		{
			main = TestGame.Make<Camera>("Main Camera");
			main.tag = "MainCamera";
			main.transform.position = new Vector3(1, 2, 3);
			fly = TestGame.Make<FreeCamera>("FreeCamera");
			fly.gameObject.AddComponent<Camera>().enabled = false;
			fly.defaultCam = main.gameObject;
			fly.playerObject = player = new GameObject("Player");
		});
		// The speeds checked below are base 0.5, Shift 1.5 (three times), Shift with Control 0.75
		// (half of that), and 0.5 again once both are released.
		EngineHost.PressKey(KeyCode.LeftShift);
		EngineHost.Step();
		Assert.Equal(1.5f, fly.flySpeed, 4);
		Assert.True(fly.shift);
		EngineHost.PressKey(KeyCode.RightControl);
		EngineHost.Step();
		Assert.Equal(0.75f, fly.flySpeed, 4);
		EngineHost.ReleaseKey(KeyCode.LeftShift);
		EngineHost.ReleaseKey(KeyCode.RightControl);
		EngineHost.Step();
		Assert.Equal(0.5f, fly.flySpeed, 4);
		Assert.False(fly.shift || fly.ctrl);

		// F2 starts flying from the game camera's place, and switches back.
		EngineHost.TapKey(KeyCode.F2);
		EngineHost.Step();
		Assert.True(fly.isEnabled && fly.GetComponent<Camera>().enabled && !main.enabled);
		Assert.Equal(main.transform.position, fly.transform.position);
		// Axes fly against the game camera's axes; E rises at half speed.
		EngineHost.SetAxis("Vertical", 1);
		EngineHost.PressKey(KeyCode.E);
		EngineHost.Step();
		// (1, 2, 3) becomes (1, 2.25, 2.5): Vertical 1 moves 0.5, the base speed, along -z,
		// opposite the main camera's forward, and E lifts by half of that, 0.25.
		Assert.Equal(new Vector3(1, 2.25f, 2.5f), fly.transform.position);
		EngineHost.TapKey(KeyCode.M);
		EngineHost.Step();
		// M puts the player exactly at the fly camera's position.
		Assert.Equal(fly.transform.position, player.transform.position);
		EngineHost.TapKey(KeyCode.F2);
		EngineHost.Step();
		// A second F2 restores the main camera and disables the fly camera's own.
		Assert.True(!fly.isEnabled && main.enabled && !fly.GetComponent<Camera>().enabled);
	}

	[Fact]
	public void ParticleAnimation_CyclesRunStopPauseStartWithTheirTimes_NoSystemDisablesIt()
	{
		TestGame.Reset();
		ParticleAnimation anim = null, empty = null;
		ParticleSystem ps = null;
		EngineHost.Build(() =>
		{
			anim = TestGame.Make<ParticleAnimation>("Smoke");
			ps = TestGame.Make<ParticleSystem>("Particles", anim.gameObject);
			ps.emissionRate = 20;
			// min equals max in every range, so the phase lengths are fixed: start 1 s, run 2 s,
			// stop 1 s, pause 3 s.
			anim.StartTimeRange = new TimeRange { min = 1, max = 1 };
			anim.RunTimeRange = new TimeRange { min = 2, max = 2 };
			anim.StopTimeRange = new TimeRange { min = 1, max = 1 };
			anim.PauseTimeRange = new TimeRange { min = 3, max = 3 };
			empty = TestGame.Make<ParticleAnimation>("NoParticles");
		});
		// Each frame is named by its emission: full (run), none (pause), rising (start), falling (stop).
		var phases = new List<KeyValuePair<string, int>>();
		// At 0.05 s per frame these are 20, 40, 20 and 60 frames, and 400 frames (20 s) cover
		// almost three 7 s cycles.
		float last = ps.emissionRate;
		for (int f = 0; f < 400; f++)
		{
			EngineHost.Step(0.05f);
			float e = ps.emissionRate;
			// An emission that is neither 20 nor 0 counts as start only if it rose since the last
			// frame; an unchanged in-between value counts as stop.
			string p = e == 20 ? "run" : e == 0 ? "pause" : e > last ? "start" : "stop";
			last = e;
			// Run-length encoding: a frame in the same phase as the last entry adds to that
			// entry's count instead of adding a new entry.
			if (phases.Count > 0 && phases[phases.Count - 1].Key == p) phases[phases.Count - 1] = new KeyValuePair<string, int>(p, phases[phases.Count - 1].Value + 1);
			else phases.Add(new KeyValuePair<string, int>(p, 1));
		}
		string[] order = { "run", "stop", "pause", "start" };
		int[] frames = { 40, 20, 60, 20 };
		// Whole phases only (not the first and last), each followed by the next in the cycle.
		for (int i = 1; i < phases.Count - 1; i++)
		{
			int k = Array.IndexOf(order, phases[i].Key);
			Assert.Equal(order[(k + 1) % 4], phases[i + 1].Key);
			// Each inner run may be up to 3 frames off its nominal length, e.g. a run phase of 37
			// to 43 frames.
			Assert.InRange(phases[i].Value, frames[k] - 3, frames[k] + 3);
		}
		// More than 8 runs means several whole cycles were seen, not just a handful of phases.
		Assert.True(phases.Count > 8);
		// The component with no ParticleSystem is expected to have switched itself off.
		Assert.False(empty.enabled);
	}

	[Fact]
	public void RaceMusic_PlaysTheNextTrackAtTheMusicVolumeAndMovesOnWhenTheRaceRestarts()
	{
		TestGame.Reset();
		GameLogic game = TestGame.StartFreeRide();
		MusicEmitter music = Camera.main.GetComponent<MusicEmitter>();
		// Exactly one music instance exists after the start; it must be the emitter's MusicEvent
		// and play the track at the profile's LastTrackIndex.
		EventInstance first = Assert.Single(Events("event:/Music/"));
		Assert.Same(first, music.MusicEvent);
		int track = PlayerProfile.Instance.LastTrackIndex;
		Assert.Equal(music.FMOD_event[track], first.Path);
		Assert.True(first.IsPlaying);
		Assert.Equal(1f, first.Parameters["Intensity"]);
		// 0.8 is the starting music volume; a new 0.3 is picked up after one frame.
		Assert.Equal(0.8f, first.Volume);
		PlayerProfile.Instance.MusicVolume = 0.3f;
		EngineHost.Step();
		Assert.Equal(0.3f, first.Volume);

		// A restart stops the track and starts the next one, wrapping after the last.
		game.RestartGame();
		Assert.True(first.IsReleased);
		// The next index wraps: with 3 tracks, say, index 2 becomes (2 + 1) % 3 = 0.
		int next = (track + 1) % music.FMOD_event.Length;
		Assert.Equal(next, PlayerProfile.Instance.LastTrackIndex);
		EventInstance second = Assert.Single(Events("event:/Music/"));
		Assert.Equal(music.FMOD_event[next], second.Path);
		Assert.True(second.IsPlaying);
		// Checked right after the restart with no frame stepped, so the new track must start at
		// the current 0.3.
		Assert.Equal(0.3f, second.Volume);

		// Random music picks any track and leaves the next-track index alone.
		PlayerProfile.Instance.RandomMusic = true;
		game.RestartGame();
		// With random music the stored index stays at next, and the only check on the track is
		// that it comes from the list.
		Assert.Equal(next, PlayerProfile.Instance.LastTrackIndex);
		Assert.Contains(Assert.Single(Events("event:/Music/")).Path, music.FMOD_event);
	}

	[Fact]
	public void MusicEmitterRules_StaticPlaysTheFirstTrackAndKeepsTheIndex_DestroyStops()
	{
		TestGame.Reset();
		MusicEmitter fixedTrack = null;
		EngineHost.Build(() =>
		{
			TestGame.Make<Camera>("Main Camera").tag = "MainCamera";
			TestGame.Make<SoundManager>("soundmanager");
			fixedTrack = TestGame.Make<MusicEmitter>("Static");
			fixedTrack.Static = true;
			// With no parameter name: the parameter is optional.
			fixedTrack.FMOD_event = new[] { "event:/Music/A", "event:/Music/B" };
		});
		// Set before the first frame, so the static emitter's choice of track A can be compared
		// with index 0, which it must leave unchanged.
		PlayerProfile.Instance.LastTrackIndex = 0;
		EngineHost.Step();
		EventInstance played = Assert.Single(Events("event:/Music/"));
		Assert.Equal("event:/Music/A", played.Path);
		Assert.Equal(0, PlayerProfile.Instance.LastTrackIndex);
		// Destroy takes effect at the end of the frame, so a step is needed before the instance
		// shows as released and stopped.
		UnityEngine.Object.Destroy(fixedTrack.gameObject);
		EngineHost.Step();
		Assert.True(played.IsReleased && !played.IsPlaying);
	}

	[Fact]
	public void Voices_CountDownThreeTwoOneGoAtTheVoiceVolume_LaterCallsWaitTheirLag()
	{
		TestGame.Reset();
		PlayerProfile.Instance.VoiceVolume = 0.6f;
		var heard = new List<float>();
		EventInstance current = null;
		TestGame.StartFreeRide(0);
		// Watches 150 frames for new VoiceOver instances; SingleOrDefault throws if two are live
		// at once, so overlapping voices also fail the test.
		for (int f = 0; f < 150; f++)
		{
			EngineHost.Step();
			EventInstance v = Events("event:/VoiceOver").SingleOrDefault();
			if (v == null || v == current) continue;
			// Each new voice may start only after the previous one has been released.
			Assert.True(current == null || current.IsReleased);
			Assert.True(v.IsPlaying);
			Assert.Equal(0.6f, v.Volume);
			heard.Add(v.Parameters["Voice"]);
			current = v;
		}
		// The Voice parameter is the voice's value plus 0.5, as the last check shows, so 0.5 to
		// 3.5 are voices 0 to 3 in order.
		Assert.Equal(new[] { 0.5f, 1.5f, 2.5f, 3.5f }, heard);

		// Played with a 1.5 s lag: at 1.4 s the last countdown voice is still the live instance,
		// and by 1.6 s the one for Second has replaced it.
		GameLogic.Instance.Voices.PlayEvent(eVoices.Second, 1.5f);
		EngineHost.Run(1.4f);
		Assert.Same(current, Events("event:/VoiceOver").Single());
		EngineHost.Run(0.2f);
		Assert.Equal((float)eVoices.Second + 0.5f, Events("event:/VoiceOver").Single().Parameters["Voice"]);
	}

	[Fact]
	public void GuiSound_ATapInTheMenuOrTheRacePlaysOneGuiEventAtTheSfxVolume()
	{
		TestGame.Reset();
		TestGame.Menu();
		PlayerProfile.Instance.SFXVolume = 0.4f;
		Scenes.Tap("Canvas/MainMenu/Credits");
		// The menu tap creates exactly one GUI instance, at the 0.4 SFX volume, with GUI_Event 0.
		EventInstance tap = Assert.Single(Events("event:/GUI"));
		Assert.True(tap.IsPlaying);
		Assert.Equal(0.4f, tap.Volume);
		Assert.Equal(0f, tap.Parameters["GUI_Event"]);

		TestGame.StartFreeRide();
		PlayerProfile.Instance.SFXVolume = 0.7f;
		Scenes.Tap("Canvas/HUD/Pause");
		// The first instance may still be listed, so it is excluded; exactly one other GUI event
		// must exist, at the new 0.7 volume.
		Assert.Equal(0.7f, Assert.Single(Events("event:/GUI"), e => e != tap).Volume);
	}

	[Fact]
	public void KnockedOutLabel_PopsInOverHalfASecondEachTimeItShows()
	{
		TestGame.Reset();
		GameLogic game = TestGame.StartFreeRide();
		Text label = game.lblOpponentEliminated;
		// Two rounds show that the pop-in starts again from scale zero each time the label is
		// shown.
		for (int round = 0; round < 2; round++)
		{
			game.OpponentKnockedOut(2);
			Assert.True(label.gameObject.activeSelf);
			Assert.Equal(Vector3.zero, label.transform.localScale);
			Assert.Equal("2" + Locale.Get("format.2") + "\nOpponent Eliminated", label.text);
			// At 0.25 s the scale is part way (0.5 to 0.95), at 0.55 s it is exactly one, and
			// after 2.05 s in all the label is hidden.
			EngineHost.Run(0.25f);
			Assert.InRange(label.transform.localScale.x, 0.5f, 0.95f);
			EngineHost.Run(0.3f);
			Assert.Equal(Vector3.one, label.transform.localScale);
			EngineHost.Run(1.5f);
			Assert.False(label.gameObject.activeSelf);
		}
	}

	[Fact]
	public void PromoOnTheEndScreen_OpensItsLinkLogsTheTapAndRotates_OfflineOpensNothing()
	{
		TestGame.Reset();
		// Two promos are put into the cache lists before the ride starts, so the end screen has
		// slots 1 and 2 to show.
		for (int i = 1; i <= 2; i++)
		{
			YoyoCaching.yoyoImages.Add(Scenes.Blank);
			YoyoCaching.clickURLs.Add("https://promo.example/" + i);
			YoyoCaching.campaigns.Add("camp_" + i);
		}
		GameLogic game = TestGame.StartFreeRide();
		game.OnShowLEScreen();
		EngineHost.Step();
		// The shown event for slot 1 is logged once the end screen has had a frame; the middle of
		// the log line is not checked.
		Assert.Contains(FirebaseAnalytics.Logged, l => l.StartsWith("event yoyo_endscreen slot=1 campaign=camp_1") && l.EndsWith("action=shown"));
		Scenes.Tap("Canvas/LevelEnd/YoYo/Promo");
		Assert.Equal("https://promo.example/1", EngineHost.OpenedUrls.Last());
		Assert.Contains(FirebaseAnalytics.Logged, l => l.StartsWith("event yoyo_endscreen slot=1 campaign=camp_1") && l.EndsWith("action=tap"));

		// A replay moves on to the next promo; its link opens next time.
		game.OnRestartFromLE();
		Scenes.Tap("Canvas/LevelEnd/YoYo/Promo");
		Assert.Equal("https://promo.example/2", EngineHost.OpenedUrls.Last());

		// Offline, a third tap opens nothing, so the count stays at the two earlier links, and the
		// No Internet connection alert appears instead.
		Application.internetReachability = NetworkReachability.NotReachable;
		Scenes.Tap("Canvas/LevelEnd/YoYo/Promo");
		Assert.Equal(2, EngineHost.OpenedUrls.Count);
		Assert.Equal("No Internet connection", EtceteraAndroid.CurrentAlert.title);
	}

	[Fact]
	public void SceneProps_TurbineStartsAtARandomTime_WaterScrollsItsOwnMaterial_MeshIsCopied()
	{
		TestGame.Reset();
		Animation turbine = null;
		MeshRenderer water = null;
		// The water renderer starts with this shared material, which must stay at offset zero, so
		// the scrolling is expected on a separate material.
		Material shared = new Material(Shader.Find("Mobile/Diffuse"));
		Mesh source = new Mesh();
		source.vertices = new[] { Vector3.zero, Vector3.up, Vector3.right };
		source.uv = new[] { Vector2.zero, Vector2.up, Vector2.right };
		source.triangles = new[] { 0, 1, 2 };
		MeshFilter filter = null;
		EngineHost.Build(() =>
		{
			turbine = TestGame.Make<Animation>("Turbine");
			turbine.AddClip(new AnimationClip(), "Take 001");
			turbine.gameObject.AddComponent<WindTurbine>();
			water = TestGame.Make<MeshRenderer>("Water");
			water.sharedMaterial = shared;
			water.gameObject.AddComponent<ScrollUV>().scrollSpeed_Y = 0.25f;
			filter = TestGame.Make<MeshFilter>("Instanced");
			filter.gameObject.AddComponent<MeshInstance>().InstancedMesh = source;
		});
		// After 2 s the turbine clip's time must lie between 0 and 1.5.
		EngineHost.Run(2f);
		Assert.InRange(turbine["Take 001"].time, 0f, 1.5f);
		// The x speed of 0.5 is not set here, so this relies on the ScrollUV component as built;
		// Time.time must be past 1.9 so the offsets are well away from zero.
		Assert.Equal(new Vector2(Time.time * 0.5f, Time.time * 0.25f), water.sharedMaterial.mainTextureOffset);
		Assert.True(Time.time > 1.9f);
		Assert.Equal(Vector2.zero, shared.mainTextureOffset);
		Mesh copy = filter.sharedMesh;
		// The filter must hold a new mesh with the same vertices, uvs and indices as the source.
		Assert.NotSame(source, copy);
		Assert.Equal(source.vertices, copy.vertices);
		Assert.Equal(source.uv, copy.uv);
		Assert.Equal(source.GetIndices(0), copy.GetIndices(0));
	}

	[Fact]
	public void MiniJsonExtensions_RoundTripTablesAndListsAndGiveNullForTheOtherShape()
	{
		TestGame.Reset();
		string json = new Hashtable { { "name", "car" }, { "laps", 3 } }.toJson();
		Hashtable back = json.hashtableFromJson();
		Assert.Equal("car", back["name"]);
		// The parsed number may come back as another numeric type, so it is converted before
		// comparing.
		Assert.Equal(3, Convert.ToInt32(back["laps"]));
		Assert.Equal("{\"k\":\"v\"}", new Dictionary<string, string> { { "k", "v" } }.toJson());
		Assert.Equal(2, "[1,\"two\"]".arrayListFromJson().Count);
		// Each reader gives null when the JSON has the other shape: an object read as a list, or
		// an array read as a table.
		Assert.Null(json.arrayListFromJson());
		Assert.Null("[1]".hashtableFromJson());
	}
}
