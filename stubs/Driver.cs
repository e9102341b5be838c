// Stand-in for the engine's player loop, for the host and the tests: loads a scene, sends the
// messages (Awake, OnEnable, Start, OnDisable, OnTriggerEnter/Exit), runs frames of 1/60 s with
// their Invoke calls, coroutines and scene activation, and finds active objects by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;

public static class Driver
{
	public const float FrameSeconds = 1f / 60f;

	public class Call
	{
		public MonoBehaviour owner;

		public string method;

		public double due;
	}

	// Builds the named scene's objects; set by the host.
	public static Action<string> sceneBuilder;

	public static string sceneName;

	public static bool quit;

	internal static readonly List<GameObject> objects = new List<GameObject>();

	internal static readonly List<Call> invokes = new List<Call>();

	internal static double scaledTime;

	private static readonly List<Coroutine> routines = new List<Coroutine>();

	private static readonly List<MonoBehaviour> starting = new List<MonoBehaviour>();

	private static double realTime;

	private static int frame;

	private static bool building;

	private static AsyncOperation loading;

	/// <summary>
	/// A new launch of the program: no objects, time at 0, no prefs; the phone's network stays.
	/// </summary>
	public static void Reset()
	{
		foreach (GameObject go in Driver.objects.ToList())
		{
			Driver.Destroy(go);
		}
		Driver.invokes.Clear();
		Driver.routines.Clear();
		Driver.starting.Clear();
		Driver.loading = null;
		Driver.quit = false;
		Driver.realTime = Driver.scaledTime = 0;
		Time.timeScale = 1f;
		PlayerPrefs.values.Clear();
		Advertisement.isInitialized = false;
		Advertisement.testResult = ShowResult.Finished;
		RCC_Settings.Instance.useAccelerometerForSteering = false;
		RCC_Settings.Instance.useSteeringWheelForSteering = false;
	}

	public static void LoadPrefs(string path)
	{
		if (File.Exists(path))
		{
			foreach (string[] pair in File.ReadAllLines(path).Select(line => line.Split('=')).Where(pair => pair.Length == 2))
			{
				PlayerPrefs.SetInt(pair[0], int.Parse(pair[1]));
			}
		}
	}

	public static void SavePrefs(string path)
	{
		File.WriteAllLines(path, PlayerPrefs.values.Select(pair => pair.Key + "=" + pair.Value));
	}

	/// <summary>
	/// Destroys every object not kept by DontDestroyOnLoad, builds the scene, then wakes its
	/// active objects.
	/// </summary>
	public static void LoadScene(string name)
	{
		foreach (GameObject go in Driver.objects.Where(go => go.transform.parent == null && !go.kept).ToList())
		{
			Driver.Destroy(go);
		}
		int first = Driver.objects.Count;
		Driver.building = true;
		Driver.sceneBuilder(name);
		Driver.building = false;
		Driver.sceneName = name;
		foreach (GameObject go in Driver.objects.Skip(first).Where(go => go.transform.parent == null && go.activeSelf).ToList())
		{
			Driver.Wake(go);
		}
	}

	internal static AsyncOperation LoadSceneAsync(string name)
	{
		Driver.loading = new AsyncOperation { scene = name, frame = Driver.frame + 1 };
		return Driver.loading;
	}

	internal static void Destroy(GameObject go)
	{
		foreach (Transform child in Enumerable.Range(0, go.transform.childCount).Select(go.transform.GetChild).ToList())
		{
			Driver.Destroy(child.gameObject);
		}
		go.destroyed = true;
		go.components.ForEach(component => component.destroyed = true);
		go.transform.parent = null;
		Driver.objects.Remove(go);
	}

	internal static void ActiveChanged(GameObject go, bool before)
	{
		if (Driver.building || before == go.activeInHierarchy)
		{
			return;
		}
		if (!before)
		{
			Driver.Wake(go);
			return;
		}
		foreach (GameObject each in Driver.Live(go).ToList())
		{
			foreach (MonoBehaviour script in each.components.OfType<MonoBehaviour>().Where(script => script.awoken && script.enabled).ToList())
			{
				Driver.Send(script, "OnDisable");
			}
		}
	}

	/// <summary>
	/// An object that became active in its hierarchy: Awake the first time and OnEnable, for it and
	/// its active children, and Start before the next frame.
	/// </summary>
	private static void Wake(GameObject go)
	{
		foreach (GameObject each in Driver.Live(go))
		{
			foreach (MonoBehaviour script in each.components.OfType<MonoBehaviour>().ToList())
			{
				if (!script.awoken)
				{
					script.awoken = true;
					Driver.Send(script, "Awake");
				}
				if (script.enabled && each.activeInHierarchy)
				{
					Driver.Send(script, "OnEnable");
					Driver.starting.Add(script);
				}
			}
		}
	}

