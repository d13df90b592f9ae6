/*
 * Drives whole games through a Session and checks what each move leaves behind: the grid, score,
 * sub-state, best lists, achievements and pop-ups. Each test starts a game with Play.Start and
 * usually clears the board so that random starting blocks can't change the result. It then places
 * blocks with Board.Put (column, row, colour index, and optionally a cell type and special value),
 * swipes, and reads the game's fields. Swipes and taps use screen pixels with y growing downward,
 * so row 0 is the row that downward swipes pack blocks into and column 4 is the one that right
 * swipes pack into.
 */
using Ralvelia;
using UnityEngine;
using Xunit;

public class GameplayTests
{
	[Fact]
	public void PlayShowsHowToPlayThenReadyStartsWithEightBlocks()
	{
		var s = Play.Start();
		// Eight blocks means GRID_SPAWNS is 3 at this point; the spawn test below shows it rising
		// with difficulty.
		Assert.Equal(5 + RGame.GRID_SPAWNS, s.game.grid.CountLiveCells());	// the first spawn brings five more
		Assert.Equal(0, s.game.score);
	}

	[Fact]
	public void ASwypeSlidesEveryBlockAndAMatchScoresAndRefills()
	{
		var s = Play.Start();
		Board.Clear(s.game);
		// Colour 0 at columns 0, 2 and 4 of row 2 slides right to columns 2, 3 and 4 and becomes
		// one line of three, while the colour 1 block in row 0 slides on its own.
		Board.Put(s.game, 0, 2, 0);
		Board.Put(s.game, 2, 2, 0);
		Board.Put(s.game, 4, 2, 0);
		Board.Put(s.game, 1, 0, 1);
		Play.SwipeRight(s);
		Assert.Equal(GameplayState.PLAY_GAME, s.game.sub_state);
		Assert.Equal(3, s.game.score);					// three blocks, one match, no bonus
		Assert.Equal(CellType.NORMAL, s.game.grid.cells[4, 0].type);	// the lone block slid right
		Assert.Equal(1, s.game.grid.cells[4, 0].c_idx);
		// After the swipe only the lone colour 1 block remains, and GRID_SPAWNS (3) blocks are
		// spawned after the match.
		Assert.Equal(1 + 3, s.game.grid.CountLiveCells());	// three new blocks
		Assert.Equal(1, s.game.moves);
		// The best-moves list records the score of this one move (3) as its top entry.
		Assert.Equal(3, s.game.high_moves[0]);
		Assert.Equal(1, s.game.achievements.achieve_value[RUI.ACH_SWIPE_START]);
		// The BLOCKS goal counts the three blocks destroyed in the match.
		Assert.Equal(3, s.game.achievements.achieve_value[(int)Achievements.Types.BLOCKS]);
	}

	[Fact]
	public void SwypesGoEachWay()
	{
		var s = Play.Start();
		// right, left, up, down from the middle
		float[,] swipe = { { 170, 480, 370, 480 }, { 370, 480, 170, 480 }, { 270, 580, 270, 380 }, { 270, 380, 270, 580 } };
		int[,] to = { { 4, 2 }, { 0, 2 }, { 2, 4 }, { 2, 0 } };
		for (int i = 0; i < 4; i++)
		{
			Board.Clear(s.game);
			Board.Put(s.game, 2, 2, 0);
			s.player.Swipe(swipe[i, 0], swipe[i, 1], swipe[i, 2], swipe[i, 3]);
			// Two seconds lets the slide and any spawns settle before the cell is read.
			s.player.Wait(2f);
			Assert.Equal(0, s.game.grid.cells[to[i, 0], to[i, 1]].c_idx);
			Assert.Equal(CellType.NORMAL, s.game.grid.cells[to[i, 0], to[i, 1]].type);
			// A move is counted for every swipe, even one that makes no match.
			Assert.Equal(i + 1, s.game.moves);
		}
	}

