using System;
using System.IO;
using System.Reflection;
using UnityEngine;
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
}