	/// <summary>
	/// The object and, parents before children, those below it that are active themselves through
	/// every level: what is active in the hierarchy when it is.
	/// </summary>
	private static IEnumerable<GameObject> Live(GameObject go)
	{
		yield return go;
		for (int i = 0; i < go.transform.childCount; i++)
		{
			GameObject child = go.transform.GetChild(i).gameObject;
			if (child.activeSelf)
			{
				foreach (GameObject each in Driver.Live(child))
				{
					yield return each;
				}
			}
		}
	}

	/// <summary>
	/// Calls a message or method by name, private ones too; an exception is printed and play goes
	/// on, as in the engine.
	/// </summary>
	public static void Send(MonoBehaviour target, string method, params object[] args)
	{
		MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (info == null)
		{
			return;
		}
		try
		{
			info.Invoke(target, info.GetParameters().Length == 0 ? null : args);
		}
		catch (TargetInvocationException e)
		{
			Console.WriteLine("exception: " + e.InnerException);
		}
	}

	internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
	{
		Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
		Driver.routines.Add(coroutine);
		Driver.Step(coroutine);
		return coroutine;
	}

	private static void Step(Coroutine coroutine)
	{
		bool more;
		try
		{
			more = coroutine.routine.MoveNext();
		}
		catch (Exception e)
		{
			Console.WriteLine("exception: " + e);
			more = false;
		}
		if (!more)
		{
			coroutine.stopped = true;
			return;
		}
		object wait = coroutine.routine.Current;
		coroutine.frame = Driver.frame + 1;
		coroutine.scaledDue = wait is WaitForSeconds seconds ? Driver.scaledTime + seconds.seconds : 0;
		coroutine.realDue = wait is WaitForSecondsRealtime realtime ? Driver.realTime + realtime.seconds : 0;
	}

	/// <summary>
	/// One frame: Start for new scripts, then due Invoke calls and coroutines, then a loaded scene
	/// is activated once allowed.
	/// </summary>
	public static void Frame()
	{
		const double early = 1e-6;
		Driver.frame++;
		Driver.realTime += Driver.FrameSeconds;
		Driver.scaledTime += Driver.FrameSeconds * Time.timeScale;
		while (Driver.starting.Count > 0)
		{
			MonoBehaviour script = Driver.starting[0];
			Driver.starting.RemoveAt(0);
			if (script != null && !script.started && script.gameObject.activeInHierarchy)
			{
				script.started = true;
				Driver.Send(script, "Start");
			}
		}
		foreach (Call call in Driver.invokes.Where(call => call.due <= Driver.scaledTime + early).ToList())
		{
			Driver.invokes.Remove(call);
			if (call.owner != null)
			{
				Driver.Send(call.owner, call.method);
			}
		}
		foreach (Coroutine coroutine in Driver.routines.ToList())
		{
			if (!coroutine.stopped && coroutine.owner != null && Driver.frame >= coroutine.frame
				&& coroutine.scaledDue <= Driver.scaledTime + early && coroutine.realDue <= Driver.realTime + early)
			{
				Driver.Step(coroutine);
			}
		}
		Driver.routines.RemoveAll(coroutine => coroutine.stopped || coroutine.owner == null);
		if (Driver.loading != null && Driver.frame >= Driver.loading.frame && Driver.loading.allowSceneActivation)
		{
			string scene = Driver.loading.scene;
			Driver.loading = null;
			Driver.LoadScene(scene);
		}
	}

	public static void Run(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / Driver.FrameSeconds) && !Driver.quit; i++)
		{
			Driver.Frame();
		}
	}

	/// <summary>
	/// The car enters or leaves a trigger: both sides' scripts get the other's collider.
	/// </summary>
	public static void Trigger(GameObject car, GameObject trigger, bool enter)
	{
		string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
		foreach (MonoBehaviour script in trigger.components.OfType<MonoBehaviour>().ToList())
		{
			Driver.Send(script, message, car.GetComponent<Collider>());
		}
		foreach (MonoBehaviour script in car.components.OfType<MonoBehaviour>().ToList())
		{
			Driver.Send(script, message, trigger.GetComponent<Collider>());
		}
	}

	/// <summary>
	/// Every object active in its hierarchy, parents before children.
	/// </summary>
	public static IEnumerable<GameObject> Active()
	{
		return Driver.objects.Where(go => go.transform.parent == null && go.activeSelf).ToList().SelectMany(Driver.Live);
	}

	public static GameObject Find(string name)
	{
		return Driver.Active().FirstOrDefault(go => go.name == name);
	}
}