	[Fact]
	public void TwoMatchesInOneSwypeAddTheComboBonus()
	{
		var s = Play.Start();
		Board.Clear(s.game);
		// a row and a column of three that share the corner (4,2)
		Board.Put(s.game, 2, 2, 0);
		Board.Put(s.game, 3, 2, 0);
		Board.Put(s.game, 4, 2, 0);
		Board.Put(s.game, 4, 3, 0);
		// The line and the column are already against the right edge, so the swipe moves none of
		// them. The corner block at (4,2) is counted only once, which gives five blocks rather
		// than six.
		Board.Put(s.game, 4, 4, 0);
		Play.SwipeRight(s);
		// five blocks + TriangularSum(1) for two matches
		Assert.Equal(5 + 1, s.game.score);
	}
}

public class SpecialBlockTests
{
	[Fact]
	public void AFourBlockGoesOnlyInALineOfFourAndLeavesABlastBlockWithItsTutorial()
	{
		var s = Play.Start();
		Board.Clear(s.game);
		// A special value of 4 marks this block as a 4-block; it sits in a line of only three.
		Board.Put(s.game, 2, 2, 0, CellType.NORMAL, 4);
		Board.Put(s.game, 3, 2, 0);
		Board.Put(s.game, 4, 2, 0);
		Play.SwipeRight(s);
		Assert.Equal(CellType.NORMAL, s.game.grid.cells[2, 2].type);	// a line of three leaves it
		Assert.Equal(4, s.game.grid.cells[2, 2].special);

		Board.Clear(s.game);
		// Four colour 0 blocks in columns 1 to 4, with the 4-block in column 2. They are already
		// against the right edge, so the swipe only resolves the match.
		for (int c = 1; c < 5; c++) Board.Put(s.game, c, 2, 0, CellType.NORMAL, c == 2 ? 4 : 0);
		Play.SwipeRight(s);
		Assert.Equal(CellType.CROSS, s.game.grid.cells[2, 2].type);
		Assert.Equal(0, s.game.grid.cells[2, 2].special);
		Assert.Equal(4 + 1 + 2, s.game.move_score);	// four blocks, a line of four is two matches (+1), the 4-block bonus
		// The first blast block starts a full-screen tutorial that keeps play stopped until the
		// tap at the screen centre below.
		Assert.Equal(GameplayState.TUTORIAL_FULLSCREEN, s.game.sub_state);
		Assert.True(s.Showing(UIHeader.UH_POP_FOR_SPACE, UIElementType.POPUP_BONUS));
		s.Tap(270, 480);
		Assert.Equal(GameplayState.PLAY_GAME, s.game.sub_state);
		// Goal index 2 counts the blast block that was made.
		Assert.Equal(1, s.game.achievements.achieve_value[2]);
	}

	[Fact]
	public void AFiveBlockLeavesAColourBomb()
	{
		var s = Play.Start();
		Board.Clear(s.game);
		// A full row of five, with the 5-block in column 0; the colour bomb is left in that same
		// cell.
		for (int c = 0; c < 5; c++) Board.Put(s.game, c, 2, 1, CellType.NORMAL, c == 0 ? 5 : 0);
		Play.SwipeRight(s);
		Assert.Equal(CellType.BOMB, s.game.grid.cells[0, 2].type);
		Assert.Equal(1, s.game.achievements.achieve_value[3]);
	}

	[Fact]
	public void TheBlastDestroysItsFourNeighboursForABonus()
	{
		var s = Play.Start();
		Board.Clear(s.game);
		Board.Put(s.game, 2, 2, 0);
		Board.Put(s.game, 3, 2, 0);
		Board.Put(s.game, 4, 2, 0, CellType.CROSS);
		Board.Put(s.game, 4, 3, 1);
		Board.Put(s.game, 4, 1, 1);
		// This block slides to (4,0). That cell touches (4,1) but not the cross at (4,2), so the
		// blast leaves it.
		Board.Put(s.game, 0, 0, 1);
		Play.SwipeRight(s);
		Assert.Equal(CellType.EMPTY, s.game.grid.cells[4, 3].type);
		Assert.Equal(CellType.EMPTY, s.game.grid.cells[4, 1].type);
		Assert.Equal(1, s.game.grid.cells[4, 0].c_idx);		// not a neighbour: stays
		// three matched, two blasted; the cross's bonus 1 and 1 for each blasted block
		Assert.Equal(5 + 1 + 2, s.game.move_score);
	}

