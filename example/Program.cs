/*
 * Runs the game from the console: registers two scene builders, loads Menu, advances one frame and
 * prints the screen, then reads commands until input ends or quit. A successful tap advances one
 * frame, wait advances a rounded number of frames, and PlayerPrefs are saved on both ways out.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The host: registers the scenes, starts at the Menu and runs 30 frames a second of game time
/// while reading commands, one a line: tap NAME, slide NAME VALUE, wait SECONDS, screen, quit.
/// </summary>
public static class Program
{
	public const float FrameTime = 1 / 30f;

	public static void RegisterScenes()
	{
		Engine.RegisterScene("Menu", MenuScene.Build);
		Engine.RegisterScene("Game", GameScene.Build);
	}

	public static void Wait(float seconds)
	{
		// Runs Math.Round(seconds / FrameTime) frames: wait 1 gives 30 frames, wait 0.01 gives
		// 0.3, so none.
		for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Engine.Frame(FrameTime);
	}

	public static void Main()
	{
		RegisterScenes();
		Engine.LoadScene("Menu");
		Engine.Frame(FrameTime);
		Console.Write(Ui.Screen());

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Splits at the first space only, so "slide Speed 0.5" gives "slide" and "Speed 0.5".
			var words = line.Trim().Split(' ', 2);
			var rest = words.Length > 1 ? words[1].Trim() : "";
			try
			{
				switch (words[0])
				{
					case "": break;
					case "tap":
						if (Ui.Tap(rest)) Engine.Frame(FrameTime);
						else Console.WriteLine("no button " + rest + " to tap");
						break;
					case "slide":
						// The last space ends the slider name, so names may hold spaces; the value
						// is parsed with a '.' decimal point whatever the machine's culture.
						int cut = rest.LastIndexOf(' ');
						float value;
						if (cut < 0 || !float.TryParse(rest.Substring(cut + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out value) || !Ui.SetSlider(rest.Substring(0, cut), value))
							Console.WriteLine("usage: slide NAME VALUE (0 to 1), with a slider on screen");
						break;
					case "wait":
						float seconds;
						if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Wait(seconds);
						else Console.WriteLine("usage: wait SECONDS");
						break;
					case "screen": Console.Write(Ui.Screen()); break;
					// Returns before the save after the loop, so it saves here itself.
					case "quit": PlayerPrefs.Save(); return;
					default: Console.WriteLine("commands: tap NAME, slide NAME VALUE, wait SECONDS, screen, quit"); break;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
		PlayerPrefs.Save();
	}
}
