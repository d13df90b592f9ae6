/*
 * Calls the Grid, RGame, GameCamera, UIManager and quad-drawing methods directly on a freshly
 * cleared board, with no swipes or frames except where a test runs updates. Each test sets up
 * cells or counters, makes one or a few calls, and reads the exact cells, return values or buffer
 * positions that result.
 */
using Ralvelia;
using UnityEngine;
using Xunit;

// The rules the jobs rest on, through the game's own Grid, RGame and GameCamera.
public class RulesTests
{
	/// <summary>
	/// A new Session gives a game with saved state loaded; clearing the board leaves only what each
	/// test puts there.
	/// </summary>
	static RGame Game()
	{
		RGame g = new Session().game;
		Board.Clear(g);
		return g;
	}

	/// <summary>
	/// Reads row r from column 0 to column 4 as text, using "." for an empty cell and the colour
	/// index for a block.
	/// </summary>
	static string Row(RGame g, int r)
	{
		string s = "";
		for (int c = 0; c < 5; c++) s += g.grid.cells[c, r].type == CellType.EMPTY ? "." : g.grid.cells[c, r].c_idx.ToString();
		return s;
	}

	[Fact]
	public void FourDropStepsPackEveryLineToTheSideInOrder()
	{
		RGame g = Game();
		Board.Put(g, 0, 1, 0); Board.Put(g, 2, 1, 1); Board.Put(g, 3, 1, 0);
		// The drop step is repeated DROPLIMIT times, enough to pack a five-cell line to one side.
		// The blocks keep their order: 0, 1, 0.
		for (int i = 0; i < RUI.DROPLIMIT; i++) g.grid.DropBlocksRight();
		Assert.Equal("..010", Row(g, 1));
		for (int i = 0; i < RUI.DROPLIMIT; i++) g.grid.DropBlocksLeft();
		Assert.Equal("010..", Row(g, 1));
		for (int i = 0; i < RUI.DROPLIMIT; i++) g.grid.DropBlocksUp();
		// The three blocks sit in columns 0 to 2 of row 1 after the left pack, so packing upward
		// moves each one to row 4 in the same column.
		Assert.Equal("010..", Row(g, 4));
		for (int i = 0; i < RUI.DROPLIMIT; i++) g.grid.DropBlocksDown();
		Assert.Equal("010..", Row(g, 0));
		Assert.Equal(3, g.grid.CountLiveCells());
		Assert.Equal(0, g.achievements.achieve_value[0]);	// sliding destroys nothing
	}

	[Fact]
	public void MatchesNeedThreeOfOneColourInARowOrColumnAndCountCombos()
	{
		RGame g = Game();
		Board.Put(g, 0, 0, 1); Board.Put(g, 1, 0, 1); Board.Put(g, 2, 0, 0);	// mixed row: no match
		Board.Put(g, 4, 0, 0); Board.Put(g, 4, 1, 0); Board.Put(g, 4, 2, 0); Board.Put(g, 4, 3, 0);	// column of four
		Board.Put(g, 0, 4, 1); Board.Put(g, 1, 4, 1); Board.Put(g, 3, 4, 1);	// gap: no match
		g.grid.MarkAllCellsNotMatched();
		// The Match3 scans add to combos, so it is reset before they run.
		g.combos = 0;
		for (int i = 0; i < 5; i++) { g.grid.Match3Column(i); g.grid.Match3Row(i); }
		Assert.Equal(4, g.grid.MatchedCellCount());
		Assert.Equal(2, g.combos);				// a line of four is two matches
		Assert.Equal(4, g.grid.cells[4, 0].match_count);	// long enough for a 4-block
		Assert.False(g.grid.cells[0, 0].matched);
		Assert.False(g.grid.cells[0, 4].matched);
	}

	[Fact]
	public void BlocksMoveOnlyTowardEmptyCellsAndNoSpawnFitsAFullBoard()
	{
		RGame g = Game();
		Board.AlmostFull(g);
		g.grid.CalculateAllMoveable();
		// (3,4) can move only right into the one empty cell, (4,4), and (4,3) can move only up
		// into it.
		Assert.Equal(RUI.DIR_RIGHT, g.grid.cells[3, 4].moveable_directions);
		Assert.Equal(RUI.DIR_UP, g.grid.cells[4, 3].moveable_directions);
		Assert.Equal(0, g.grid.cells[0, 0].moveable_directions);
		// The only empty cell, (4,4), takes the spawn. After that no cell is free and the spawn
		// returns false.
		Assert.True(g.grid.SpawnRandomBlock(RUI.SPAWN_NORMAL, 0));
		Assert.Equal(CellType.NORMAL, g.grid.cells[4, 4].type);
		Assert.False(g.grid.SpawnRandomBlock(RUI.SPAWN_NORMAL, 0));
	}

