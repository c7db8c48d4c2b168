/*
 * These tests walk the menus through the harness: splash, main menu, level-set panels, pause,
 * options and the Android keys. Each test starts from a new Harness, which gives a fresh save
 * folder unless one is built with Harness.Saved. That saved state decides which buttons are
 * enabled, which level Play resumes and which sets the panels can reach. Each check reads the game
 * state, the persistent data or the printed output after the menus settle.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
	[Fact]
	public void SplashOpensTheMainMenu()
	{
		Harness h = new Harness();
		Assert.NotNull(h.Item("splash"));
		h.Tap("invisibleButtonStyle");
		Assert.Equal(GameState.FRONT_END, h.game.gameState);
		Assert.NotNull(h.Item("PLAY"));
		// On a fresh save folder no level has been reached, so CONTINUE is drawn but disabled.
		Assert.True(h.Item("CONTINUE").disabled);
	}

	[Fact]
	public void MainMenuPlaysOpensPagesAndQuitsAfterTheSellUp()
	{
		Harness h = new Harness();
		h.Tap("invisibleButtonStyle");
		h.Tap("INSTRUCTIONS");
		h.Tap("WEBSITE");
		// The instruction and website taps print two open lines, one of them a Play store page.
		Assert.Equal(2, h.Said.Split('\n').Count(l => l.StartsWith("open http")));
		Assert.Contains("open https://play.google.com/store/apps/details?id=", h.Said);
		h.Tap("QUIT");
		Assert.Equal(GameState.PAX_SELLUP, h.game.gameState);
		// Two taps on the full-screen invisible button move the sell-up on to the page holding the
		// final buy button.
		h.Tap("invisibleButtonStyle");
		h.Tap("invisibleButtonStyle");
		Assert.NotNull(h.Item("finalBuyButton"));
		h.Tap("finalNoThanksButton");
		Assert.True(Engine.quitting);
		Assert.Contains("analytics LevelQuit", h.Said);

		h = new Harness();
		h.Play();
		Assert.Equal(GameState.MAIN_GAME, h.game.gameState);
		Assert.Equal(0, h.data.level);
		Assert.Equal(5, h.game.ballScripts.Count);

		// With set 0 complete and 3 levels saved as reached, Play resumes at level 2 with six
		// balloons. Winning it ends the set, and the banner tap returns to the front end on set 1.
		h = new Harness(Harness.Saved("highestSetAchieved=1", "highestLevelsInSetReached0=3", "levelSetComplete0=True"));
		h.Play();
		Assert.Equal(2, h.data.level);
		Assert.Equal(6, h.game.ballScripts.Count);
		h.WinLevel();
		Engine.Tap(240, 400);
		Engine.Frames(30);
		Assert.Equal(GameState.FRONT_END, h.game.gameState);
		Assert.Equal(1, h.data.currentLevelSet);
	}

	[Fact]
	public void LevelSetPanelsShowProgressAndSwipeToUnlockedSets()
	{
		Harness h = new Harness(Harness.Saved("highestSetAchieved=1", "highestLevelsInSetReached0=2", "levelSetHighScore0=340", "highestAwardIndex0=1", "levelSetComplete0=True"));
		h.Tap("invisibleButtonStyle");
		// Two levels saved as reached show on the panel as level number 3.
		Assert.Equal("3", h.Item("levelNumberStyle").text);
		Assert.Equal("340", h.Item("highScoreStyle").text);
		Assert.Equal("66", h.Item("progressBarStyle").text);
		Assert.NotNull(h.Item("ballAward1"));
		Assert.NotNull(h.Item("trophy1"));
		Assert.Equal(3, Engine.guiItems.Count(i => i.image.StartsWith("trophy")));

		// A right-to-left drag moves to set 1. A second one stays there, since highestSetAchieved
		// is 1, and a left-to-right drag returns to set 0.
		Engine.Drag(new Vector2(440, 400), new Vector2(280, 400));
		Engine.Frames(60);
		Assert.Equal(1, h.data.currentLevelSet);
		Assert.Equal("2", h.Item("levelSetStyle").text);
		Engine.Drag(new Vector2(440, 400), new Vector2(280, 400));
		Engine.Frames(60);
		Assert.Equal(1, h.data.currentLevelSet);
		Engine.Drag(new Vector2(280, 400), new Vector2(440, 400));
		Engine.Frames(60);
		Assert.Equal(0, h.data.currentLevelSet);
	}

	[Fact]
	public void PauseResumesReplaysAndLeaves()
	{
		Harness h = new Harness();
		h.Play();
		h.Pause();
		Assert.Equal(GameState.PAUSED, h.game.gameState);
		// Pausing also stops time by setting timeScale to 0.
		Assert.Equal(0f, Time.timeScale);
		h.Tap("miniMenuPlayStyle");
		Assert.Equal(GameState.MAIN_GAME, h.game.gameState);

		balloonScript[] reds = h.Balloons(BalloonType.RED);
		h.Line(reds[0], reds[1], reds[2]);
		h.Pause();
		h.Tap("miniMenuReplayStyle");
		// Replay brings back the tutorial, so it is skipped before the level is checked as
		// restarted with five balloons and no score.
		h.Tap("skipButtonStyle");
		Assert.Equal(GameState.MAIN_GAME, h.game.gameState);
		Assert.Equal(5, h.game.ballScripts.Count);
		Assert.Equal(0, h.data.score);

		h.Pause();
		h.Tap("miniOptionsButtonStyle");
		Assert.Equal(GameState.OPTIONS, h.game.gameState);
		// Options opened from the pause menu return to the pause menu, not to the game.
		h.Tap("PLAY");
		Assert.Equal(GameState.PAUSED, h.game.gameState);
		h.Tap("miniMenuMenuStyle");
		Assert.Equal(GameState.FRONT_END, h.game.gameState);
		// Going to the menu from pause removes every balloon.
		Assert.Empty(h.game.ballScripts);
	}

	[Fact]
	public void OptionsSetTheRowsBuyPageAndHiddenReset()
	{
		Harness h = new Harness(Harness.Saved("timedScore=40"));
		h.Tap("invisibleButtonStyle");
		h.Tap("OPTIONS");
		Assert.NotNull(h.Item("demo1: store"));
		h.TapItem(h.Option(1, 3));
		Assert.Equal(3, h.data.musicLevel);
		Assert.Equal(1f, h.game.musicObject.GetComponent<MusicControl>().masterVolume);
		h.TapItem(h.Option(3, 3));
		Assert.Equal(3, h.data.qualityLevel);
		Engine.Frames(2);
		// Two frames are run before the fixed step is checked for quality level 3.
		Assert.Equal(0.01f, Time.fixedDeltaTime);
		h.TapItem(h.Option(2, 0));
		Assert.Equal(0, h.data.hapticLevel);
		// The tapped button's image shows the chosen level.
		Assert.Equal("knob0", h.Option(2, 0).image);

		h.Tap("optionWebsiteButtonStyle");
		// Output is fresh for this harness, so exactly one open line comes from the website
		// button.
		Assert.Single(h.Said.Split('\n'), l => l.StartsWith("open http"));
		h.Tap("optionBuyButtonStyle");
		Assert.Equal(GameState.PROMPT_FOR_PURCHASE, h.game.gameState);
		h.Tap("finalNoThanksButton");
		h.Tap("OPTIONS");
		h.Tap("optionMenuButtonStyle");
		Assert.Equal(GameState.FRONT_END, h.game.gameState);

		h.Tap("OPTIONS");
		// Eight quick taps on the first option of row 0 act as the hidden reset: the game returns
		// to the splash, and the saved prefs now hold musicLevel=2 and timedScore=0 in place of
		// the saved 40.
		for (int i = 0; i < 8; i++) h.TapItem(h.Option(0, 0), 5);
		Assert.Equal(GameState.SPLASH, h.game.gameState);
		Assert.Equal(2, h.data.musicLevel);
		string prefs = System.IO.File.ReadAllText(System.IO.Path.Combine(h.folder, "prefs.txt"));
		Assert.Contains("musicLevel=2", prefs);
		Assert.Contains("timedScore=0", prefs);
	}

	[Fact]
	public void AndroidKeysOpenOptionsAndQuitOutsidePlay()
	{
		Harness h = new Harness();
		h.Play();
		h.Pause();
		// The menu key opens options even from the pause menu, and resuming keeps all five
		// balloons.
		Engine.Key("menu");
		Assert.Equal(GameState.OPTIONS, h.game.gameState);
		h.Tap("PLAY");
		Assert.Equal(GameState.PAUSED, h.game.gameState);
		h.Tap("miniMenuPlayStyle");
		Assert.Equal(GameState.MAIN_GAME, h.game.gameState);
		Assert.Equal(5, h.game.ballScripts.Count);

		h.Pause();
		h.Tap("miniOptionsButtonStyle");
		h.Tap("PLAY");
		h.Tap("miniMenuMenuStyle");
		Engine.Key("menu");
		h.Tap("optionMenuButtonStyle");
		Assert.Equal(GameState.FRONT_END, h.game.gameState);
		// At the front end, escape quits the application and logs it.
		Engine.Key("escape");
		Assert.True(Engine.quitting);
		Assert.Contains("log Application Quits", h.Said);
	}
}
