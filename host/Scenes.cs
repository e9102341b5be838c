// The two scenes, "Main" and "GamePlay", as the engine would load them; the engine's scene files
// can't be had here. One GameObject per serialized field, named after the field, with the
// components that the scripts take from it; what the scripts show or check as children sits under
// its panel. Fields that nothing here lays out get a plain UI object of their name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build is the scene builder that Program.Launch hands to Driver. Driver.LoadScene calls it with
/// its building flag set, so the SetActive calls made here send no messages, and Driver wakes the
/// new active root objects only after Build has wired every script.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The menu shows levels in pages of ten, so 40 levels give four pages, and level 23 sits on
	/// page (23 - 1) / 10 = 2, which is the object levelPage3.
	/// </summary>
	public const int Levels = 40;

	/// <summary>
	/// Maps a name to an object for Wire: the first object made under that name, plus "Type.field"
	/// keys that pin one script's field to a chosen object.
	/// </summary>
	private static Dictionary<string, GameObject> named;

	private static List<GameObject> made;

	public static void Build(string scene)
	{
		// Both are made anew on each Build, so a name never resolves to an object of the previous
		// scene, which Driver has already destroyed.
		Scenes.named = new Dictionary<string, GameObject>();
		Scenes.made = new List<GameObject>();
		// First, so that their Start runs before the scripts that call them.
		Scenes.Make("Ads_Manager", null, true, typeof(Ads_Manager));
		// These two are made on every Build; SoundManager's Awake destroys the new copy when one
		// is already kept from an earlier scene.
		Scenes.Make("SoundManager", null, true, typeof(AudioSource), typeof(SoundManager));
		if (scene == "Main")
		{
			Scenes.BuildMain();
		}
		else
		{
			Scenes.BuildGamePlay();
		}
		// Wires from a copy of made, so the plain UI objects that Wire itself creates are added to
		// made but their own components are not wired.
		foreach (MonoBehaviour script in Scenes.made.ToList().SelectMany(go => go.components).OfType<MonoBehaviour>())
		{
			Scenes.Wire(script);
		}
	}

	private static void BuildMain()
	{
		Main main = Scenes.Make("Main", null, true, typeof(Main)).GetComponent<Main>();
		Scenes.Make("guiSound", null, true, typeof(AudioSource));
		Scenes.Label("coinTxt", null);
		Scenes.Hidden("loadingPanel", "carBack", "settingBack", "storeBack", "internetWarning", "levelDummyPanel");
		// The five car models sit under the inactive car panel. Main.cars is filled here because
		// Wire skips array fields.
		GameObject carPanel = Scenes.UI("carPanel", null, false);
		main.cars = Enumerable.Range(0, 5).Select(i => Scenes.Make("car" + i, carPanel, false)).ToArray();
		Scenes.UI("selectBtn", carPanel);
		Scenes.UI("purchaseBtn", carPanel);
		Scenes.Label("carPriceTxt", Scenes.UI("carPriceBtn", carPanel));
		GameObject levelPanel = Scenes.UI("levelPanel", null, false);
		Scenes.UI("levelImg", levelPanel);
		main.levelPanels = Enumerable.Range(1, Scenes.Levels / 10).Select(i => Scenes.UI("levelPage" + i, levelPanel, false)).ToArray();
		main.levels = Enumerable.Range(1, Scenes.Levels).Select(i => Scenes.UI("level" + i, main.levelPanels[(i - 1) / 10])).ToArray();
		// Locks start at level 2, so the 39 locks are shifted: locks[0] is lock2, a child of
		// level2, and level 1 has no lock.
		main.locks = Enumerable.Range(2, Scenes.Levels - 1).Select(i => Scenes.UI("lock" + i, main.levels[i - 1])).ToArray();
		Scenes.UI("quitImg", Scenes.UI("quitPanel", null, false));
		Scenes.ControlPanel();
		main.stars = Scenes.RatePanel("ratePanel", "rateImg", "closeBtn", "warning");
		GameObject storePanel = Scenes.UI("storePanel", null, false);
		Scenes.UI("storeImg", storePanel);
		Scenes.UI("storeWarning", storePanel, false);
	}

	private static void BuildGamePlay()
	{
		GamePlay gamePlay = Scenes.Make("GamePlay", null, true, typeof(GamePlay)).GetComponent<GamePlay>();
		gamePlay.coin = new AudioClip { name = "coin" };
		LevelLoading loading = Scenes.Make("LevelLoading", null, true, typeof(LevelLoading)).GetComponent<LevelLoading>();
		loading.roadMat = new Material { name = "roadMat" };
		loading.roadTexture = Enumerable.Range(1, 3).Select(i => new Texture { name = "road" + i }).ToArray();
		// Gives one road number per level, cycling 1, 2, 3: index 0 gets 1, index 3 gets 1 again,
		// and index 39 gets 39 % 3 + 1 = 1.
		loading.levelRoad = new LevelsData { levelRoad = Enumerable.Range(0, Scenes.Levels).Select(i => i % 3 + 1).ToArray() };
		// The driving UI, with its steering wheel made before the control panel's steering button,
		// so that LevelLoading.steering is the wheel.
		GameObject driving = Scenes.UI("gamePlay", null, false);
		Scenes.UI("leftBtn", driving, false);
		Scenes.UI("rightBtn", driving, false);
		Scenes.UI("steering", driving, false);
		gamePlay.controlBtns = Enumerable.Range(1, 4).Select(i => Scenes.UI("controlBtn" + i, driving)).ToArray();
		Scenes.Label("collectableTxt", driving);
		Scenes.ControlPanel();
		Scenes.UI("startPanel", null, false);
		Scenes.Label("levelTxt", null);
		GameObject pausePanel = Scenes.UI("pausePanel", null, false);
		Scenes.UI("pauseImg", pausePanel, false);
		Scenes.Label("lvlNumberPause", pausePanel);
		gamePlay.pauseBtns = Enumerable.Range(1, 3).Select(i => Scenes.UI("pauseBtn" + i, pausePanel)).ToArray();
		Scenes.Label("lvlNumberFail", Scenes.UI("failPanel", null, false));
		GameObject winPanel = Scenes.UI("complete_panel", null, false);
		Scenes.Label("lvlNumberWin", winPanel);
		Scenes.Label("coinTxtWin", winPanel);
		Scenes.Label("coinsTxt", winPanel);
		Scenes.UI("doubleCoinBtn", winPanel);
		// The respawn timer's image starts empty, with fillAmount 0 instead of the Image default
		// of 1.
		Scenes.UI("respawnTimerBtn", Scenes.UI("respawnPanel", null, false)).GetComponent<Image>().fillAmount = 0f;
		gamePlay.stars = Scenes.RatePanel("winRatePanel");
		Scenes.Hidden("winPanel", "winParticle", "particleSystem", "demoPanel", "videoNotAvailable", "dummyPanel", "customAdsPanel", "internetWarningImg", "coinsWarningImg", "loadingPanel", "winSound", "failSound");
		Scenes.Make("coinSound", null, true, typeof(AudioSource));
		Scenes.Make("mainCam", null, false, typeof(Camera), typeof(RCC_Camera));
		Scenes.Make("mainCamSub", null, true, typeof(Camera)).GetComponent<Camera>().enabled = false;
		Scenes.Make("startCam", null, false);
		// Makes three active waypoints 10 units up, at z = 20 * i - 40, which gives -20, 0 and 20.
		loading.startAnimCubes = Enumerable.Range(1, 3).Select(i => Scenes.Make("waypoint" + i, null, true, new Vector3(0f, 10f, 20f * i - 40f))).ToArray();
		loading.playerCars = Enumerable.Range(0, 5).Select(i => Scenes.Make("car" + i, null, false, typeof(Rigidbody), typeof(Collider), typeof(Collectables))).ToArray();
		loading.levels = new GameObject[Scenes.Levels];
		loading.startCubes = new GameObject[Scenes.Levels];
		// Each of the 40 inactive levels repeats the same child names at the same positions.
		// Driver.Find sees only active objects, so a touch command reaches only the open level's
		// triggers, while named keeps only level1's children.
		for (int i = 0; i < Scenes.Levels; i++)
		{
			GameObject level = loading.levels[i] = Scenes.Make("level" + (i + 1), null, false);
			loading.startCubes[i] = Scenes.Make("startCube" + (i + 1), level, true, new Vector3(0f, 1f, 0f));
			for (int c = 1; c <= 3; c++)
			{
				GameObject coin = Scenes.Make("Coin" + c, level, true, new Vector3(0f, 1f, 50f * c), typeof(Collider), typeof(MeshRenderer));
				coin.tag = "Coin";
				Scenes.Make("coinEffect", coin, false);
			}
			GameObject checkPoint = Scenes.Make("CheckPoint", level, true, new Vector3(0f, 1f, 200f), typeof(Collider));
			checkPoint.tag = "CheckPoint";
			Scenes.Make("flag", checkPoint);
			// Touching Fall, Container or Finish sends OnTriggerEnter to their failed,
			// ContainerEnter or complete script, with the car's Collider as the argument.
			Scenes.Make("Fall", level, true, new Vector3(0f, -50f, 250f), typeof(Collider), typeof(failed));
			Scenes.Make("Container", level, true, new Vector3(0f, 1f, 300f), typeof(Collider), typeof(ContainerEnter));
			Scenes.Make("Finish", level, true, new Vector3(0f, 1f, 400f), typeof(Collider), typeof(complete));
		}
		foreach (GameObject car in loading.playerCars)
		{
			// The cars are tagged after all of them are made; Program.Car takes the first active
			// object tagged Player as the car.
			car.tag = "Player";
		}
	}

	private static void ControlPanel()
	{
		GameObject panel = Scenes.Make("controlPanel", null, false, typeof(Image), typeof(Controls));
		foreach (string name in new[] { "controlImg", "btn", "tilt", "soundOn", "soundOff", "musicOn", "musicOff" })
		{
			Scenes.UI(name, panel);
		}
		// Pins only Controls' steering field to this button. Every other script's field named
		// steering gets the first object of that name.
		Scenes.named["Controls.steering"] = Scenes.UI("steering", panel);
	}

	/// <summary>
	/// A rate panel with its five stars, its rate and thank-you buttons hidden, and the named
	/// children.
	/// </summary>
	private static GameObject[] RatePanel(string name, params string[] children)
	{
		GameObject panel = Scenes.UI(name, null, false);
		foreach (string child in children)
		{
			Scenes.UI(child, panel, child != "warning");
		}
		Scenes.UI("rateBtn", panel, false);
		Scenes.UI("thankuBtn", panel, false);
		// The five stars are returned for the caller to store, since Wire skips arrays.
		return Enumerable.Range(1, 5).Select(i => Scenes.UI("star" + i, panel)).ToArray();
	}

	private static void Hidden(params string[] names)
	{
		foreach (string name in names)
		{
			Scenes.UI(name, null, false);
		}
	}

	/// <summary>
	/// Every UI object carries an Image, a Button and a DOTweenAnimation, so a field of any of
	/// these types finds a component already there.
	/// </summary>
	private static GameObject UI(string name, GameObject parent = null, bool active = true)
	{
		return Scenes.Make(name, parent, active, typeof(Image), typeof(Button), typeof(DOTweenAnimation));
	}

	private static GameObject Label(string name, GameObject parent)
	{
		return Scenes.Make(name, parent, true, typeof(Text), typeof(DOTweenAnimation));
	}

	private static GameObject Make(string name, GameObject parent, bool active = true, params Type[] components)
	{
		return Scenes.Make(name, parent, active, default(Vector3), components);
	}

	private static GameObject Make(string name, GameObject parent, bool active, Vector3 position, params Type[] components)
	{
		GameObject go = new GameObject(name);
		// Position is a plain field here, set as given rather than offset by the parent's.
		go.transform.parent = parent?.transform;
		go.transform.position = position;
		foreach (Type type in components)
		{
			go.AddComponent(type);
		}
		// An object made inactive is not woken by LoadScene; it gets Awake only when a script
		// activates it later.
		go.SetActive(active);
		// TryAdd keeps the first object of each name, so later namesakes such as level2's Coin1
		// are reached only through arrays or Driver.Find.
		Scenes.named.TryAdd(name, go);
		Scenes.made.Add(go);
		return go;
	}

	/// <summary>
	/// Sets each serialized field that is still empty to the object of its name (first as
	/// "Type.field"), made as plain UI when there is none, with the component the field asks for.
	/// </summary>
	private static void Wire(MonoBehaviour script)
	{
		foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField));
			// Only GameObject fields and fields of Component subclasses are wired. Arrays, clips,
			// materials and plain values are left for the Build methods, which is why
			// gamePlay.coin is set by hand.
			bool reference = field.FieldType == typeof(GameObject) || field.FieldType.IsSubclassOf(typeof(Component));
			// A field that a Build method already set is kept.
			if (!serialized || !reference || field.GetValue(script) != null)
			{
				continue;
			}
			// Tries "Type.field" first, then the field's name, and otherwise makes a new active
			// root UI object of that name. Make registers it, so the next script with the same
			// field name shares that object.
			GameObject go = Scenes.named.GetValueOrDefault(script.GetType().Name + "." + field.Name) ?? Scenes.named.GetValueOrDefault(field.Name) ?? Scenes.UI(field.Name);
			// Uses the object's first component of the field's type, or adds one: a Text field
			// wired to a Scenes.UI object gets a Text added beside its Image and Button.
			Component component = go.components.Find(field.FieldType.IsInstanceOfType) ?? (field.FieldType == typeof(GameObject) ? null : go.AddComponent(field.FieldType));
			field.SetValue(script, field.FieldType == typeof(GameObject) ? go : component);
		}
	}
}
