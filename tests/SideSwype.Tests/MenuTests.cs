/*
 * Taps the menu screens of a fresh Session at the fixed pixel points where their buttons sit, and
 * checks the screen each tap reaches and what it changes. The changes checked are the audio
 * volumes and track, the background colour, the colour scheme, the advanced flags with the frame
 * rate, and the text of goals and best lists. Moving a button in the layout means changing the
 * coordinates here. The Quads helper counts the quads drawn in one frame, so a longer number shows
 * up as extra quads.
 */
using Ralvelia;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void MainMenuButtonsOpenTheirScreensAndMainMenuOrEscapeComeBack()
	{
		var s = new Session();
		s.Tap(270, 480);
		Assert.Equal(GameState.GS_HIGH_SCORES, s.State);
		s.Tap(270, 795);
		Assert.Equal(GameState.GS_MAIN_MENU, s.State);
		s.Tap(270, 705);
		Assert.Equal(GameState.GS_OPTIONS, s.State);
		// Escape takes effect over time, so the state is read only after a one-second wait.
		s.player.Key(KeyCode.Escape);
		s.player.Wait(1f);
		Assert.Equal(GameState.GS_MAIN_MENU, s.State);
	}

	[Fact]
	public void OptionsOpenHowToPlayAndAdvancedAndTheirButtonsReturn()
	{
		var s = new Session();
		s.Tap(270, 705);
		s.Tap(270, 142);
		Assert.Equal(GameState.GS_HOW_TO_PLAY, s.State);
		s.Tap(270, 795);
		Assert.Equal(GameState.GS_OPTIONS, s.State);
		s.Tap(270, 739);
		Assert.Equal(GameState.GS_ADVANCED, s.State);
		s.Tap(270, 795);
		Assert.Equal(GameState.GS_OPTIONS, s.State);
	}

	[Fact]
	public void SoundAndMusicCycleAndResetTheAudioLayer()
	{
		var s = new Session();
		s.Tap(270, 705);
		// The music plays from the audio layer's own source, while sound cues come from the AUDIO0
		// object.
		AudioSource music = s.game.audio.GetComponent<AudioSource>();
		AudioSource cue = GameObject.Find("AUDIO0").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);

		s.Tap(270, 221);	// SOUND FX: HIGH -> MAX
		Assert.Equal("MAX", s.game.VolumeName(s.game.opt_sfx_volume));
		Assert.True(cue.volume > 0f);
		s.Tap(270, 221);	// MAX -> OFF: the cues go silent
		Assert.Equal(0, s.game.opt_sfx_volume);
		Assert.Equal(0f, s.game.audio.volume_fx);
		Assert.Equal(0f, cue.volume);

		s.Tap(270, 356);	// MUSIC: HIGH -> MAX
		// Volume steps run 0 (OFF) to 4 (MAX) and wrap from MAX to OFF; at OFF the music source is
		// stopped.
		s.Tap(270, 356);	// MAX -> OFF stops the music
		Assert.Equal(0, s.game.opt_music_volume);
		Assert.False(music.isPlaying);
		s.Tap(270, 356);	// OFF -> LOW plays again
		Assert.True(music.isPlaying);
		Assert.Equal(0.2f, UnityAudioLayer.MUSIC_VOLUME_MODIFIER);

		s.game.audio.UpdateCamera(new Vector2(float.NaN, 0f));	// a bad camera position is skipped, the next one taken
		s.game.audio.UpdateCamera(new Vector2(10f, 20f));
		// The stored camera position has its y negated: (10, 20) gives (10, -20, 0).
		Assert.Equal(new Vector3(10f, -20f, 0f), s.game.audio.camera_pos);
	}

	[Fact]
	public void FireIceChooseTheTrackAndLightDarkTheBackground()
	{
		var s = new Session();
		s.Tap(270, 705);
		// The right-hand button of the pair picks track 2, ICE; the left-hand one at x 198 picks
		// FIRE.
		s.Tap(342, 446);
		Assert.Equal(2, s.game.opt_music_track);
		Assert.Equal((int)MusicClip.ICE, s.game.audio.current_track);
		s.Tap(198, 446);
		Assert.Equal((int)MusicClip.FIRE, s.game.audio.current_track);
		s.game.MusicFadeOut();	// with nothing queued the music fades out and stays silent
		s.player.Wait(1f);
		Assert.Equal(0f, s.game.music_fade_amt);

		Color light = s.game.game_manager.main_camera.camera.backgroundColor;
		s.Tap(342, 671);
		Assert.True(s.game.opt_dark_bg);
		Assert.True(s.game.game_manager.main_camera.camera.backgroundColor.r < light.r);
		s.Tap(198, 671);
		Assert.False(s.game.opt_dark_bg);
	}

	[Fact]
	public void ColourSchemesAreUnlockedByGoals()
	{
		var s = new Session();
		s.Tap(270, 705);
		// This tap picks scheme 1, which needs no goals.
		s.Tap(270, 564);
		Assert.Equal(1, s.game.color_idx);
		s.Tap(180, 615);	// the fourth scheme needs three goals
		Assert.Equal(1, s.game.color_idx);
		// Completing the first three goals directly unlocks the fourth scheme without playing.
		for (int i = 0; i < 3; i++) s.game.achievements.achieve_complete[i] = true;
		s.Tap(180, 615);
		Assert.Equal(3, s.game.color_idx);
	}

	[Fact]
	public void AdvancedOptionsToggle()
	{
		var s = new Session();
		s.Tap(270, 705);
		s.Tap(270, 739);
		s.Tap(270, 255);
		Assert.True(s.game.opt_reduce_shake);
		s.Tap(270, 412);
		Assert.True(s.game.opt_fast_anim);
		s.Tap(270, 570);
		Assert.True(s.game.opt_power_save);
		// Power save caps the frame rate at 30, and turning it off restores 60.
		Assert.Equal(30, Application.targetFrameRate);
		s.Tap(270, 570);
		Assert.Equal(60, Application.targetFrameRate);
	}

	[Fact]
	public void ACompletedGoalRaisesItsPopupAndUnlocksAColour()
	{
		var s = new Session();
		Assert.Equal(0, s.game.achievements.GetAchievementCount());
		s.game.achievements.achieve_value[RUI.ACH_CLOSE_CALL] = 4;
		// The value was 4, so adding one reaches 5, which completes the goal and raises its pop-up
		// with the count in the text.
		s.game.achievements.AchieveAdd(RUI.ACH_CLOSE_CALL);
		UIElement pop = System.Array.Find(s.game.ui_manager[UIHeader.UH_OVERLAY].ui_element, e => e.alive && e.type == UIElementType.POPUP_ACHIEVEMENT);
		Assert.Equal("5 CLOSE CALLS", pop.display_string);
		s.Tap(270, 705);
		s.Tap(360, 564);	// the third scheme needs one goal
		Assert.Equal(2, s.game.color_idx);
	}

	// quads drawn in a frame: one a character of text
	static int Quads(Session s) { s.player.Frame(); return s.game.quadIndex; }

	[Fact]
	public void StatsAndBestScoresShowTheirValues()
	{
		var s = new Session();
		s.Tap(270, 592);
		// The stats screen opens on the tap at 592, and the counting starts from its baseline
		// frame.
		int before = Quads(s);
		// Going from one digit to five digits adds four character quads.
		s.game.achievements.achieve_value[9] = 12345;	// "0" -> "12345"
		Assert.Equal(before + 4, Quads(s));
		s.Tap(270, 795);
		s.Tap(270, 480);
		before = Quads(s);
		s.game.high_scores[14] = 12345;
		s.game.high_moves[4] = 99;			// "+0" -> "+99"
		Assert.Equal(before + 4 + 1 + 2 * 3, Quads(s));	// and a non-zero entry gets a grey box (3 quads)
	}
}
