/*
 * These tests compare the two score displays. On the web player the score, level, timer and award
 * tokens are GUI items, and there is no pause object. On Android they are 3D rollers and award
 * icons that the test reads from HUDScript.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class HudTests : SceneTest
{
	[Fact]
	public void TheWebPlayerShowsTheGuiHud()
	{
		Harness h = new Harness(platform: RuntimePlatform.WindowsWebPlayer);
		h.Play();
		Engine.Frames(10);
		Assert.NotNull(h.Item("Score: 0"));
		Assert.NotNull(h.Item("Level: 1"));
		Assert.NotNull(h.Item("Timer: 30"));
		Assert.Equal(2, Engine.guiItems.Count(i => i.image == "ballAward0"));
		Assert.Equal("0", Engine.guiItems.Last(i => i.kind == "box").text);
		string screen = h.Screen();
		Assert.Contains("object Top Blank", screen);
		Assert.DoesNotContain("Roller", screen);
		Assert.DoesNotContain("object Pause Button", screen);
		balloonScript[] yellows = h.Balloons(BalloonType.YELLOW);
		Vector2 a = h.Place(yellows[0]), b = h.Place(yellows[1]);
		Engine.Press(a.x, a.y);
		// Pressing on the first yellow lights the first award token at once, before the line is
		// finished.
		Assert.Equal(new[] { "ballAward1", "ballAward0" }, Engine.guiItems.Where(i => i.image.StartsWith("ballAward")).Select(i => i.image));
		for (int i = 1; i <= 10; i++) Engine.Move(a.x + (b.x - a.x) * i / 10, a.y);
		Assert.Equal(2, Engine.guiItems.Count(i => i.image == "ballAward1"));
		Engine.Release();
		Engine.Frame();
		Assert.NotNull(h.Item("Score: 10"));
		// After the pair bursts, the display shows three unlit tokens for the next target.
		Assert.Equal(3, Engine.guiItems.Count(i => i.image == "ballAward0"));
		h.Tap("PAUSE");
		Assert.Equal(GameState.PAUSED, h.game.gameState);
	}

	/// <summary>
	/// Each digit is a 36 degree turn about the left axis, so digit 1 is -36 degrees. The roller's
	/// up vector must lie within 0.01 of that turned up vector.
	/// </summary>
	static bool Shows(GameObject roller, float digit)
	{
		return Vector3.Distance(roller.transform.localRotation * Vector3.up, Quaternion.AngleAxis(digit * -36, Vector3.left) * Vector3.up) < 0.01f;
	}

	[Fact]
	public void AndroidRollersCountTheScoreAndAwardTokensSlideToTheNextTarget()
	{
		Harness h = new Harness();
		h.Play();
		HUDScript hud = h.game.GetComponent<HUDScript>();
		Engine.Frames(90);
		Assert.Contains("object Pause Button", h.Screen());
		Assert.True(Shows(hud.levelRollers[0], 1) && Shows(hud.timerRollers[0], 1));
		GameObject[] icons = hud.awardIconPositions;
		// Only the last two of the six icons are lit for the first target. Icon 4 sits at -2.4 +
		// 0.6 * 4 = 0.
		Assert.Equal(new[] { 4, 5 }, Enumerable.Range(0, 6).Where(i => icons[i].renderer.enabled));
		Assert.Equal(-2.4f + 0.6f * 4, icons[4].transform.position.x, 1);

		h.Line(h.Balloons(BalloonType.YELLOW));
		Engine.Frames(150);
		// Roller 0 reading 0 and roller 1 reading 1 is a displayed 10, counted with a single tick
		// sound.
		Assert.True(Shows(hud.scoreRollers[0], 0) && Shows(hud.scoreRollers[1], 1));
		Assert.Single(Regex.Matches(h.Said, "sound counterTick"));
		// The next target lights three icons, and icon 3 moves to -2.4 + 0.6 * 3 = -0.6.
		Assert.Equal(new[] { 3, 4, 5 }, Enumerable.Range(0, 6).Where(i => icons[i].renderer.enabled));
		Assert.Equal(-2.4f + 0.6f * 3, icons[3].transform.position.x, 1);
	}
}