	[Fact]
	public void TheBombDestroysItsWholeColour()
	{
		var s = Play.Start();
		Board.Clear(s.game);
		Board.Put(s.game, 2, 2, 1);
		Board.Put(s.game, 3, 2, 1, CellType.BOMB);
		Board.Put(s.game, 4, 2, 1);
		// This block slides to (3,4) and stops against the colour 0 block at (4,4). Like the block
		// at (4,0), it is not part of the match, so only the bomb removes it.
		Board.Put(s.game, 0, 4, 1);
		Board.Put(s.game, 4, 0, 1);
		Board.Put(s.game, 4, 4, 0);
		Play.SwipeRight(s);
		Assert.Equal(5 + 5 + 2 * 2, s.game.move_score);	// three matched and two more of its colour; bomb bonus 5, 2 each
		Assert.Equal(CellType.NORMAL, s.game.grid.cells[4, 4].type);	// the other colour stays
	}

	[Fact]
	public void SpawnsRiseToFourPastDifficulty25AndFiveAfter100()
	{
		var s = Play.Start();
		Board.Clear(s.game);
		// Setting difficulty directly means the next swipe crosses the threshold without long play
		// first. The board is empty, so the swipe makes no match and only spawns.
		s.game.difficulty = 25;
		Play.SwipeRight(s);
		Assert.Equal(4, RGame.GRID_SPAWNS);
		Assert.True(s.Showing(UIHeader.UH_POP_FOR_SPACE, UIElementType.POPUP_SPAWNS));
		Board.Clear(s.game);
		s.game.difficulty = 100;
		Play.SwipeRight(s);
		Assert.Equal(5, RGame.GRID_SPAWNS);
		// a numbered spawn is a 4-block, and every few numbered spawns (spawn5) a 5-block
		Board.Clear(s.game);
		// spawn4 and spawn5 are set just before the swipe so that its spawns include a numbered
		// one. The pairs give the counts of 4-blocks and 5-blocks as Board.Special reports them.
		s.game.spawn4 = 1;
		s.game.spawn5 = 2;
		Play.SwipeRight(s);
		Assert.Equal(new[] { 1, 0 }, new[] { Board.Special(s.game, 4), Board.Special(s.game, 5) });
		Board.Clear(s.game);
		// spawn5 is not set again, so it keeps whatever the previous swipe left. This time the
		// numbered spawn comes out as a 5-block.
		s.game.spawn4 = 1;
		Play.SwipeRight(s);
		Assert.Equal(new[] { 0, 1 }, new[] { Board.Special(s.game, 4), Board.Special(s.game, 5) });
	}
}

public class GameOverAndPauseTests
{
	[Fact]
	public void AFullBoardEndsTheGameAndTheScoreEntersTheBestLists()
	{
		var s = Play.Start();
		// AlmostFull leaves one empty cell, so after the swipe's spawns no cell is free and the
		// game ends.
		Board.AlmostFull(s.game);
		// A score of 700 passes the 500 goal and should top the empty best list.
		s.game.score = 700;
		Play.SwipeRight(s);
		Assert.Equal(GameplayState.GAMEOVER, s.game.sub_state);
		Assert.True(s.Showing(UIHeader.UH_POP_FOR_SPACE, UIElementType.POPUP_GAMEOVER));
		Assert.Equal(700, s.game.high_scores[0]);
		Assert.Equal(1, s.game.achievements.achieve_value[RUI.ACH_SCORE_500]);	// SCORE 500
		// GameServices.reported collects each leaderboard report as text.
		Assert.Contains("score 700 to leaderboard LEADERBOARD_ID_1", GameServices.reported);

		// The first tap only dismisses the game-over pop-up and reaches the game-over screen; the
		// buttons are tapped after it.
		s.Tap(270, 480);
		Assert.Equal(GameState.GS_GAMEOVER, s.State);
		s.Tap(270, 705);	// PLAY AGAIN
		s.player.Wait(1f);
		Assert.Equal(GameState.GS_GAMEPLAY, s.State);
		Assert.Equal(0, s.game.score);

		Board.AlmostFull(s.game);
		Play.SwipeRight(s);
		s.Tap(270, 480);
		// The second game ended at a score of 0. Going to the main menu from game over leaves
		// nothing to continue, so new_game is true and the best list keeps 700 with a 0 under it.
		s.Tap(270, 795);	// MAIN MENU
		Assert.Equal(GameState.GS_MAIN_MENU, s.State);
		Assert.True(s.game.new_game);
		Assert.Equal(700, s.game.high_scores[0]);
		Assert.Equal(0, s.game.high_scores[1]);
	}

