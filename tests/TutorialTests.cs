/*
 * Plays the first level through the tutorial, checking its steps, animation, replay and skip, then
 * checks that the two music tracks hand over as play starts, ends and returns to the menu.
 */
using UnityEngine;
using Xunit;

public class TutorialTests : SceneTest
{
	[Fact]
	public void TheFirstLevelOpensTheTutorialWhichRepeatsAndSkipsToPlay()
	{
		Harness h = new Harness(Harness.Saved("musicLevel=3"));
		Engine.Tap(240, 400);
		Engine.Frames(30);
		h.Tap("PLAY", 5);
		Assert.Equal(GameState.TUTORIAL, h.game.gameState);
		Assert.NotNull(h.Item("Touch a balloon"));
		Assert.NotNull(h.Item("replayTuteButtonStyle"));
		// The finger is at (160, 400) only on the first step; after 100 frames the second step has
		// moved it.
		Assert.Contains("object Tutorial Finger at (160.0, 400.0)", h.Screen());
		Engine.Frames(100);
		Assert.NotNull(h.Item("Drag to a neighbour of the same colour"));
		Assert.DoesNotContain("object Tutorial Finger at (160.0, 400.0)", h.Screen());
		// Comparing the finger's scale three frames apart shows it is animated.
		Transform finger = h.game.tutorialControls[0].GetComponent<tutorialAnimationControl>().foreGround1[0].transform;
		float scale = finger.localScale.x;
		Engine.Frames(3);
		Assert.NotEqual(scale, finger.localScale.x);
		h.Tap("replayTuteButtonStyle", 5);
		Assert.NotNull(h.Item("Touch a balloon"));
		h.Tap("skipButtonStyle");
		Assert.Equal(GameState.MAIN_GAME, h.game.gameState);
		Assert.DoesNotContain("Tutorial", h.Screen());
		h.Pause();
		h.Tap("miniMenuReplayStyle", 5);
		Assert.Equal(GameState.TUTORIAL, h.game.gameState);
		// A tutorial replayed from the pause menu runs with game time stopped.
		Assert.Equal(0f, Time.timeScale);
		h.Tap("skipButtonStyle");
		Engine.Frames(400);
		// Track 1 plays in the game and track 0 at the menu, so after skipping the game track is
		// at full volume and the menu track has stopped.
		AudioSource[] music = h.game.musicObject.GetComponent<MusicControl>().musicPlayerTracks;
		Assert.Equal(1f, music[1].volume);
		Assert.False(music[0].isPlaying);
	}

	[Fact]
	public void MenuAndGameMusicCrossfadeAsPlayStartsEndsAndReturns()
	{
		Harness h = new Harness(Harness.Saved("musicLevel=3", "highestLevelsInSetReached0=1"));
		AudioSource[] music = h.game.musicObject.GetComponent<MusicControl>().musicPlayerTracks;
		Engine.Frames(60);
		Assert.True(music[0].isPlaying && music[0].volume > 0);
		h.Play();
		Engine.Frames(600);
		Assert.False(music[0].isPlaying);
		Assert.Equal(1f, music[1].volume);
		balloonScript[] blues = h.Balloons(BalloonType.BLUE);
		h.Line(blues[0], blues[1]);
		Engine.Frames(30);
		Assert.False(music[1].isPlaying);
		Assert.True(music[0].isPlaying);
		h.Tap("miniMenuMenuStyle");
		float menuVolume = music[0].volume;
		Engine.Frames(30);
		// The menu track fades back in, gaining over 0.15 volume within 30 frames.
		Assert.True(music[0].volume > menuVolume + 0.15f);
	}
}
