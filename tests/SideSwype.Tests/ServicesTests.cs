/*
 * Drives fresh Sessions with taps and swipes and checks what reaches GameServices and the console:
 * the trial limit, service overlays, goal reports, score sharing and the one-time rating prompt.
 */
using Ralvelia;
using UnityEngine;
using Xunit;

public class ServicesTests
{
	[Fact]
	public void After75SwypesTheTrialEndsOnTheMainMenuAndPurchaseLeavesItATrial()
	{
		var s = Play.Start();
		// At 74 moves, the single swipe below is the one that reaches the 75-swipe trial limit.
		s.game.moves = 74;
		string log = Log.Of(() => { Play.SwipeRight(s); s.player.Wait(1f); });
		Assert.Contains("Trial mode complete", log);
		Assert.Equal(GameState.GS_MAIN_MENU, s.State);
		Assert.True(s.Showing(UIHeader.UH_OVERLAY, UIElementType.PURCHASE_GAME));

		// Session turns trial mode on, so the logged purchase leaves the game a trial with the
		// overlay still up.
		log = Log.Of(() => { s.Tap(270, 412); s.player.Wait(1f); });
		Assert.Contains("Purchasing Game", log);
		Assert.True(GameServices.IsTrialMode());
		Assert.True(s.Showing(UIHeader.UH_OVERLAY, UIElementType.PURCHASE_GAME));
		s.Tap(270, 547);	// QUIT
		Assert.True(s.player.ended);
	}

	[Fact]
	public void TheServiceButtonsOpenTheStandInOverlays()
	{
		var s = new Session();
		s.Tap(270, 592);
		s.Tap(270, 739);
		// Only the newest entry of reported is checked, so earlier reports don't matter.
		Assert.Equal("showing the GOOGLE PLAY achievements overlay", GameServices.reported[GameServices.reported.Count - 1]);
		s.Tap(270, 795);
		s.Tap(270, 480);
		s.Tap(270, 739);
		Assert.Equal("showing the GOOGLE PLAY leaderboard 0", GameServices.reported[GameServices.reported.Count - 1]);
	}

	[Fact]
	public void AGoalIsReportedToTheServices()
	{
		var s = new Session();
		s.game.achievements.AchieveAddValue(RUI.ACH_SCORE_2500, 1);
		Assert.Equal("achievement ACHIEVEMENT_ID_6 = 100%", GameServices.reported[GameServices.reported.Count - 1]);
	}

	[Fact]
	public void TweetScoreSharesTheScore()
	{
		var s = Play.Start();
		// One empty cell and no three in a line set up the game over asserted below.
		Board.AlmostFull(s.game);
		s.game.score = 321;
		Play.SwipeRight(s);
		s.Tap(270, 480);
		Assert.Contains("I scored 321 in SideSwype!", Log.Of(() => s.Tap(270, 615)));
		Assert.Equal(GameState.GS_GAMEOVER, s.State);
	}

	[Fact]
	public void After2500BlocksTheMainMenuAsksForARatingOnce()
	{
		var s = new Session();
		s.game.achievements.achieve_value[(int)Achievements.Types.BLOCKS] = 2500;
		s.Tap(270, 592);
		s.Tap(270, 795);
		Assert.True(s.Showing(UIHeader.UH_OVERLAY, UIElementType.RATE_GAME));
		Assert.Contains("OpenURL: market://details?id=com.ralvelia.sideswype", Log.Of(() => s.Tap(270, 412)));
		Assert.True(s.Showing(UIHeader.UH_OVERLAY, UIElementType.MAIN_MENU));
		// Leaving the stats screen again shows the plain main menu, proving the prompt appears
		// only once.
		s.Tap(270, 592);
		s.Tap(270, 795);
		Assert.True(s.Showing(UIHeader.UH_OVERLAY, UIElementType.MAIN_MENU));

		// A fresh Session checks the decline path: no URL opens, yet the prompt is marked done.
		s = new Session();
		s.game.achievements.achieve_value[(int)Achievements.Types.BLOCKS] = 2500;
		s.Tap(270, 592);
		s.Tap(270, 795);
		Assert.DoesNotContain("OpenURL", Log.Of(() => s.Tap(270, 547)));	// NO THANKS
		Assert.True(s.game.rate_the_game_done);
		Assert.True(s.Showing(UIHeader.UH_OVERLAY, UIElementType.MAIN_MENU));
	}
}
