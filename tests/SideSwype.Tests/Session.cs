using System;
using System.IO;
using Ralvelia;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A player session on a fresh data folder, with a More Games server folder of its own.
public class Session
{
	/// <summary>
	/// A unique temp folder per session keeps saves from one test out of another.
	/// </summary>
	public readonly string data = Path.Combine(Path.GetTempPath(), "sideswype-" + Guid.NewGuid().ToString("N"));
	public string server { get { return Path.Combine(data, "server"); } }
	public Player player;
	public RGame game { get { return player.game; } }

	public Session(bool editor = false, bool news = false, string server_url = null)
	{
		Directory.CreateDirectory(server);
		foreach (string f in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "MoreGamesServer")))
			if (news || Path.GetFileName(f) != "news.txt") File.Copy(f, Path.Combine(server, Path.GetFileName(f)));
		// These are static, so each session resets them to stop earlier tests leaking state.
		GameServices.trial_mode = true;
		PopupManager.DRAWING_POPUP = false;
		Start(editor, server_url);
	}

	// (re)start the player on the same data folder and wait for the main menu
	public void Start(bool editor = false, string server_url = null)
	{
		// The trailing "/" makes the URI name a folder, so relative file names resolve inside it.
		player = new Player(data, server_url ?? new Uri(server + "/").AbsoluteUri, editor, 7);
		player.Wait(1.5f);
	}

	public void Tap(float x, float y) { player.Tap(x, y); player.Wait(1f); }
	public GameState State { get { return game.game_state; } }
	public bool Showing(int layer, UIElementType t) { return game.ui_manager[layer].TypeExists(t); }
	public string Prefs { get { return File.ReadAllText(Path.Combine(data, "SideSwype.prefs")); } }
}

public static class Board
{
	// empty board, then "c r color [special]" cells of NORMAL blocks
	public static void Clear(RGame g)
	{
		foreach (Cell cell in g.grid.cells) cell.type = CellType.EMPTY;
	}

	public static void Put(RGame g, int c, int r, int color, CellType type = CellType.NORMAL, int special = 0)
	{
		Cell cell = g.grid.cells[c, r];
		cell.type = type;
		cell.c_idx = color;
		cell.special = special;
	}

	// 24 blocks in a checkerboard of the two colours (no three in a line), (4,4) empty
	public static void AlmostFull(RGame g)
	{
		for (int c = 0; c < 5; c++)
			for (int r = 0; r < 5; r++)
				Put(g, c, r, (c + r) % 2);
		g.grid.cells[4, 4].type = CellType.EMPTY;
	}

	public static int Special(RGame g, int special)
	{
		int n = 0;
		foreach (Cell cell in g.grid.cells) if (cell.type == CellType.NORMAL && cell.special == special) n++;
		return n;
	}

	public static int Count(RGame g, CellType t)
	{
		int n = 0;
		foreach (Cell cell in g.grid.cells) if (cell.type == t) n++;
		return n;
	}
}

public static class Log
{
	// what the game and the stand-ins print while a runs
	public static string Of(Action a)
	{
		TextWriter old = Console.Out;
		var w = new StringWriter();
		Console.SetOut(w);
		// finally restores Console.Out even if the action throws, so later output isn't swallowed.
		try { a(); } finally { Console.SetOut(old); }
		return w.ToString();
	}
}

public static class Play
{
	// a new player: PLAY shows how to play, READY starts the game
	public static Session Start()
	{
		var s = new Session();
		s.Tap(270, 154);
		Assert.Equal(GameState.GS_HOW_TO_PLAY, s.State);
		s.Tap(270, 795);
		s.player.Wait(1f);
		Assert.Equal(GameState.GS_GAMEPLAY, s.State);
		Assert.Equal(GameplayState.PLAY_GAME, s.game.sub_state);
		return s;
	}

	public static void SwipeRight(Session s) { s.player.Swipe(170, 480, 370, 480); s.player.Wait(2f); }
}