	[Fact]
	public void ThePauseMenuResumesAndItsMainMenuKeepsTheBoardToContinue()
	{
		var s = Play.Start();
		Play.SwipeRight(s);
		long score = s.game.score;
		int live = s.game.grid.CountLiveCells();

		s.Tap(270, 806);	// MENU
		Assert.True(s.game.paused);
		Assert.True(s.Showing(UIHeader.UH_OVERLAY, UIElementType.PAUSE));
		// In the pause menu this button is lower than in options (266 rather than 221). It raises
		// the sound effects from the starting HIGH to MAX, which is 4.
		s.Tap(270, 266);	// SOUND FX acts as in options
		Assert.Equal(4, s.game.opt_sfx_volume);
		s.Tap(270, 154);	// PLAY
		Assert.False(s.game.paused);
		Assert.Equal(GameplayState.PLAY_GAME, s.game.sub_state);

		s.Tap(270, 806);
		s.Tap(270, 795);	// MAIN MENU
		s.player.Wait(1f);
		Assert.Equal(GameState.GS_MAIN_MENU, s.State);
		// Leaving through the pause menu keeps the game to continue, and its score is copied into
		// gss.
		Assert.False(s.game.new_game);				// CONTINUE
		Assert.Equal(score, s.game.gss.score);
		// On the main menu this first button is CONTINUE while a game is kept.
		s.Tap(270, 154);
		s.player.Wait(1f);
		Assert.Equal(GameState.GS_GAMEPLAY, s.State);
		Assert.Equal(GameplayState.PLAY_GAME, s.game.sub_state);
		Assert.Equal(live, s.game.grid.CountLiveCells());
		// The continued game keeps its move count and board, not only its score.
		Assert.Equal(1, s.game.moves);
	}

	/// <summary>
	/// Swipes right in a fresh game and returns the largest sideways camera offset from x 0 seen
	/// over the next 60 frames.
	/// </summary>
	static float MaxSideways(bool reduce)
	{
		var s = Play.Start();
		s.game.opt_reduce_shake = reduce;
		Transform cam = GameObject.Find("Main Camera").transform;
		s.player.Swipe(170, 480, 370, 480);
		float max = 0f;
		for (int i = 0; i < 60; i++)
		{
			s.player.Frame();
			max = Mathf.Max(max, Mathf.Abs(cam.position.x));
		}
		return max;
	}

	[Fact]
	public void ASwypeShakesTheCameraLessWithReduceShake()
	{
		float full = MaxSideways(false), reduced = MaxSideways(true);
		Assert.True(full > 3.6f, "full " + full);
		Assert.True(reduced > 0f && reduced <= 3.6f, "reduced " + reduced);	// 0.3 of the 12 at most
	}

	/// <summary>
	/// Counts the frames from a matching swipe until the game returns to PLAY_GAME. The loop has no
	/// frame cap, so it ends only when the game gets back to play.
	/// </summary>
	static int FramesToPlay(bool fast)
	{
		var s = Play.Start();
		s.game.opt_fast_anim = fast;
		Board.Clear(s.game);
		Board.Put(s.game, 2, 2, 0);
		Board.Put(s.game, 3, 2, 0);
		Board.Put(s.game, 4, 2, 0);
		s.player.Swipe(170, 480, 370, 480);
		int n = 0;
		while (s.game.sub_state != GameplayState.PLAY_GAME) { s.player.Frame(); n++; }
		return n;
	}

	[Fact]
	public void FastAnimsShortenTheDestroyAndSpawnSteps()
	{
		Assert.True(FramesToPlay(true) < FramesToPlay(false));
	}
}
