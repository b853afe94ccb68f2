using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a new program: no objects, the game's static state as at start, the
/// example's scenes registered, and PlayerPrefs in a file of its own.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "subway_test_" + Guid.NewGuid() + ".json");
		Restart();
		Console.SetOut(output);
	}

	/// <summary>
	/// Quits and starts again: the prefs are written, objects and static state are gone.
	/// </summary>
	protected unsafe void Restart()
	{
		PlayerPrefs.Save();
		PlayerPrefs.path = PlayerPrefs.path;
		Engine.Reset();
		foreach (var type in typeof(StaticData).Assembly.GetTypes())
		{
			if (type.IsGenericTypeDefinition) continue;
			foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
			// Runs the static initializers again: reflection's Invoke would not, once they have run.
			if (type.TypeInitializer != null) ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
		}
		Program.RegisterScenes();
	}

	public void Dispose()
	{
		Console.SetOut(console);
		File.Delete(PlayerPrefs.path);
	}

	protected static void Wait(float seconds) { Program.Wait(seconds); }

	protected static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

	protected static void Tap(string name) { Assert.True(Ui.Tap(name), "no button " + name); }

	protected static string Label(string name)
	{
		var go = GameObject.Find(name);
		return go == null ? null : go.GetComponent<Text>().text;
	}

	protected static bool Shown(string name) { return GameObject.Find(name) != null; }

	protected static MainController MC { get { return MainController.Instance; } }

	protected static Station StationNamed(string name)
	{
		for (int i = 0; i < MC.subway.childCount; i++)
			if (MC.subway.GetChild(i).name == name) return MC.subway.GetChild(i).GetComponent<Station>();
		return null;
	}

	/// <summary>
	/// Runs frames until the condition holds, for at most the given game seconds.
	/// </summary>
	protected static bool WaitFor(Func<bool> condition, float seconds)
	{
		for (int frame = 0; frame < seconds * 30; frame++)
		{
			if (condition()) return true;
			Engine.Frame(Program.FrameTime);
		}
		return condition();
	}

	/// <summary>
	/// Loads the Game scene for a mission (level 0: free ride on line) and taps through the tips.
	/// </summary>
	protected static void StartGame(int level, int line = 1, int gold = 0)
	{
		StaticData.Init();
		StaticData.first_time = false;
		StaticData.gold = gold;
		StaticData.CurrentLevel = level;
		StaticData.CurrentLine = line;
		Engine.LoadScene("Game");
		Wait(0.1f);
		while (Shown("Tutorial")) Tap("Tutorial");
	}

	/// <summary>
	/// Drives on until the minimap shows the next station, then brakes to stand at its
	/// stop sign, as a player reading the minimap would; stops early at a win or lose screen.
	/// </summary>
	protected static void DriveToStop(float throttle = 1)
	{
		string left = Label("NextStation");
		Ui.SetSlider("Brake", 0);
		Ui.SetSlider("Speed", throttle);
		for (int frame = 0; frame < 30 * 300 && !Shown("WinScreen") && !Shown("LoseScreen"); frame++)
		{
			Engine.Frame(Program.FrameTime);
			float v = MC.kmh / MainController.kmh_mul;
			string label = Label("Distance");
			if (Label("NextStation") == left || string.IsNullOrEmpty(label)) continue;
			float d = float.Parse(label.Split(' ')[0]);
			if (d > 3 && v < 5)
			{
				Ui.SetSlider("Brake", 0);
				Ui.SetSlider("Speed", 0.12f);
				continue;
			}
			Ui.SetSlider("Speed", 0);
			Ui.SetSlider("Brake", (v * v / (2 * Mathf.Max(d - 1, 0.5f)) - 10) / 6);
			if (v == 0 && d <= 3) return;
		}
	}
}
