/*
 * These tests play levels through the harness by dragging lines over balloons at their screen
 * positions. They check scoring, bursting, the finesse and joker multipliers, award lines, winning
 * and losing, jiggling, lights, materials and analytics. Most checks read the persistent data, the
 * controller's balloon list, the printed output, or the frame printed by Screen. Saved prefs pick
 * the level or set to start on. Play skips the tutorial when it shows, so each test begins in the
 * main game.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class PlayTests : SceneTest
{
	/// <summary>
	/// The line is escaped so that brackets and dots in it match literally.
	/// </summary>
	static int Count(string text, string line) { return Regex.Matches(text, Regex.Escape(line)).Count; }

	[Fact]
	public void ALineOfOneColourBurstsAndScores()
	{
		Harness h = new Harness();
		h.Play();
		balloonScript[] reds = h.Balloons(BalloonType.RED);
		balloonScript yellow = h.Balloons(BalloonType.YELLOW)[0];
		Vector2 a = h.Place(reds[0]), b = h.Place(reds[1]), c = h.Place(reds[2]), y = h.Place(yellow);
		// This point lies above the reds, half the red-to-yellow gap away from them. A drag that
		// leaves the balloons this way between a and c bursts nothing.
		float above = a.y - (y.y - a.y) / 2;
		Engine.Drag(a, new Vector2(a.x, above), new Vector2(c.x, above), c);
		Assert.Equal(0, h.data.score);
		Assert.Equal(5, h.game.ballScripts.Count);
		Engine.Press(a.x, a.y);
		for (int i = 1; i <= 10; i++) Engine.Move(a.x + (b.x - a.x) * i / 10, a.y);
		// Moving on from the second red to the yellow does not add the yellow, so only two
		// balloons stay selected.
		for (int i = 1; i <= 10; i++) Engine.Move(b.x + (y.x - b.x) * i / 10, b.y + (y.y - b.y) * i / 10);
		attemptBalloonBurst burst = h.game.GetComponent<attemptBalloonBurst>();
		Assert.Equal(2, burst.selectedBalloons.Count);
		Assert.Contains("object Connecting Line", h.Screen());
		Mesh drawn = Engine.objects.Single(o => o.name == "Connecting Line").GetComponent<MeshFilter>().mesh;
		Engine.Move(b.x, b.y);
		// Backing onto b destroys the old line mesh, which Unity's bool conversion reports as
		// false.
		Assert.False(drawn);
		Engine.Move(c.x, c.y);
		Engine.Release();
		// Three reds score 15 and leave two balloons, though the reds are only marked destroyed
		// until later frames.
		Assert.Equal(15, h.data.score);
		Assert.Equal(2, h.game.ballScripts.Count);
		Assert.True(reds.All(r => r.destroyed));
		Engine.Frame();
		Assert.Contains("(8 vertices)", h.Screen().Split('\n').Single(l => l.Contains("Score Effect numbers")));
		Engine.Frames(60);
		Assert.Equal(3, Count(h.Said, "sound ballRemove"));
		// Sixty frames later each red has played its remove sound and compares equal to null.
		Assert.True(reds.All(r => r == null));
	}

	[Fact]
	public void LinesInQuickSuccessionRaiseTheFinesseMultiplier()
	{
		Harness h = new Harness();
		h.Play();
		h.Line(h.Balloons(BalloonType.RED));
		h.Line(h.Balloons(BalloonType.YELLOW));
		Assert.Equal(10, h.game.finesseMultiplier);
		// The yellow pair's 10 points are multiplied by finesse 10, on top of the reds' 15, giving
		// 115.
		Assert.Equal(15 + 10 * 10, h.data.score);
		Engine.Frame();
		Assert.Contains("(12 vertices)", h.Screen().Split('\n').Single(l => l.Contains("Finesse Effect numbers")));
	}

	[Fact]
	public void AnAwardLineEarnsItsBonusAndAllAwardsShowTheTrophy()
	{
		Harness h = new Harness(Harness.Saved("currentLevelSet=1", "highestSetAchieved=1"));
		h.Play();
		int index;
		// The award line string starts as CC, and bursting the reds changes it to BC.
		Assert.Equal("CC", h.game.getBestAwardLine(out index));
		h.Line(h.Balloons(BalloonType.RED));
		// The expected score is the line's 2 * 10 plus a bonus of 100.
		Assert.Equal(2 * 10 + 100, h.data.score);
		Assert.Equal("BC", h.game.getBestAwardLine(out index));
		Engine.Frames(150);
		Assert.Contains("texture cubeAward0", h.Screen());
		h.Line(h.Balloons(BalloonType.GREEN));
		// The green line completes every award in set 1, and the menu then shows the second
		// trophy.
		Assert.True(h.data.getAllAwardsInSetGot(1));
		Assert.Equal(0, h.data.getHighestAwardIndex(1));
		Engine.Frames(30);
		h.Tap("miniMenuMenuStyle");
		Assert.NotNull(h.Item("trophy2"));
	}

	[Fact]
	public void JokersShowTheirNumberOverASpinningPlateAndMultiplyTheLine()
	{
		Harness h = new Harness(Harness.Saved("highestLevelsInSetReached0=2"));
		h.Play();
		Assert.Equal(2, h.data.level);
		balloonScript[] jokers = h.Balloons(BalloonType.JOKER);
		Assert.Equal(1, jokers[0].multiplierValue);
		Engine.Frame();
		string screen = h.Screen();
		Assert.Equal(2, Count(screen, "material multiplierBack"));
		// The trailing newline keeps multiplierBack and multiplierShadow from also matching.
		Assert.Equal(2, Count(screen, "material multiplier\n"));
		Assert.Equal(2, Count(screen, "material multiplierShadow"));
		balloonScript[] reds = h.Balloons(BalloonType.RED);
		h.Line(reds[0], jokers[0], jokers[1], reds[1]);
		// Each red adds 5 and the jokers add nothing, and the sum of 10 is doubled to 20.
		Assert.Equal((5 + 0 + 0 + 5) * 2, h.data.score);
	}

	[Fact]
	public void ALevelIsWonWhenOnlyPenaltyBalloonsAreLeft()
	{
		Harness h = new Harness();
		h.Play();
		h.WinLevel();
		Assert.Equal(GameState.LEVEL_WON, h.game.gameState);
		Assert.Contains("object Level Complete Banner", h.Screen());
		// Winning saves the reached level straight to prefs.txt.
		Assert.Contains("highestLevelsInSetReached0=1", System.IO.File.ReadAllText(System.IO.Path.Combine(h.folder, "prefs.txt")));
		h.Tap("miniMenuNextStyle");
		Assert.Equal(GameState.MAIN_GAME, h.game.gameState);
		Assert.Equal(1, h.data.level);
		Assert.Equal(8, h.game.ballScripts.Count);
		h.WinLevel();
		Assert.Equal(GameState.LEVEL_WON, h.game.gameState);
		h.Tap("miniMenuMenuStyle");
		Assert.Equal(GameState.FRONT_END, h.game.gameState);
		// CONTINUE resumes at the highest level reached, which is level 2 after winning levels 0
		// and 1.
		h.Tap("CONTINUE");
		Assert.Equal(2, h.data.level);
		Assert.Equal(GameState.MAIN_GAME, h.game.gameState);
	}

	[Fact]
	public void ALevelIsLostWithOneBalloonOfAColourLeftWhichThePulsingLightMarks()
	{
		Harness h = new Harness();
		h.Play();
		balloonScript[] reds = h.Balloons(BalloonType.RED);
		// Bursting two of the three reds leaves one red, which cannot form a line, so the level is
		// lost.
		h.Line(reds[0], reds[1]);
		Engine.Frames(10);
		Assert.True(h.game.levelLost);
		Assert.Contains("object Game Over Banner", h.Screen());
		Vector3 light = h.game.selectedLight.transform.position;
		// Only x and z are compared, as the light's height need not match the balloon's.
		Assert.Equal(reds[2].transform.position.x, light.x);
		Assert.Equal(reds[2].transform.position.z, light.z);
		float intensity = h.game.selectedLight.intensity;
		Engine.Frames(3);
		Assert.NotEqual(intensity, h.game.selectedLight.intensity);
		Assert.Contains("light Selected Light at " + h.Place(reds[2]), h.Screen());
		Engine.Tap(240, 700);
		// The tap does not leave the lost state at once. After 30 frames the selection is cleared
		// and the score is kept.
		Assert.Equal(GameState.LEVEL_LOST, h.game.gameState);
		Engine.Frames(30);
		Assert.Equal(5, h.data.score);
		Assert.False(h.game.GetComponent<attemptBalloonBurst>().selectedBalloons.Any());
		h.Tap("miniMenuRestartStyle");
		Assert.False(h.game.levelLost);
		Assert.Equal(5, h.game.ballScripts.Count);
	}

	[Fact]
	public void TheLastColouredBalloonIsMarkedNotAPenaltyBalloon()
	{
		Harness h = new Harness(Harness.Saved("highestLevelsInSetReached0=1"));
		h.Play();
		Assert.True(h.game.ballScripts[0].isWhiteBall());
		h.Line(h.Balloons(BalloonType.GREEN));
		balloonScript[] blues = h.Balloons(BalloonType.BLUE);
		h.Line(blues[0], blues[1]);
		Engine.Frames(5);
		Assert.True(h.game.levelLost);
		Assert.Equal(blues[2].transform.position.x, h.game.selectedLight.transform.position.x);
		Assert.Equal(blues[2].transform.position.z, h.game.selectedLight.transform.position.z);
		Assert.Contains("log dolastballeffect", h.Said);
	}

	[Fact]
	public void SpaceJigglesTheBalloonsWhichHitEachOtherWithSoundAndVibration()
	{
		Harness h = new Harness();
		h.Play();
		Vector3[] before = h.game.ballScripts.Select(b => b.transform.position).ToArray();
		Engine.Key("space");
		Engine.Frames(2);
		Vector3[] after = h.game.ballScripts.Select(b => b.transform.position).ToArray();
		Assert.NotEqual(before, after);
		// In ballScripts order the positions differ. Sorted by x, then z, the same positions
		// compare equal.
		Assert.Equal(before.OrderBy(p => p.x * 100 + p.z), after.OrderBy(p => p.x * 100 + p.z));
		Assert.Contains("vibrate 20 ms", h.Said);
		Assert.Contains("sound ballHit", h.Said);
	}

	[Fact]
	public void TiltTurnsTheWhiteBallLightWhichFlashesFasterAsPenaltyBalloonsClose()
	{
		Harness h = new Harness(Harness.Saved("highestLevelsInSetReached0=1"));
		h.Play();
		whiteBallLightScript light = h.game.whiteBallLight.GetComponent<whiteBallLightScript>();
		Engine.Tilt(new Vector3(0, -1, 0));
		Engine.Frames(3);
		// A downward tilt turns the white-ball light to face along +x.
		Assert.Equal(1f, h.game.whiteBallLight.transform.forward.x, 3);
		Assert.Equal(0f, light.flashSpeed);
		// Jiggling repeats, up to 20 times, until the light starts flashing. The expected speed is
		// (2 - d) / 2 * 20, where d is the nearest gap between two white balloons; for d = 1 that
		// gives 10.
		for (int i = 0; i < 20 && light.flashSpeed == 0; i++) { Engine.Key("space"); Engine.Frame(); }
		float nearest = h.game.whiteBalloons.SelectMany(a => h.game.whiteBalloons.Where(b => b != a), (a, b) => Vector3.Distance(a.transform.position, b.transform.position)).Min();
		Assert.Equal((2 - nearest) / 2 * 20, light.flashSpeed, 3);
	}

	[Fact]
	public void TheQualityRowSwitchesTheBalloonsMaterialAndKeepsTheirTextures()
	{
		Harness h = new Harness();
		h.Play();
		Renderer red = h.Balloons(BalloonType.RED)[0].renderer;
		Assert.Equal("Diffuse", red.sharedMaterial.shader.name);
		Assert.Equal("ball0", red.sharedMaterial.mainTexture.name);
		Assert.DoesNotContain("object Shadow", h.Screen());
		h.Pause();
		h.Tap("miniOptionsButtonStyle");
		h.TapItem(h.Option(3, 3));
		h.Tap("PLAY");
		h.Tap("miniMenuPlayStyle");
		// Quality 3 swaps the shader to Bumped Diffuse with a bump map while the main texture
		// stays ball0. A Shadow object also appears.
		Assert.Equal("Bumped Diffuse", red.sharedMaterial.shader.name);
		Assert.Equal("ball0", red.sharedMaterial.mainTexture.name);
		Assert.Equal("ballNormal0", red.sharedMaterial.GetTexture("_BumpMap").name);
		Assert.Contains("object Shadow", h.Screen());
	}

	[Fact]
	public void LevelsStartedWonLostAndQuitAreLogged()
	{
		Harness h = new Harness();
		h.Play();
		Assert.Contains("analytics LevelStarted Level=0 Mode=PUZZLE", h.Said);
		h.WinLevel();
		// The win logs 115, the same total as a red line followed by a yellow line.
		Assert.Contains("analytics LevelWon Number=0 Score=115", h.Said);
		h.Tap("miniMenuNextStyle");
		balloonScript[] blues = h.Balloons(BalloonType.BLUE);
		h.Line(blues[0], blues[1]);
		Engine.Frame();
		Assert.Contains("analytics LevelLost Number=1 Score=125", h.Said);
		Engine.Frames(30);
		h.Tap("miniMenuRestartStyle");
		h.Pause();
		h.Tap("miniMenuMenuStyle");
		// Each log line carries the level number and the score at that moment.
		Assert.Contains("analytics LevelQuit Number=1 Score=62", h.Said);
	}
}
