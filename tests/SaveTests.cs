/*
 * These tests cover PersistentData's saving and loading. Some build a bare controller whose data
 * reads the prefs of a save folder, save values, and build it again to compare. Others check the
 * unlock, purchase and award rules directly. The last two quit a full harness and start a new one
 * on the same folder, checking what carries over.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : SceneTest
{
	// A controller that no frame has run: PersistentData reads only its mode, starting set and spawner.
	static PersistentData Data()
	{
		GameObject go = new GameObject("controller");
		GameControllerScript game = go.AddComponent<GameControllerScript>();
		game.balloonSpawnerScript = go.AddComponent<balloonSpawner>();
		game.balloonSpawnerScript.setUpBalloonSpawner(game);
		// The data is stored on the controller as well as returned, so both refer to the one
		// object.
		return game.persistentData = new PersistentData(game);
	}

	static PersistentData Fresh()
	{
		// Saving no pairs points PlayerPrefs at a new empty folder, so every value read comes from
		// the defaults.
		Harness.Saved();
		Engine.Reset();
		return Data();
	}

	[Fact]
	public void SavedValuesAreReadBackByANewPersistentDataAndDefaultsFillTheRest()
	{
		PersistentData data = Fresh();
		// The defaults on an empty folder are haptic level 2, music 0, quality 0, 960 trial
		// seconds and ten high-score slots.
		Assert.Equal(2, data.hapticLevel);
		Assert.Equal(0, data.musicLevel);
		Assert.Equal(0, data.qualityLevel);
		Assert.Equal(960f, data.secondsFreePlayRemaining);
		Assert.Equal(SystemInfo.deviceName, data.playerName);
		Assert.Equal(10, data.levelSetHighScores.Length);

		data.puzzleScore = 1234;
		data.musicLevel = 3;
		data.levelSetHighScores[2] = 500;
		data.highestLevelsInSetReached[9] = 4;
		data.allAwardsGot[1] = true;
		data.highestSetAchieved = 2;
		data.secondsFreePlayRemaining = 12.5f;
		data.timesPromptedToPurchase = 2;
		data.saveData();
		// Only the engine is reset here. PlayerPrefs keeps the same folder, so the new data reads
		// back what saveData wrote.
		Engine.Reset();
		data = Data();
		Assert.Equal(1234, data.puzzleScore);
		Assert.Equal(3, data.musicLevel);
		Assert.Equal(500, data.getLeveSetHighScore(2));
		Assert.Equal(4, data.getHighestAcheivedLevelInSet(9));
		Assert.True(data.getAllAwardsInSetGot(1));
		Assert.Equal(2, data.highestSetAchieved);
		Assert.Equal(12.5f, data.secondsFreePlayRemaining);
		Assert.Equal(2, data.timesPromptedToPurchase);
	}

	[Fact]
	public void CompletingASetUnlocksTheNextOnceAndThePurchaseOpensTheFourth()
	{
		PersistentData data = Fresh();
		Assert.False(data.nextSetAvailable());
		// Marking the set achieved returns true the first time and false once it is already
		// marked.
		Assert.True(data.markCurrentSetAcheived());
		Assert.True(data.setComplete(0));
		Assert.True(data.nextSetAvailable());
		Assert.False(data.markCurrentSetAcheived());
		data.currentLevelSet = 1;
		Assert.False(data.nextSetAvailable());
		data.setMaxSetPurchased(1);
		// The purchase sets highestSetAchieved to the purchased index plus 2: 1 gives 3 and 0
		// gives 2.
		Assert.Equal(3, data.highestSetAchieved);
		data.setMaxSetPurchased(0);
		Assert.Equal(2, data.highestSetAchieved);
	}

	[Fact]
	public void TheAwardMultiplierGrowsWithTheAwardAndTheSet()
	{
		PersistentData data = Fresh();
		data.currentLevelSet = 2;
		data.incrementHighestAwardIndex();
		// In set 2 after one award the multiplier is 2 * 100 * 2 = 400. A second award, or set 0,
		// gives 0.
		Assert.Equal(2 * 100 * 2, data.getAwardMultiplierValue());
		data.incrementHighestAwardIndex();
		Assert.Equal(0, data.getAwardMultiplierValue());
		data.currentLevelSet = 0;
		Assert.Equal(0, data.getAwardMultiplierValue());
	}

	[Fact]
	public void ProgressSettingsAndTrialTimeAreRestoredAtTheNextStart()
	{
		Harness h = new Harness();
		h.Play();
		h.WinLevel();
		h.Tap("miniMenuNextStyle");
		Engine.Frames(60);
		h.Pause();
		h.Tap("miniOptionsButtonStyle");
		h.TapItem(h.Option(1, 3));
		float trial = h.data.secondsFreePlayRemaining;
		int score = h.data.score;
		// The trial time and score are read before quitting, so the next harness on the same
		// folder can be compared with them.
		Engine.Quit();

		h = new Harness(h.folder);
		Assert.Equal(score, h.data.score);
		Assert.Equal(1, h.data.level);
		Assert.Equal(1, h.data.getHighestAwardIndex(0));
		Assert.Equal(3, h.data.musicLevel);
		Assert.Equal(trial, h.data.secondsFreePlayRemaining);
		h.Tap("invisibleButtonStyle");
		Assert.False(h.Item("CONTINUE").disabled);
		// With progress saved, CONTINUE is enabled and a RESTART button is shown.
		Assert.NotNull(h.Item("RESTART"));
	}

	[Fact]
	public void ACompletedSetStaysUnlockedAfterARestart()
	{
		Harness h = new Harness();
		h.Play();
		h.CompleteSet();
		Assert.Equal(GameState.FRONT_END, h.game.gameState);
		Assert.Equal(1, h.data.currentLevelSet);
		Assert.True(h.data.setComplete(0));
		// Swiping back to set 0 before quitting makes the later swipe to set 1 rely on the saved
		// completion alone.
		Engine.Drag(new Vector2(280, 400), new Vector2(440, 400));
		Engine.Frames(30);
		Assert.Equal(0, h.data.currentLevelSet);
		float trial = h.data.secondsFreePlayRemaining;
		Engine.Quit();

		h = new Harness(h.folder);
		Assert.Equal(trial, h.data.secondsFreePlayRemaining);
		h.Tap("invisibleButtonStyle");
		Engine.Drag(new Vector2(440, 400), new Vector2(280, 400));
		Engine.Frames(30);
		Assert.Equal(1, h.data.currentLevelSet);
	}
}
