using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as its host does, with a prefs file of its own, and types commands in; the
/// scene's objects stay for the asserts.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string prefsPath = Path.GetTempFileName();

	private readonly TextWriter console = Console.Out;

	private readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		Console.SetOut(this.output);
		UnityEngine.Application.internetReachability = UnityEngine.NetworkReachability.ReachableViaLocalAreaNetwork;
	}

	/// <summary>
	/// A new launch of the program, with prefs given as "Key=value Key=value".
	/// </summary>
	protected string Launch(string prefs = "")
	{
		File.WriteAllText(this.prefsPath, prefs.Replace(' ', '\n'));
		// A new process starts with this unset.
		Main.isMainOnce = false;
		Program.Launch(this.prefsPath);
		return this.Printed();
	}

	/// <summary>
	/// A launch that opens the level from the menu and waits until it is driven.
	/// </summary>
	protected string StartLevel(int level, string prefs = "")
	{
		return this.Launch(prefs) + this.Type("click Main.selectLevel " + level + "\nwait " + (level == 1 ? 12 : 7));
	}

	/// <summary>
	/// Commands typed in, one a line; returns what the game printed.
	/// </summary>
	protected string Type(string commands)
	{
		foreach (string line in commands.Split('\n'))
		{
			Program.Type(line);
		}
		return this.Printed();
	}

	private string Printed()
	{
		string printed = this.output.ToString();
		this.output.GetStringBuilder().Clear();
		return printed;
	}

	public void Dispose()
	{
		Console.SetOut(this.console);
		File.Delete(this.prefsPath);
	}
}