	[Fact]
	public void BestListsKeepTheHighestInOrder()
	{
		RGame g = Game();
		// AddHighScore returns the position it inserted at: 300 goes to 0, 100 to 1, and 200 also
		// to 1, which pushes 100 down to 2.
		Assert.Equal(0, g.AddHighScore(300));
		Assert.Equal(1, g.AddHighScore(100));
		Assert.Equal(1, g.AddHighScore(200));
		Assert.Equal(new long[] { 300, 200, 100, 0 }, new[] { g.high_scores[0], g.high_scores[1], g.high_scores[2], g.high_scores[3] });
		// This fills five entries, 10 to 14. The best is shown as +14, and 5 falls below every
		// entry, so it is not added.
		for (int i = 0; i < 5; i++) g.AddHighMove(10 + i);
		Assert.Equal(-1, g.AddHighMove(5));		// below all five
		Assert.Equal("+14", g.HighMoveName(0));
	}

	[Fact]
	public void ShakeStrengthFollowsItsCurveAndEnds()
	{
		RGame g = Game();
		int row = (int)CameraShakeType.STEEP_0;	// 1 at 0, 0.2 at 0.1, 0 at 0.2
		Assert.Equal(1f, g.camera.GetCameraShakeStrength(row, 0f));
		// 0.05 is halfway from 1 to 0.2, giving 0.6; 0.15 is halfway from 0.2 to 0, giving 0.1.
		// Any time past the curve's end gives 0.
		Assert.Equal(0.6f, g.camera.GetCameraShakeStrength(row, 0.05f), 4);
		Assert.Equal(0.1f, g.camera.GetCameraShakeStrength(row, 0.15f), 4);
		Assert.Equal(0f, g.camera.GetCameraShakeStrength(row, 5f));
	}

	[Fact]
	public void AFullUIManagerCreatesNothing()
	{
		RGame g = Game();
		UIManager m = g.ui_manager[UIHeader.UH_POP_FOR_SPACE];
		// Each new element takes the next free slot until all MAX_ELEMENTS are used, and then
		// creation returns -1.
		for (int i = 0; i < UIManager.MAX_ELEMENTS; i++) Assert.Equal(i, m.CreateUIElement(Vector2.zero, i, UIElementType.POPUP_SCORE));
		Assert.Equal(-1, m.CreateUIElement(Vector2.zero, 0, UIElementType.POPUP_SPAWNS));
		Assert.False(m.TypeExists(UIElementType.POPUP_SPAWNS));
		m.DestroyType(UIElementType.POPUP_SCORE);
		// Destroyed elements are removed over later updates, so 60 updates run before the check.
		for (int i = 0; i < 60; i++) m.Update(true);
		Assert.False(m.TypeExists(UIElementType.POPUP_SCORE));
	}

	[Fact]
	public void AFrameThatDoesNotFitTheQuadBufferIsSkippedWhole()
	{
		RGame g = Game();
		Color c = new Color(1f, 1f, 1f, 1f);
		g.StartDrawing(g.url[0]);
		g.quadIndex = g.numTotalQuads - 8;	// room for eight quads
		// A frame with a full centre is drawn as nine quads. With room for only eight none are
		// drawn, so quadIndex does not move.
		g.DrawFrameFullCenter(Vector2.zero, 10f, 10f, 100f, 100f, c, 50);	// needs nine
		Assert.Equal(g.numTotalQuads - 8, g.quadIndex);
		g.DrawFrameEmptyCenter(Vector2.zero, 10f, 10f, 100f, 100f, c, 48);	// needs eight
		Assert.Equal(g.numTotalQuads, g.quadIndex);
		g.quadIndex = g.numTotalQuads - 3;
		// With three quads of room, even the eight-quad empty-centre frame is skipped whole.
		g.DrawFrameEmptyCenter(Vector2.zero, 10f, 10f, 100f, 100f, c, 48);
		Assert.Equal(g.numTotalQuads - 3, g.quadIndex);
	}

	[Fact]
	public void AnUnpinchedRingArcIsOpaqueAndAFlippedQuadIsMirrored()
	{
		RGame g = Game();
		Color c = new Color(1f, 1f, 1f, 1f);
		g.StartDrawing(g.url[0]);
		// Eight segments draw 16 quads, and every vertex colour keeps alpha 1.
		g.DrawRingArc(Vector2.zero, 0f, 100f, 5f, 0f, 8, c, c, 50);
		Assert.Equal(16, g.quadIndex);
		for (int i = 0; i < 16 * 4; i++) Assert.Equal(1f, g.colors[i].a);

		// The flags flip the quad horizontally only.
		g.DrawQuadWithPivot(Vector2.zero, Vector2.one * 10f, Vector2.zero, 0f, c, 50, true, false);
		int v = 16 * 4;	// the left edge, in the unflipped order, takes the sprite's right edge
		Assert.Equal(-10f, g.vertices[v].x);
		Assert.Equal(10f, g.vertices[v + 1].y);
		Assert.Equal(g.cur_atlas.right_bottom[50].x, g.UVs[v].x);
		Assert.Equal(g.cur_atlas.left_top[50].x, g.UVs[v + 3].x);
	}
}
