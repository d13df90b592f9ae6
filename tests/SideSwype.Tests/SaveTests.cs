/*
 * Checks what survives a restart. The options, goal values, best lists and a game left through the
 * pause menu are set, the session ends, and s.Start brings up a new game that reads them back. A
 * game that ended in a full board instead starts fresh.
 */
using Ralvelia;
using UnityEngine;
using Xunit;

public class SaveTests
{
	[Fact]
	public void OptionsGoalsAndBestListsComeBackOnTheNextStart()
	{
		var s = new Session();
		RGame g = s.game;
		// Each value is set away from its default so that the reload can prove it was saved.
		g.opt_sfx_volume = 1; g.opt_music_volume = 2; g.opt_music_track = 2; g.color_idx = 4;
		g.opt_dark_bg = true; g.opt_reduce_shake = true; g.opt_fast_anim = true; g.opt_power_save = true;
		g.achievements.achieve_value[4] = 3;
		g.achievements.achieve_complete[9] = true;
		g.high_scores[14] = 12;
		g.high_moves[4] = 9;
		s.player.Key(KeyCode.Escape);	// quits: saved on the way out
		Assert.True(s.player.ended);

		s.Start();
		g = s.game;
		Assert.Equal(new[] { 1, 2, 2, 4 }, new[] { g.opt_sfx_volume, g.opt_music_volume, g.opt_music_track, g.color_idx });
		Assert.True(g.opt_dark_bg && g.opt_reduce_shake && g.opt_fast_anim && g.opt_power_save);
		// The saved power-save flag sets the frame rate again as the game starts.
		Assert.Equal(30, Application.targetFrameRate);
		Assert.Equal(3, g.achievements.achieve_value[4]);
		Assert.True(g.achievements.achieve_complete[9]);
		Assert.Equal(12, g.high_scores[14]);
		Assert.Equal(9, g.high_moves[4]);
	}

	[Fact]
	public void AGameLeftThroughThePauseMenuContinuesAfterARestart()
	{
		var s = Play.Start();
		Play.SwipeRight(s);
		s.Tap(270, 806);
		s.Tap(270, 795);
		s.player.Wait(1f);
		long score = s.game.score;
		int[] colors = new int[25];
		// The board is recorded by col*5+row, with -1 for an empty cell, so it can be compared
		// cell by cell after the restart.
		foreach (Cell c in s.game.grid.cells) colors[c.col * 5 + c.row] = c.type == CellType.EMPTY ? -1 : c.c_idx;
		s.player.Quit();

		s.Start();
		Assert.False(s.game.new_game);		// CONTINUE on the main menu
		s.Tap(270, 154);
		s.player.Wait(1f);
		Assert.Equal(GameState.GS_GAMEPLAY, s.State);
		Assert.Equal(score, s.game.score);
		Assert.Equal(1, s.game.moves);
		foreach (Cell c in s.game.grid.cells) Assert.Equal(colors[c.col * 5 + c.row], c.type == CellType.EMPTY ? -1 : c.c_idx);
	}

	[Fact]
	public void AFinishedGameStartsANewGameNextTime()
	{
		var s = Play.Start();
		Board.AlmostFull(s.game);
		Play.SwipeRight(s);
		s.player.Quit();
		s.Start();
		// The game ended before the quit, so nothing is kept to continue.
		Assert.True(s.game.new_game);
		s.Tap(270, 154);
		s.Tap(270, 795);
		s.player.Wait(1f);
		Assert.Equal(0, s.game.moves);
		// The new game starts with five blocks plus the first spawn of three.
		Assert.Equal(5 + 3, s.game.grid.CountLiveCells());
	}
}
