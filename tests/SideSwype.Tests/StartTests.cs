/*
 * Checks a player session from start to finish: main menu to stats and back, Escape quitting with
 * saved prefs, and the editor's A key raising four goal popups.
 */
using System.IO;
using Ralvelia;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void PlayerStartReachesMainMenuGoesToStatsAndBackAndQuitsWithASave()
	{
		var s = new Session();
		Assert.Equal(GameState.GS_MAIN_MENU, s.State);
		Assert.True(s.Showing(UIHeader.UH_OVERLAY, UIElementType.MAIN_MENU));
		s.Tap(270, 592);
		Assert.Equal(GameState.GS_ACHIEVEMENTS, s.State);
		s.Tap(270, 795);
		Assert.Equal(GameState.GS_MAIN_MENU, s.State);
		s.player.Key(KeyCode.Escape);
		Assert.True(s.player.ended);
		Assert.Contains("NG\tbool\tTrue", s.Prefs);
	}

	[Fact]
	public void EditorKeyARaisesFourGoalPopups()
	{
		var s = new Session(editor: true);
		s.player.Key(KeyCode.A);
		int popups = 0;
		// Only alive POPUP_ACHIEVEMENT elements on the overlay layer are counted.
		foreach (UIElement e in s.game.ui_manager[UIHeader.UH_OVERLAY].ui_element)
			if (e.alive && e.type == UIElementType.POPUP_ACHIEVEMENT) popups++;
		Assert.Equal(4, popups);
	}
}
