// The host's part, scenes: what Unity's scene files hold for the game's scripts. Each builder makes
// a scene's objects with the game's own components, blank placeholders for art, and the inspector
// fields and button wiring the scene would have. Roots are built inactive and switched on at the end
// in order, so each script's Awake sees a whole scene, as in Unity.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
	public static readonly string[] Maps = { "GreenFields", "Hawaii", "SandDunes", "RedRock3" };

	/// <summary>Registers every scene builder and the car prefabs with the engine stand-in.</summary>
	public static void RegisterAll()
	{
		EngineHost.RegisterScene("IntroScene", BuildIntro);
		EngineHost.RegisterScene("MenuScene", BuildMenu);
		EngineHost.RegisterScene("LoadingScene", BuildLoading);
		foreach (string map in Maps)
			EngineHost.RegisterScene(map, () => BuildMap(map));
		RegisterPrefabs();
	}

	/// <summary>The first scene: the object that starts the game, and the push service's object.</summary>
	public static LoadDynamicData Boot()
	{
		// The build's version (player settings), the one PNS reports to the push server
		Application.version = PNS.pnsAppVersion;
		Begin();
		Root("PNS").AddComponent<PNS>();
		LoadDynamicData boot = Root("LoadDynamicData").AddComponent<LoadDynamicData>();
		End();
		return boot;
	}

	/// <summary>True once the menu scene shows its main menu (MenuLogic's current menu).</summary>
	public static bool MenuReached()
	{
		MenuLogic m = Object.FindObjectOfType<MenuLogic>();
		return m != null && m.CurrentMenu == m.MainMenu && m.MainMenu.activeInHierarchy;
	}

	/// <summary>Steps 30 fps frames until done() holds or the game time is up; each frame calls onFrame.</summary>
	public static bool StepUntil(System.Func<bool> done, float seconds, System.Action onFrame = null)
	{
		for (float t = 0; t < seconds; t += 1f / 30f)
		{
			EngineHost.Step(1f / 30f);
			if (onFrame != null) onFrame();
			if (done()) return true;
			System.Threading.Thread.Sleep(1);
		}
		return false;
	}

	/// <summary>Invokes the button at path ("Root/child/...") as a tap would; a name not found right
	/// under the one before it is looked for deeper (e.g. on a list's page).</summary>
	public static void Tap(string path)
	{
		string[] parts = path.Split('/');
		Transform t = GameObject.Find(parts[0]).transform;
		for (int i = 1; i < parts.Length; i++)
			t = t.Find(parts[i]) ?? Deep(t, parts[i]);
		t.GetComponent<Button>().onClick.Invoke();
	}

	static Transform Deep(Transform t, string name)
	{
		for (int i = 0; i < t.childCount; i++)
		{
			Transform c = t.GetChild(i);
			if (c.name == name) return c;
			Transform d = Deep(c, name);
			if (d != null) return d;
		}
		return null;
	}

	// ---- building helpers ----

	static List<GameObject> roots;
	static Sprite blank;
	/// <summary>The scene's GUI sound: every button made after it is set plays it on tap.</summary>
	static MenuSound guiSound;

	static void Begin() { roots = new List<GameObject>(); guiSound = null; }

	static void End()
	{
		List<GameObject> list = roots;
		roots = null;
		foreach (GameObject r in list) r.SetActive(true);
	}

	static GameObject Root(string name)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		roots.Add(go);
		return go;
	}

	static GameObject Obj(string name, GameObject parent, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		if (!active) go.SetActive(false);
		return go;
	}

	/// <summary>A UI object (RectTransform) under parent.</summary>
	static GameObject UI(string name, GameObject parent, bool active = true)
	{
		var go = new GameObject(name, typeof(RectTransform));
		if (parent != null) go.transform.SetParent(parent.transform, false);
		if (!active) go.SetActive(false);
		return go;
	}

	static T UI<T>(string name, GameObject parent, bool active = true) where T : Component
	{
		return UI(name, parent, active).AddComponent<T>();
	}

	static Text Label(string name, GameObject parent, string text = "", bool animated = false)
	{
		Text t = UI<Text>(name, parent);
		t.text = text;
		if (animated) t.gameObject.AddComponent<Animator>();
		return t;
	}

	static Image Img(string name, GameObject parent, bool active = true)
	{
		Image i = UI<Image>(name, parent, active);
		i.sprite = Blank;
		return i;
	}

	/// <summary>An inspector-wired call: a target, a method name and an optional fixed argument.</summary>
	struct Call
	{
		public Object target;
		public string method;
		public object arg;
		public bool hasArg;
	}

	static Call C(Object target, string method) { return new Call { target = target, method = method }; }
	static Call C(Object target, string method, object arg) { return new Call { target = target, method = method, arg = arg, hasArg = true }; }

	static void Wire(UnityEventBase e, Call[] calls)
	{
		foreach (Call c in calls)
		{
			if (c.hasArg) e.AddPersistentListener(c.target, c.method, c.arg);
			else e.AddPersistentListener(c.target, c.method);
		}
	}

	/// <summary>A button with an image and a caption, its onClick wired as the inspector would.</summary>
	static Button Btn(string name, GameObject parent, params Call[] calls)
	{
		GameObject go = UI(name, parent);
		Image image = go.AddComponent<Image>();
		image.sprite = Blank;
		Button b = go.AddComponent<Button>();
		b.image = image;
		Label("Text", go, name.ToUpper());
		if (guiSound != null) b.onClick.AddPersistentListener(guiSound, "PlayEvent", 0f);
		Wire(b.onClick, calls);
		return b;
	}

	/// <summary>A button whose LinkButton (of type, opening url) its onClick calls.</summary>
	static LinkButton Link(string name, GameObject parent, LinkButton.LinkType type, string url)
	{
		Button b = Btn(name, parent);
		LinkButton link = b.gameObject.AddComponent<LinkButton>();
		link.type = type;
		link.ANDROID_URL = url;
		Wire(b.onClick, new[] { C(link, "OnBtnClicked") });
		return link;
	}

	static Slider Sld(string name, GameObject parent, float min, float max, UnityAction<float> changed = null)
	{
		Slider s = UI<Slider>(name, parent);
		s.minValue = min;
		s.maxValue = max;
		if (changed != null) s.onValueChanged.AddListener(changed);
		return s;
	}

	/// <summary>Gives a UI object its size, pivot in the middle (as Unity's default).</summary>
	static void Size(GameObject go, float w, float h)
	{
		var r = (RectTransform)go.transform;
		r.sizeDelta = new Vector2(w, h);
		r.pivot = new Vector2(0.5f, 0.5f);
	}

	/// <summary>A blank 2x2 placeholder sprite for art the scene would show.</summary>
	public static Sprite Blank
	{
		get
		{
			if (blank == null) blank = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
			return blank;
		}
	}

	static Sprite[] Blanks(int n)
	{
		var s = new Sprite[n];
		for (int i = 0; i < n; i++) s[i] = Blank;
		return s;
	}

	static Camera MainCamera()
	{
		GameObject cam = Root("Main Camera");
		cam.tag = "MainCamera";
		return cam.AddComponent<Camera>();
	}

	/// <summary>The scene's "soundmanager" object with its music pool.</summary>
	static SoundManager SoundManagerObject()
	{
		SoundManager sm = Root("soundmanager").AddComponent<SoundManager>();
		sm.musicPool = new[] { "event:/Music/Track1", "event:/Music/Track2", "event:/Music/Track3" };
		return sm;
	}

	static EventSystem EventSystemObject()
	{
		return Root("EventSystem").AddComponent<EventSystem>();
	}

	// ---- IntroScene ----

	static void BuildIntro()
	{
		Begin();
		MainCamera();
		Root("G2WPNSAndroid").AddComponent<G2WPNSAndroid>();
		GameObject canvas = Root("Canvas");
		Img("Background", canvas);
		GameObject introObj = UI("Intro", canvas);
		IntroSceneScript intro = introObj.AddComponent<IntroSceneScript>();
		intro.lblTapToContinue = Label("lblTapToContinue", introObj, "TAP TO CONTINUE");
		Btn("TapArea", introObj, C(intro, "GotoMenuScene"));
		EventSystemObject();
		End();
	}

	// ---- LoadingScene ----

	static void BuildLoading()
	{
		Begin();
		MainCamera();
		GameObject canvas = Root("Canvas");
		Img("LoadingImage", canvas);
		Label("LoadingText", canvas, "LOADING...");
		Root("LoadingScene").AddComponent<LoadingScene>();
		End();
	}
}
