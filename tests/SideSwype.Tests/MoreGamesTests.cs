/*
 * Checks the more-games screen against the list the Session serves. It reads names, genre and the
 * new flag through MoreGames, and taps entries while Log.Of records any OpenURL call. It also
 * checks that the new flag clears once the screen has been seen and stays cleared after a restart.
 * Other tests cover news shown once in a pop-up that takes the next tap, and a server address that
 * cannot be read.
 */
using System.IO;
using Ralvelia;
using UnityEngine;
using Xunit;

public class MoreGamesTests
{
	[Fact]
	public void MoreGamesListsTheServersGamesAndOpensTheirLinks()
	{
		var s = new Session();
		s.Tap(270, 795);
		Assert.Equal(GameState.GS_MORE_GAMES, s.State);
		Assert.Equal(new[] { "Block Tower", "Comet Run", "Tile Garden", "Hex Lines", "Deep Orbit" },
			new[] { MoreGames.GetGameName(0), MoreGames.GetGameName(1), MoreGames.GetGameName(2), MoreGames.GetGameName(3), MoreGames.GetGameName(4) });
		Assert.Equal("Arcade", MoreGames.GetGameGenre(1));
		Assert.True(MoreGames.GetGameIsNew(1));
		// The second entry, at y 272, opens its store link.
		Assert.Contains("OpenURL: market://details?id=com.ralvelia.cometrun", Log.Of(() => s.Tap(270, 272)));
		Assert.DoesNotContain("OpenURL", Log.Of(() => s.Tap(270, 609)));	// coming soon
		Assert.Contains("OpenURL: " + MoreGames.server_url, Log.Of(() => s.Tap(270, 716)));	// ALL GAMES
		s.Tap(270, 795);
		Assert.Equal(GameState.GS_MAIN_MENU, s.State);
	}

	[Fact]
	public void TheNewFlashLastsUntilTheMoreGamesScreenHasBeenSeen()
	{
		var s = new Session();
		// The flag is set only until the more-games screen has been opened and closed once; the
		// restart shows that clearing it is saved.
		Assert.True(MoreGames.NewGameExists(5));
		s.Tap(270, 795);
		s.Tap(270, 795);
		Assert.False(MoreGames.NewGameExists(5));
		s.player.Quit();
		s.Start();
		Assert.False(MoreGames.NewGameExists(5));
	}

	[Fact]
	public void ServerNewsShowsOnceInAPopupThatHoldsTheInputUntilTapped()
	{
		var s = new Session(news: true);
		// The news pop-up is not shown when the first screen opens; it appears when the main menu
		// is shown again.
		Assert.False(PopupManager.DRAWING_POPUP);	// not on the first visit
		s.Tap(270, 592);
		s.Tap(270, 795);
		Assert.True(PopupManager.DRAWING_POPUP);
		// While the pop-up is drawn it takes the tap, so this tap closes it instead of opening
		// stats.
		s.Tap(270, 592);				// goes to the pop-up, not to STATS
		Assert.False(PopupManager.DRAWING_POPUP);
		Assert.Equal(GameState.GS_MAIN_MENU, s.State);
		s.Tap(270, 592);
		Assert.Equal(GameState.GS_ACHIEVEMENTS, s.State);
		s.Tap(270, 795);
		Assert.False(PopupManager.DRAWING_POPUP);	// once
	}

	[Fact]
	public void WithTheServerUnreachableTheScreenStillOpensAndTheGameGoesOn()
	{
		// A file address that does not exist makes the fetch fail.
		var s = new Session(server_url: "file:///nonexistent/sideswype/");
		s.Tap(270, 795);
		Assert.Equal(GameState.GS_MORE_GAMES, s.State);
		// With nothing fetched, names come back empty, the screen still opens, and tapping an
		// entry opens no store link.
		Assert.Equal(string.Empty, MoreGames.GetGameName(0));
		Assert.DoesNotContain("OpenURL: market", Log.Of(() => s.Tap(270, 159)));
		s.Tap(270, 795);
		Assert.Equal(GameState.GS_MAIN_MENU, s.State);
	}
}
