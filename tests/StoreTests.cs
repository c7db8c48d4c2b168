/*
 * Drives the game scene through a test harness to check the store: trial expiry through two
 * sell-up screens to the purchase prompt, a purchase the store reports as failed, a paid inventory
 * unlocking a further level set, and an unpaid player held on the last free set. A last test
 * checks the score line a completed set posts to a local server.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class StoreTests : SceneTest
{
	[Fact]
	public void WhenTheTrialRunsOutTheSellUpLeadsToThePromptAndNoThanksGivesLessTime()
	{
		Harness h = new Harness(Harness.Saved("secondsFreePlayRemaining=1", "timesPromptedToPurchase=1", "highestLevelsInSetReached0=1"));
		h.Play();
		// With one second of free play seeded, the game is still running here with the trial at
		// zero; the sell-up appears only after the next 60 frames.
		Engine.Frames(29 * 30);
		Assert.Equal(GameState.MAIN_GAME, h.game.gameState);
		Assert.Equal(0f, h.data.secondsFreePlayRemaining);
		Engine.Frames(60);
		Assert.Equal(GameState.PAX_SELLUP, h.game.gameState);
		Assert.NotNull(h.Item("sellUp1"));
		h.Tap("invisibleButtonStyle");
		Assert.NotNull(h.Item("sellUp2"));
		h.Tap("invisibleButtonStyle");
		Assert.Equal(GameState.PROMPT_FOR_PURCHASE, h.game.gameState);
		Assert.NotNull(h.Item("finalBuyButton"));
		// Declining resets free play to 480 seconds and raises the prompt count from the seeded 1
		// to 2.
		h.Tap("finalNoThanksButton");
		Assert.Equal(GameState.FRONT_END, h.game.gameState);
		Assert.Equal(480f, h.data.secondsFreePlayRemaining);
		Assert.Equal(2, h.data.timesPromptedToPurchase);
	}

	[Fact]
	public void BuyWaitsForTheStoreWhichAnswersThatThePurchaseFailed()
	{
		Harness h = new Harness();
		h.Tap("invisibleButtonStyle");
		h.Tap("OPTIONS");
		Assert.NotNull(h.Item("demo1: store"));
		h.Tap("optionBuyButtonStyle");
		h.Tap("finalBuyButton", 1);
		// The store does not answer at once, so the game waits until the frames below let it
		// report failure; no set is bought.
		Assert.Equal(GameState.WAITING_FOR_MARKET, h.game.gameState);
		Assert.NotNull(h.Item("Waiting for confirmation"));
		Engine.Frames(40);
		Assert.Equal(GameState.PURCHASE_FAILED, h.game.gameState);
		Assert.NotNull(h.Item("Purchase Failed"));
		h.Tap("CONTINUE");
		Assert.Equal(GameState.FRONT_END, h.game.gameState);
		Assert.Equal(0, h.data.maxSetPurchased);
	}

	[Fact]
	public void APaidInventoryOpensTheSetBeyondTheFreeOnes()
	{
		Harness h = new Harness(Harness.Saved("currentLevelSet=2", "highestSetAchieved=2"), paid: true);
		Assert.Equal(1, h.data.maxSetPurchased);
		h.Tap("invisibleButtonStyle");
		// A leftward drag from x 440 to x 280 moves the level-set selection; paid, it reaches set
		// 3, while the same drag in the unpaid test stays on set 2.
		Engine.Drag(new Vector2(440, 400), new Vector2(280, 400));
		Engine.Frames(30);
		Assert.Equal(3, h.data.currentLevelSet);
		h.Tap("OPTIONS");
		Assert.NotNull(h.Item("full1: store"));
		Assert.Null(h.Item("optionBuyButtonStyle"));
	}

	[Fact]
	public void CompletingTheLastFreeSetLeadsUnpaidToTheSellUp()
	{
		Harness h = new Harness(Harness.Saved("currentLevelSet=2", "highestSetAchieved=2"));
		h.Play();
		h.CompleteSet();
		Assert.True(h.data.setComplete(2));
		Assert.Equal(2, h.data.currentLevelSet);
		Assert.Equal(GameState.PAX_SELLUP, h.game.gameState);
		h.Tap("invisibleButtonStyle");
		h.Tap("finalNoThanksButton");
		Engine.Drag(new Vector2(440, 400), new Vector2(280, 400));
		Engine.Frames(60);
		h.Tap("CONTINUE");
		Assert.Equal(2, h.data.currentLevelSet);
		// Reopening from the same folder checks that set 2 was saved, not only shown.
		Engine.Quit();
		h = new Harness(h.folder);
		Assert.Equal(2, h.data.currentLevelSet);
	}

	[Fact]
	public void ANewSetHighScoreReachesTheHighScoreServer()
	{
		// Binding port 0 lets the system pick a free loopback port, which is read and released so
		// the server can take it.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		using (HighScoreServer server = new HighScoreServer("http://127.0.0.1:" + port + "/gamescores/"))
		{
			Harness h = new Harness(Harness.Saved("currentLevelSet=1", "highestSetAchieved=1"), scores: "http://127.0.0.1:" + port + "/gamescores/highscores.php");
			h.Play();
			h.CompleteSet();
			Assert.True(h.data.setComplete(1));
			Assert.Equal(2, h.data.currentLevelSet);
			Assert.Equal(GameState.FRONT_END, h.game.gameState);
			// Polls every 100 ms for up to about 10 seconds, stopping once a score arrives.
			for (int i = 0; i < 100 && server.scores.Count == 0; i++) Thread.Sleep(100);
			// Single needs exactly one posted line: game name, set 1 high score, player name and
			// the next set's label, tab-separated.
			Assert.Equal(h.game.gameName + "\t" + h.data.getLeveSetHighScore(1) + "\t" + h.data.playerName + "\tLevel set 2", server.scores.Single());
		}
	}
}
