// The start: plays the engine's part for the game in src/. Loads the menu, then reads commands, one
// a line (# starts a comment): click Type.method [arg], touch NAME, leave NAME, wait SECONDS,
// offline, online, show. The PlayerPrefs live in the file named on the command line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static void Main(string[] args)
	{
		Program.Run(Console.In, args.Length > 0 ? args[0] : "prefs.txt");
	}

	/// <summary>
	/// One run of the program: ends with the input or when the game quits, saving the prefs.
	/// </summary>
	public static void Run(TextReader input, string prefsPath)
	{
		Program.Launch(prefsPath);
		string line;
		while (!Driver.quit && (line = input.ReadLine()) != null)
		{
			Program.Type(line);
		}
		Driver.SavePrefs(prefsPath);
	}

	/// <summary>
	/// The game starts: the prefs are read and the menu is loaded and runs its first frame.
	/// </summary>
	public static void Launch(string prefsPath)
	{
		Driver.Reset();
		Driver.LoadPrefs(prefsPath);
		Driver.sceneBuilder = Scenes.Build;
		Driver.LoadScene("Main");
		Driver.Frame();
	}

	public static void Type(string line)
	{
		string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			if (words.Length > 0)
			{
				Program.Command(words);
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentNullException)
		{
			Console.WriteLine("can't read: " + line);
		}
	}

	private static void Command(string[] words)
	{
		switch (words[0])
		{
			case "click":
				Program.Click(words[1].Split('.'), words.Length > 2 ? words[2] : null);
				break;
			case "touch":
			case "leave":
				Program.Touch(words[1], words[0] == "touch");
				break;
			case "wait":
				Driver.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "offline":
				Application.internetReachability = NetworkReachability.NotReachable;
				break;
			case "online":
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				break;
			case "show":
				Program.Show();
				break;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				break;
		}
	}

	/// <summary>
	/// A tap on a button: the public method on the active component of that type, with a whole
	/// number or a scene object (or its Button) as its argument.
	/// </summary>
	private static void Click(string[] target, string arg)
	{
		MonoBehaviour script = Driver.Active().SelectMany(go => go.components).OfType<MonoBehaviour>().FirstOrDefault(each => each.GetType().Name == target[0]);
		MethodInfo method = script?.GetType().GetMethod(target[1]);
		if (method == null)
		{
			Console.WriteLine("no button: " + string.Join(".", target));
			return;
		}
		GameObject found = arg == null ? null : Driver.Find(arg);
		object[] args = method.GetParameters().Select(parameter => parameter.ParameterType == typeof(int) ? int.Parse(arg) : parameter.ParameterType == typeof(GameObject) ? found : (object)found?.components.Find(parameter.ParameterType.IsInstanceOfType)).ToArray();
		Driver.Send(script, target[1], args);
	}

	/// <summary>
	/// The player's car drives into (or out of) a trigger of the open level.
	/// </summary>
	private static void Touch(string name, bool enter)
	{
		GameObject car = Program.Car();
		GameObject trigger = Driver.Find(name);
		if (car == null || trigger == null)
		{
			Console.WriteLine("nothing to touch: " + name);
			return;
		}
		car.transform.position = trigger.transform.position;
		Driver.Trigger(car, trigger, enter);
	}

	private static GameObject Car()
	{
		return Driver.Active().FirstOrDefault(go => go.tag == "Player");
	}

	private static void Show()
	{
		Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
		Console.WriteLine("active: " + string.Join(" ", Driver.Active().Select(go => go.name)));
		foreach (GameObject go in Driver.Active().Where(go => go.GetComponent<Text>() != null))
		{
			Console.WriteLine(go.name + " = " + go.GetComponent<Text>().text);
		}
		if (LevelLoading.instance != null)
		{
			Console.WriteLine("road: " + LevelLoading.instance.roadMat.mainTexture.name);
		}
		GameObject car = Program.Car();
		if (car != null)
		{
			Console.WriteLine("car: " + car.name + " at " + car.transform.position);
		}
		Console.WriteLine("prefs: " + string.Join(" ", PlayerPrefs.values.Select(pair => pair.Key + "=" + pair.Value)));
	}
}
