// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), which
// can't run here: only the members that src/ calls. Messages, Invoke, coroutines, time and scene
// loading are played by Driver.cs as the engine's player loop would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		internal bool destroyed;

		public static void Destroy(Object obj)
		{
			// Takes only GameObjects, so passing a component fails the cast, and it destroys at
			// once with all children. Unity's Object.Destroy also removes single components and
			// waits until after the current frame's updates.
			Driver.Destroy((GameObject)obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}

		// A destroyed object equals null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			return ReferenceEquals(Object.Alive(a), Object.Alive(b));
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		private static Object Alive(Object obj)
		{
			return obj is null || obj.destroyed ? null : obj;
		}

		public override bool Equals(object other)
		{
			return base.Equals(other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";

		public readonly Transform transform;

		internal readonly List<Component> components = new List<Component>();

		internal bool kept;

		public GameObject(string name)
		{
			this.name = name;
			this.transform = (Transform)this.AddComponent(typeof(Transform));
			Driver.objects.Add(this);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy
		{
			get { return !this.destroyed && this.activeSelf && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			bool before = this.activeInHierarchy;
			this.activeSelf = value;
			Driver.ActiveChanged(this, before);
		}

		public T GetComponent<T>()
		{
			foreach (Component component in this.components)
			{
				if (component is T found)
				{
					return found;
				}
			}
			return default(T);
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			this.components.Add(component);
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return this.gameObject.transform; }
		}

		public string tag
		{
			get { return this.gameObject.tag; }
		}

		public T GetComponent<T>()
		{
			return this.gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		public Vector3 position;

		public Vector3 eulerAngles;

		private Transform parentTransform;

		private readonly List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return this.parentTransform; }
			set
			{
				this.parentTransform?.children.Remove(this);
				this.parentTransform = value;
				value?.children.Add(this);
			}
		}

		public int childCount
		{
			get { return this.children.Count; }
		}

		public Transform GetChild(int index)
		{
			return this.children[index];
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;

		internal bool started;

		public void Invoke(string methodName, float time)
		{
			Driver.invokes.Add(new Driver.Call { owner = this, method = methodName, due = Driver.scaledTime + time });
		}

		public void CancelInvoke(string methodName)
		{
			Driver.invokes.RemoveAll(call => call.owner == this && call.method == methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Driver.StartCoroutine(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			routine.stopped = true;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;

		internal IEnumerator routine;

		internal bool stopped;

		internal int frame;

		internal double scaledDue;

		internal double realDue;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForSecondsRealtime
	{
		internal readonly float seconds;

		public WaitForSecondsRealtime(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;

		public static float deltaTime
		{
			// Always one 1/60 s frame scaled by timeScale; in Unity it is the measured length of
			// the last frame.
			get { return Driver.FrameSeconds * Time.timeScale; }
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Only ints are held, and only in memory; Driver.LoadPrefs and SavePrefs move them to and
		/// from the prefs file, whereas Unity stores them itself.
		/// </summary>
		internal static readonly SortedDictionary<string, int> values = new SortedDictionary<string, int>(StringComparer.Ordinal);

		public static int GetInt(string key)
		{
			return PlayerPrefs.values.TryGetValue(key, out int value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			PlayerPrefs.values[key] = value;
		}
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static int targetFrameRate;

		/// <summary>
		/// A settable field here, so the offline and online commands can change it; in Unity it is
		/// a read-only property reporting the device's network.
		/// </summary>
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static void Quit()
		{
			// Only sets Driver.quit, which stops Program.Run and Driver.Run; Unity closes the
			// application.
			Driver.quit = true;
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("url: " + url);
		}
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("error: " + message);
		}
	}

	public struct Vector3
	{
		public float x;

		public float y;

		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			float distance = Vector3.Distance(current, target);
			if (distance <= maxDistanceDelta)
			{
				return target;
			}
			float part = maxDistanceDelta / distance;
			return new Vector3(current.x + (target.x - current.x) * part, current.y + (target.y - current.y) * part, current.z + (target.z - current.z) * part);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", this.x, this.y, this.z);
		}
	}

	public struct Color
	{
		public float r;

		public float g;

		public float b;

		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color yellow
		{
			get { return new Color(1f, 1f, 0f, 1f); }
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string menuName;
	}

	public class ScriptableObject : Object
	{
	}

	public class Texture : Object
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Plays nothing; there is no audio here.
		/// </summary>
		public void Play()
		{
		}

		public void PlayOneShot(AudioClip clip)
		{
		}
	}

	public class Camera : Behaviour
	{
	}

	public class Collider : Component
	{
	}

	public class MeshRenderer : Component
	{
		public bool enabled = true;
	}

	public enum RigidbodyConstraints
	{
		None,
		FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;

		public RigidbodyConstraints constraints;
	}

	public sealed class AsyncOperation
	{
		public bool allowSceneActivation = true;

		internal string scene;

		internal int frame;
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class Image : Behaviour
	{
		public Color color = new Color(1f, 1f, 1f, 1f);

		public float fillAmount = 1f;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return Driver.LoadSceneAsync(sceneName);
		}

		public static Scene GetActiveScene()
		{
			return new Scene { name = Driver.sceneName };
		}
	}
}
