// The host: where the engine would load a scene and run it, this builds one from src/, runs the
// engine stand-in's frame loop and plays the commands read from standard input, one a line.
using System;
using System.Globalization;
using UnityEngine;

static class Program
{
	/// <summary>
	/// Parses with the invariant culture, so "1.5" reads the same under any system locale. A
	/// malformed number throws FormatException, which Main reports as a bad command.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static Vector2[] Points(string[] w)
	{
		// Pairs up the words after the command name into points, and an odd trailing word is
		// dropped. For example, "drag 1 2 3 4 5" has 6 words, giving (6 - 1) / 2 = 2 points.
		Vector2[] points = new Vector2[(w.Length - 1) / 2];
		for (int i = 0; i < points.Length; i++) points[i] = new Vector2(F(w[1 + 2 * i]), F(w[2 + 2 * i]));
		return points;
	}

	static int Main(string[] args)
	{
		RuntimePlatform platform = RuntimePlatform.Android;
		string scene = "main", scores = Environment.GetEnvironmentVariable("HIGHSCORE_URL");
		// Options come as name/value pairs. A trailing name with no value is never read, because
		// the loop needs i + 1 to be in range.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--platform": platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1]); break;
				case "--data": PlayerPrefs.PlayerPrefs.folder = args[i + 1]; break;
				case "--scene": scene = args[i + 1]; break;
				case "--scores": scores = args[i + 1]; break;
				default: Console.Error.WriteLine("usage: example [--platform Android|WindowsWebPlayer] [--data DIR] [--scene main|example] [--scores URL]"); return 2;
			}
		}
		Engine.Reset(platform);
		Engine.LoadScene(() => { if (scene == "example") Scenes.Example(); else Scenes.Main(scores); });
		Engine.Frame();

		string line;
		// Reading stops at end of input or once Engine.quitting is true, whichever comes first.
		while (!Engine.quitting && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			// Only parse errors and missing arguments (an index past the end of w) are caught and
			// reported; any other exception leaves the loop.
			try { Run(w); }
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine("bad command: " + line); }
		}
		Engine.Quit();
		return 0;
	}

	static void Run(string[] w)
	{
		switch (w[0])
		{
			case "tap": Engine.Tap(F(w[1]), F(w[2])); break;
			case "drag": Engine.Drag(Points(w)); break;
			case "press": Engine.Press(F(w[1]), F(w[2])); break;
			case "move": Engine.MoveThrough(Points(w)); break;
			case "release": Engine.Release(); break;
			case "swipe":
				// "swipe right" starts at 0.6 of the width and ends at 0.9. Any other swipe goes
				// from 0.9 to 0.6, since the end is 1.5 minus the start; both run along the
				// vertical middle.
				float from = w.Length > 1 && w[1] == "right" ? 0.6f : 0.9f;
				Engine.Drag(new Vector2(from * Screen.width, Screen.height / 2), new Vector2((1.5f - from) * Screen.width, Screen.height / 2));
				break;
			case "key": Engine.Key(w[1]); break;
			case "tilt": Engine.Tilt(new Vector3(F(w[1]), F(w[2]), F(w[3]))); break;
			case "frames": Engine.Frames(int.Parse(w[1])); break;
			case "screen": Engine.PrintFrame(Console.Out); break;
			case "quit": Engine.Quit(); break;
			default: Console.WriteLine("commands: tap X Y, drag X1 Y1 X2 Y2 ..., press X Y, move X Y ..., release, swipe left|right, key space|escape|menu, tilt X Y Z, frames N, screen, quit"); break;
		}
	}
}
