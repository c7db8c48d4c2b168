using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test ends with no error logged by the scripts, as the engine would log an exception.
public class SceneTest : System.IDisposable
{
	public void Dispose() { Assert.Empty(Engine.errors); }
}

// Runs the main scene as the host does, on a fresh save folder unless one is given.
class Harness
{
	public StringWriter output = new StringWriter();
	public string folder;
	public GameControllerScript game;

	public Harness(string folder = null, RuntimePlatform platform = RuntimePlatform.Android, string scores = null, bool paid = false)
	{
		this.folder = folder ?? Path.Combine(Path.GetTempPath(), "balloons-" + Guid.NewGuid());
		PlayerPrefs.PlayerPrefs.folder = this.folder;
		Engine.output = output;
		Engine.Reset(platform);
		if (paid) GoogleIAB.owned.Add("levelset1");
		GameObject controller = null;
		Engine.LoadScene(() => controller = Scenes.Main(scores));
		game = controller.GetComponent<GameControllerScript>();
		Engine.Frames(5);
	}

	public PersistentData data { get { return game.persistentData; } }
	public string Said { get { return output.ToString(); } }

	// The last frame as the host prints it.
	public string Screen()
	{
		StringWriter w = new StringWriter();
		Engine.PrintFrame(w);
		return w.ToString();
	}

	public GUIItem Item(string name)
	{
		return Engine.guiItems.LastOrDefault(i => i.image == name || i.text == name);
	}

	// Taps a GUI item of the last frame by its style name or text, then lets the menus settle.
	public void Tap(string name, int settle = 30)
	{
		GUIItem item = Item(name);
		Assert.True(item != null, "no GUI item " + name);
		TapItem(item, settle);
	}

	public Vector2 Place(balloonScript balloon) { return Engine.ScreenPlace(Camera.main, balloon.transform.position); }

	public balloonScript[] Balloons(BalloonType colour)
	{
		return game.ballScripts.Where(b => b.balloonType == colour).OrderBy(b => Place(b).x).ToArray();
	}

	// Drags across the balloons in order and lifts.
	public void Line(params balloonScript[] balloons)
	{
		Engine.Drag(balloons.Select(Place).ToArray());
	}

	// Splash, main menu, Play; the tutorial of the first level is skipped when it shows.
	public void Play()
	{
		Engine.Tap(240, 400); Engine.Frames(30);
		Tap(game.persistentData.getHighestAcheivedLevelInSet() > 0 ? "CONTINUE" : "PLAY");
		if (game.gameState == GameState.TUTORIAL) Tap("skipButtonStyle", 10);
	}

	// A save folder holding these keys, as an earlier run would have left it.
	public static string Saved(params string[] pairs)
	{
		string folder = Path.Combine(Path.GetTempPath(), "balloons-" + Guid.NewGuid());
		PlayerPrefs.PlayerPrefs.folder = folder;
		PlayerPrefs.PlayerPrefs.Reload();
		foreach (string pair in pairs) PlayerPrefs.PlayerPrefs.SetString(pair.Split('=')[0], pair.Split('=')[1]);
		PlayerPrefs.PlayerPrefs.Flush();
		return folder;
	}

	// Bursts each row of coloured balloons, left to right, then waits for the banner.
	public void WinLevel()
	{
		foreach (var row in game.ballScripts.Where(b => !b.isWhiteBall()).GroupBy(b => (int)Place(b).y).ToList())
			Line(row.OrderBy(b => Place(b).x).ToArray());
		Engine.Frames(30);
	}

	// Wins each level left in the set, then skips the set's banner.
	public void CompleteSet()
	{
		int levels = game.balloonSpawnerScript.getNumberLevelsInSet();
		for (int level = data.level; level < levels; level++)
		{
			WinLevel();
			if (level == levels - 1) break;
			Tap("miniMenuNextStyle", 10);
			if (game.gameState == GameState.TUTORIAL) Tap("skipButtonStyle", 10);
		}
		Engine.Tap(240, 400);
		Engine.Frames(30);
	}

	// The option button of row i and column j: the quality row has no column 0.
	public GUIItem Option(int row, int column)
	{
		return Engine.guiItems.Where(i => i.image.StartsWith("knob")).ElementAt(row * 4 + column - (row == 3 ? 1 : 0));
	}

	// Taps the 3D pause button where the camera shows it.
	public void Pause()
	{
		Vector2 pause = Engine.ScreenPlace(Camera.main, game.pauseButton.transform.position);
		Engine.Tap(pause.x, pause.y);
		Engine.Frames(30);
	}

	public void TapItem(GUIItem item, int settle = 30)
	{
		Engine.Tap(item.rect.center.x, item.rect.center.y);
		Engine.Frames(settle);
	}
}
