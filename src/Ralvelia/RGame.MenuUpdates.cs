/*
 * Runs the per-frame state machine for the game's menus and screens. Update applies the pending
 * game state, clamps the frame time, fades the music filter and volume, and dispatches to the
 * handler for the current state. Each menu handler steps through sub_state: 0 builds its overlay
 * UI, 1 acts on a finished press of menu_selection, and transition states wait FADE_TIME before
 * setting next_game_state and resetting sub_state to 0 for the next screen. Handlers read
 * menu_selection through MouseSelectUpdate and end with MenuUpdate, which ticks the camera, three
 * UI managers and the background.
 */
using UnityEngine;

namespace Ralvelia
{
    public partial class RGame
    {
		/// <summary>
		/// Per-frame entry point; the state handlers below run only through the switch here, after
		/// the shared timing, input and audio steps.
		/// </summary>
		public void Update()
		{
			// Copying the pending state first means a change requested by any handler during this
			// frame takes effect at the start of the next frame. Every transition also resets
			// sub_state to 0, so the new screen starts in its setup step.
			game_state = next_game_state;

            FRAMETIME_ACTUAL = Time.deltaTime;
			// Clamping keeps one long or very short frame from making timers and fades jump or
			// stall.
			FRAMETIME_ACTUAL = Mathf.Clamp( FRAMETIME_ACTUAL, FRAMETIME_MIN, FRAMETIME_MAX );
			// Speed factor relative to the shortest allowed frame; with FRAMETIME_MIN at 1/60 s, a
			// 1/30 s frame gives 2. It is at least 1 whenever FRAMETIME_MIN is positive.
			FRAMETIME_RATIO = FRAMETIME_ACTUAL / FRAMETIME_MIN;

			UpdateInput();

			// Counts down in seconds and stops at 0 instead of going negative.
			achieve_timer = Mathf.Max( 0, achieve_timer - FRAMETIME_ACTUAL );

            PauseFade();

			// game_over_filter moves toward 1 while force_gray is set and toward 0 otherwise, at 1
			// per second, so a full change takes about one second of clamped frame time.
			if( force_gray == true )
			{
				game_over_filter = Mathf.Min( 1, game_over_filter + FRAMETIME_ACTUAL * 1f );
			}
			else
			{
				game_over_filter = Mathf.Max( 0, game_over_filter - FRAMETIME_ACTUAL * 1f );
			}
			// Halving limits the music filter amount to the range 0 to 0.5.
			audio.AdjustMusicFilter( game_over_filter * 0.5f );
			// The pause term maps a pause_fade of 0 to half volume and 1 to full volume, scaled by
			// music_fade_amt.
			audio.AdjustMusicVolume( music_fade_amt * ( pause_fade * 0.5f + 0.5f ) );

			// Network checks run only outside gameplay, so they never run during play frames.
			if( game_state != GameState.GS_GAMEPLAY )
			{
				MoreGames.CheckWWW( false );
				MoreGames.CheckNewsWWW();
			}
			
			switch( game_state )
			{
				// The start-up state waits just over half a second of frame time and then requests
				// the main menu.
				case GameState.GS_INIT:
					state_timer += FRAMETIME_ACTUAL;
					if( state_timer > 0.5f )
					{
						next_game_state = GameState.GS_MAIN_MENU;
						state_timer = 0;
					}
				break;
				case GameState.GS_MAIN_MENU:	MainMenuUpdate();		break;
				case GameState.GS_OPTIONS:		OptionsUpdate();		break;
				case GameState.GS_ADVANCED:		AdvancedUpdate();		break;
				case GameState.GS_ACHIEVEMENTS:	AchievementsUpdate();	break;
				case GameState.GS_HIGH_SCORES:	HighScoresUpdate();		break;
				case GameState.GS_GAMEPLAY:		GameplayUpdate();		break;
				case GameState.GS_GAMEOVER:		GameOverUpdate();		break;
				case GameState.GS_MORE_GAMES:	MoreGamesUpdate();		break;
				case GameState.GS_HOW_TO_PLAY:	HowToPlayUpdate();		break;
			}

			// Debug keys that work only in the editor: A fires four achievement popups, Space
			// saves a screenshot, and 1 to 5 set the mip bias.
			if (Application.isEditor) {
				if (Input.GetKeyDown(KeyCode.A)) {
					int idx = (int)Achievements.Types.BLOCKS;
					string str = "";
					// The goal count is put in front of the name only when the goal is above 1; a
					// goal of 100 with name "X" gives "100 X", and a goal of 1 gives just "X".
					if( achievements.achieve_goal[idx] > 1 ) { str = achievements.achieve_goal[idx].ToString() + " "; }
					str += achievements.achieve_names[idx];
					NewAchievement( str, idx );

					idx = (int)Achievements.Types.SWYPES;
					str = "";
					if( achievements.achieve_goal[idx] > 1 ) { str = achievements.achieve_goal[idx].ToString() + " "; }
					str += achievements.achieve_names[idx];
					NewAchievement( str, idx );

					idx = (int)Achievements.Types.FOUR_BLOCKS;
					str = "";
					if( achievements.achieve_goal[idx] > 1 ) { str = achievements.achieve_goal[idx].ToString() + " "; }
					str += achievements.achieve_names[idx];
					NewAchievement( str, idx );

					idx = (int)Achievements.Types.FIVE_BLOCKS;
					str = "";
					if( achievements.achieve_goal[idx] > 1 ) { str = achievements.achieve_goal[idx].ToString() + " "; }
					str += achievements.achieve_names[idx];
					NewAchievement( str, idx );
				}
				if (Input.GetKeyDown(KeyCode.Space)) {
					// The frame count makes each file name unique, and the factor 3 saves the
					// image at three times the screen resolution.
					Application.CaptureScreenshot ("Screenshots/SideSwype_" + Time.frameCount + ".png", 3);
				}
				if (Input.GetKeyDown(KeyCode.Alpha1)) { game_manager.SetMipBias(-1.5f); }
				if (Input.GetKeyDown(KeyCode.Alpha2)) { game_manager.SetMipBias(-0.5f); }
				if (Input.GetKeyDown(KeyCode.Alpha3)) { game_manager.SetMipBias(0.5f); }
				if (Input.GetKeyDown(KeyCode.Alpha4)) { game_manager.SetMipBias(1.5f); }
				if (Input.GetKeyDown(KeyCode.Alpha5)) { game_manager.SetMipBias(2.5f); }
			}
			
            // Clearing the hover target at the end of each frame means a mouse_menu_selection
            // value applies only to the frame in which it was set.
            mouse_menu_selection = -1;
        }

        /// <summary>
        /// Turns the mouse or touch hover target into menu_selection while input is pressed or just
        /// released. It returns true and plays the select sound only when the selection changed to
        /// a real item (not -1).
        /// </summary>
        public bool MouseSelectUpdate()
        {
            if (InputPressing() || touch_up || mouse_up)
            {
                int old_menu_selection = menu_selection;
                // In the first two pressed frames (mouse_frames 1 or 2), or with no hover, the
                // hovered item becomes the selection. After that, moving onto a different item
                // clears the selection instead of switching. For example, with selection 3,
                // mouse_frames 5 and hover 4, the selection becomes -1 and the method returns
                // false.
                if ((mouse_frames > 0 && mouse_frames < 3) || mouse_menu_selection < 0)
                {
                    menu_selection = mouse_menu_selection;
                }
                else
                {
                    if (menu_selection != mouse_menu_selection)
                    {
                        menu_selection = -1;
                    }
                }
                if (old_menu_selection != menu_selection && menu_selection != -1)
                {
                    audio.PlayCue(UnityAudioLayer.SfxType.SELECT, 1f, 0);
                    return true;
                }
                else { return false; }
            }
            else
            {
                // With no press or release in progress, both the selection and the hover target
                // are cleared.
                menu_selection = -1;
                mouse_menu_selection = -1;
                return false;
            }
        }

        /// <summary>
        /// Main menu state machine: 0 builds a prompt or the menu, 1, 10 and 12 wait for input, 2
        /// to 6 fade out to other screens, and 11 fades back to setup.
        /// </summary>
        public void MainMenuUpdate()
		{
            // Mouse selection is read only in the interactive sub-states: the menu, the rate
            // prompt and the purchase prompt.
            if (sub_state == 1 || sub_state == 10 || sub_state == 12)
            {
                MouseSelectUpdate();
            }

			Vector2 cur_screen_center = SCREEN_CENTER;

			state_timer += FRAMETIME_ACTUAL;
			switch( sub_state )
			{
				case 0:		// Setup the UI
					ResetInput();
                    // The title is created only if it is missing, so coming back to the main menu
                    // does not make a second title.
                    if (!ui_manager[UIHeader.UH_GAME].TypeExists(UIElementType.TITLE))
                    {
                        ui_manager[UIHeader.UH_GAME].CreateUIElement(Vector2.up * -472.5f, RUI.DEPTH_TITLE, UIElementType.TITLE);
                    }
					Debug.Log( "Main Menu" );
					state_timer = 0;
					menu_selection = -1;

					PlayMusicTrack( (int)MusicClip.MENU, false );

					// Only one overlay is built, chosen in order: the purchase prompt for a
					// finished trial, then the rating prompt once 2500 blocks have been reached
					// and no rating answer was given, then the normal menu.
					if( GameServices.IsTrialMode() && trial_complete == true )
					{
						UnityManager.DebugOut( "Trial mode complete" );
						ui_manager[2].CreateUIElement( cur_screen_center, 4000, UIElementType.PURCHASE_GAME );
						sub_state = 12;
					}
					else if( rate_the_game_done == false && 2500 <= achievements.achieve_value[(int)Achievements.Types.BLOCKS] )
					{
						ui_manager[UIHeader.UH_OVERLAY].CreateUIElement( cur_screen_center, 4000, UIElementType.RATE_GAME );
						sub_state = 10;
					}
					else
					{
						ui_manager[UIHeader.UH_OVERLAY].CreateUIElement( cur_screen_center, 4000, UIElementType.MAIN_MENU );
						sub_state = 1;

						MoreGames.MaybeShowNews( 2 );
					}

					loading = false;
				break;
				case 1: // Menu idle state
					// The switch runs only after InputPressComplete(10) reports true. Selections 0
					// to 4 start a fade to another screen, and 10 quits the application.
					if( InputPressComplete(10) )
					{
						switch( menu_selection )
						{
							case 0:
								// Going to gameplay
								sub_state = 2;
								state_timer = 0;
								ui_manager[UIHeader.UH_OVERLAY].DestroyAll();
								audio.PlayCue( UnityAudioLayer.SfxType.BUTTON, 1f, 0 );
							break;
							case 1:
								// Going to high scores
								sub_state = 4;
								state_timer = 0;
								ui_manager[UIHeader.UH_OVERLAY].DestroyAll();
								audio.PlayCue( UnityAudioLayer.SfxType.BUTTON, 1f, 0 );
							break;
							case 2:
								// Going to achievements
								sub_state = 5;
								state_timer = 0;
								ui_manager[UIHeader.UH_OVERLAY].DestroyAll();
								audio.PlayCue( UnityAudioLayer.SfxType.BUTTON, 1f, 0 );
							break;
							case 3:
								// Going to options
								sub_state = 3;
								state_timer = 0;
								ui_manager[UIHeader.UH_OVERLAY].DestroyAll();
								audio.PlayCue( UnityAudioLayer.SfxType.BUTTON, 1f, 0 );
							break;
							case 4:
								// Going to more games
								sub_state = 6;
								state_timer = 0;
								ui_manager[UIHeader.UH_OVERLAY].DestroyAll();
								audio.PlayCue( UnityAudioLayer.SfxType.BUTTON, 1f, 0 );
							break;
							case 10:
								// Going to get lost
								Application.Quit();
							break;
						}
					}
				break;
				// After the fade, the how-to screen is shown first on a new game when the
				// ACH_SWIPE_START value is under 20. howto_gameplay tells that screen to continue
				// to gameplay afterwards.
				case 2: // Going to gameplay
					if( state_timer > FADE_TIME )
					{
						sub_state = 0;
						state_timer = 0;
						if( achievements.achieve_value[RUI.ACH_SWIPE_START] < 20 && new_game == true )
						{
							howto_gameplay = true;
							next_game_state = GameState.GS_HOW_TO_PLAY;
                        }
						else
						{
							next_game_state = GameState.GS_GAMEPLAY;
                        }
					}
				break;
				case 3: // Options Transition
					if( state_timer > FADE_TIME )
					{
						sub_state = 0;
						state_timer = 0;
						next_game_state = GameState.GS_OPTIONS;
					}
				break;
				case 4: // High Scores Transition
					if( state_timer > FADE_TIME )
					{
						sub_state = 0;
						state_timer = 0;
						next_game_state = GameState.GS_HIGH_SCORES;
					}
				break;
				case 5: // Achievements Transition
					if( state_timer > FADE_TIME )
					{
						sub_state = 0;
						state_timer = 0;
						next_game_state = GameState.GS_ACHIEVEMENTS;
					}
				break;
				case 6: // More Games Transition
					if( state_timer > FADE_TIME )
					{
						sub_state = 0;
						state_timer = 0;
						next_game_state = GameState.GS_MORE_GAMES;
					}
				break;
				// Either answer sets rate_the_game_done, so after the return through sub_state 11
				// the setup step no longer picks the rating prompt.
				case 10: // Rate Game
					if( InputPressComplete(1) )
					{
						switch( menu_selection )
						{
							case 0:
								OpenRateTheGame();
								rate_the_game_done = true;
								sub_state = 11;
								state_timer = 0;
								ui_manager[UIHeader.UH_OVERLAY].DestroyAll();
								audio.PlayCue( UnityAudioLayer.SfxType.BUTTON, 1f, 0 );
							break;
							case 1:
								rate_the_game_done = true;
								sub_state = 11;
								state_timer = 0;
								ui_manager[UIHeader.UH_OVERLAY].DestroyAll();
								audio.PlayCue( UnityAudioLayer.SfxType.BUTTON, 1f, 0 );
							break;
						}
					}
				break;
				// Sub-state 0 rebuilds the main menu UI after the fade, choosing the overlay again
				// with the updated flags.
				case 11: // Rate Game Transition
					if( state_timer > FADE_TIME )
					{
						sub_state = 0;
						state_timer = 0;
					}
				break;
				// After a purchase the menu goes back through setup; if the trial check still
				// reports a finished trial there, the purchase prompt is shown again.
				case 12: // Purchase Game
					if( InputPressComplete(1) )
					{
						switch( menu_selection )
						{
							case 0:
								// Purchasing the game
								UnityManager.DebugOut( "Purchasing Game" );
								GameServices.PurchaseGame();
								sub_state = 11;
								state_timer = 0;
								ui_manager[2].DestroyAll();
								audio.PlayCue( UnityAudioLayer.SfxType.BUTTON, 1f, 0 );
								break;
							case 1:
								// Going to get lost
								Application.Quit();
								ui_manager[2].DestroyAll();
							break;
						}
					}
				break;
			}

			MenuUpdate();
		}

		/// <summary>
		/// The game-over screen waits FADE_TIME before building its UI, unlike the other setup
		/// steps, which build it right away.
		/// </summary>
		public void GameOverUpdate()
		{
            if (sub_state == 1)
            {
                MouseSelectUpdate();
            }

			state_timer += FRAMETIME_ACTUAL;
			switch( sub_state )
			{
				case 0:		// Setup the UI
					if( state_timer > FADE_TIME )
					{
						ResetInput();
                    
                        ui_manager[UIHeader.UH_OVERLAY].CreateUIElement( SCREEN_CENTER, 4000, UIElementType.GAMEOVER );
						sub_state = 1;
						state_timer = 0;
						menu_selection = -1;
					}
				break;
				case 1: // Menu loop
					if( InputPressComplete(10) )
					{
						switch( menu_selection )
						{
							// Sharing keeps the screen in its menu loop; only replay and main menu
							// leave it.
							case 0:
								UnityTweet.ShouldCaptureAndShare( score );
								state_timer = 0;
								audio.PlayCue( UnityAudioLayer.SfxType.BUTTON, 1f, 0 );
							break;
							case 1:
								// Going back to gameplay
								sub_state = 2;
								state_timer = 0;
								ui_manager[UIHeader.UH_OVERLAY].DestroyAll();
								audio.PlayCue( UnityAudioLayer.SfxType.BUTTON, 1f, 0 );
							break;
							case 10:
								// Going to the main menu
								sub_state = 3;
								state_timer = 0;
								ui_manager[UIHeader.UH_OVERLAY].DestroyAll();
								audio.PlayCue( UnityAudioLayer.SfxType.BUTTON, 1f, 0 );
							break;
						}
					}
				break;
				
				case 2: // Going back to gameplay
					if( state_timer > FADE_TIME )
					{
						sub_state = 0;
						state_timer = 0;
						next_game_state = GameState.GS_GAMEPLAY;
					}
				break;
				case 3: // Going back to the main menu
					if( state_timer > FADE_TIME )
					{
						sub_state = 0;
						state_timer = 0;
						next_game_state = GameState.GS_MAIN_MENU;
					}
				break;
			}

			MenuUpdate();
		}

		/// <summary>
		/// Advanced options: toggles change opt_ flags in place, and 10 fades back to the options
		/// screen.
		/// </summary>
		public void AdvancedUpdate()
		{
            if (sub_state == 1)
            {
                MouseSelectUpdate();
            }
			
			state_timer += FRAMETIME_ACTUAL;
			switch( sub_state )
			{
				case 0:		// Setup the UI
					ResetInput();
                    ui_manager[UIHeader.UH_OVERLAY].CreateUIElement( SCREEN_CENTER, 4000, UIElementType.ADVANCED );
					sub_state = 1;
					state_timer = 0;
					menu_selection = -1;
				break;
				case 1: // Menu loop
					if( InputPressComplete(10) )
					{
						switch( menu_selection )
						{
							case 0:
								opt_reduce_shake = !opt_reduce_shake;
								audio.PlayCue( UnityAudioLayer.SfxType.TOGGLE, 1f, 0 );
							break;
							case 1:
								opt_fast_anim = !opt_fast_anim;
								audio.PlayCue( UnityAudioLayer.SfxType.TOGGLE, 1f, 0 );
							break;
							case 2:
								opt_power_save = !opt_power_save;
								// Power save caps the frame rate at 30, and turning it off
								// restores 60.
								if( opt_power_save == true ) { Application.targetFrameRate = 30; }
								else                         { Application.targetFrameRate = 60; }
								audio.PlayCue( UnityAudioLayer.SfxType.TOGGLE, 1f, 0 );
							break;

							case 10:
								// Going back to options
								sub_state = 2;
								state_timer = 0;
								ui_manager[UIHeader.UH_OVERLAY].DestroyAll();
								audio.PlayCue( UnityAudioLayer.SfxType.BUTTON, 1f, 0 );
							break;
						}
					}
				break;

				case 2: // Quit with exit animation
					if( state_timer > FADE_TIME )
					{
						sub_state = 0;
						state_timer = 0;
						next_game_state = GameState.GS_OPTIONS;
					}
				break;
			}

			MenuUpdate();
		}
		
		/// <summary>
		/// Options screen: most choices change a setting and stay on the screen. Only how-to,
		/// advanced and main menu fade out.
		/// </summary>
		public void OptionsUpdate()
		{
            if (sub_state == 1)
            {
                MouseSelectUpdate();
            }
			
			state_timer += FRAMETIME_ACTUAL;
			switch( sub_state )
			{
				case 0:		// Setup the UI
					ResetInput();
                    ui_manager[UIHeader.UH_OVERLAY].CreateUIElement( SCREEN_CENTER, 4000, UIElementType.OPTIONS );
					sub_state = 1;
					state_timer = 0;
					menu_selection = -1;
				break;
				case 1: // Menu loop
					// Unlike the other menus, this screen passes RUI.RELEASE_MAIN_MENU to
					// InputPressComplete.
					if( InputPressComplete(RUI.RELEASE_MAIN_MENU) )
					{
						switch( menu_selection )
						{
							case 0:
								// Going to how to play
								sub_state = 3;
								state_timer = 0;
								ui_manager[UIHeader.UH_OVERLAY].DestroyAll();
								audio.PlayCue( UnityAudioLayer.SfxType.BUTTON, 1f, 0 );
							break;

							case RUI.RELEASE_SFX:
								// Volume goes around the levels 0 to 4 and wraps from 4 back to 0.
								opt_sfx_volume = (opt_sfx_volume + 1) % 5;
								ResetSound();
								audio.PlayCue( UnityAudioLayer.SfxType.TOGGLE, 1f, 0 );
							break;
							
							case RUI.RELEASE_MUSIC:
								opt_music_volume = (opt_music_volume + 1) % 5;
								ResetSound();
								// Level 0 stops the music. Any other level restarts the current
								// track, passing true as the second argument only at level 1.
								if( opt_music_volume == 0 )
								{ 
									audio.StopMusic();
								}
								else
								{
									PlayMusicTrack( audio.current_track, opt_music_volume == 1 );
								}
								audio.PlayCue( UnityAudioLayer.SfxType.TOGGLE, 1f, 0 );
							break;
							
							// Both track choices set opt_music_track and restart gameplay music
							// through PlayGameplayMusic.
							case RUI.RELEASE_MUSIC_1:
								opt_music_track = 1;
								PlayGameplayMusic();
								audio.PlayCue( UnityAudioLayer.SfxType.TOGGLE, 1f, 0 );
							break;
							case RUI.RELEASE_MUSIC_2:
								opt_music_track = 2;
								PlayGameplayMusic();
								audio.PlayCue( UnityAudioLayer.SfxType.TOGGLE, 1f, 0 );
							break;
							
							// Both background choices store the flag and then call UpdateBGColors
							// to apply the colors.
							case RUI.RELEASE_BG_LIGHT:
								opt_dark_bg = false;
								UpdateBGColors();
								audio.PlayCue( UnityAudioLayer.SfxType.TOGGLE, 1f, 0 );
							break;
							case RUI.RELEASE_BG_DARK:
								opt_dark_bg = true;
								UpdateBGColors();
								audio.PlayCue( UnityAudioLayer.SfxType.TOGGLE, 1f, 0 );
							break;
							
							case RUI.RELEASE_COLOR1:
							case RUI.RELEASE_COLOR2:
							case RUI.RELEASE_COLOR3:
							case RUI.RELEASE_COLOR4:
							case RUI.RELEASE_COLOR5:
							case RUI.RELEASE_COLOR6:
								// color_idx is the selection's offset from RUI.RELEASE_COLOR1, so
								// RELEASE_COLOR1 gives 0.
								color_idx = (menu_selection-RUI.RELEASE_COLOR1);
								audio.PlayCue( UnityAudioLayer.SfxType.TOGGLE, 1f, 0 );
							break;
							
							// Selection 20 fades to the advanced screen through sub-state 4.
							case 20:
								// Going to advanced
								sub_state = 4;
								state_timer = 0;
								ui_manager[UIHeader.UH_OVERLAY].DestroyAll();
								audio.PlayCue( UnityAudioLayer.SfxType.BUTTON, 1f, 0 );
							break;

							case RUI.RELEASE_MAIN_MENU:
								// Returning to the main menu
								sub_state = 2;
								state_timer = 0;
								ui_manager[UIHeader.UH_OVERLAY].DestroyAll();
								audio.PlayCue( UnityAudioLayer.SfxType.BUTTON, 1f, 0 );
							break;
						}
					}
				break;
				case 2: // Quit with exit animation
					if( state_timer > FADE_TIME )
					{
						sub_state = 0;
						state_timer = 0;
						next_game_state = GameState.GS_MAIN_MENU;
					}
				break;
				case 3: // Going to the how to play screen
					if( state_timer > FADE_TIME )
					{
						sub_state = 0;
						state_timer = 0;
						next_game_state = GameState.GS_HOW_TO_PLAY;
					}
				break;
				case 4: // Going to the advanced options screen
					if( state_timer > FADE_TIME )
					{
						sub_state = 0;
						state_timer = 0;
						next_game_state = GameState.GS_ADVANCED;
					}
				break;
			}

			MenuUpdate();
		}

		/// <summary>
		/// Achievements screen: selection 0 opens the GameServices achievements view and stays
		/// here, and 10 fades back to the main menu.
		/// </summary>
		public void AchievementsUpdate()
		{
            if (sub_state == 1)
            {
                MouseSelectUpdate();
            }
			
			state_timer += FRAMETIME_ACTUAL;
			switch( sub_state )
			{
				case 0:		// Setup the UI
					ResetInput();
                    ui_manager[UIHeader.UH_OVERLAY].CreateUIElement( SCREEN_CENTER, 4000, UIElementType.ACHIEVEMENTS );
					sub_state = 1;
					state_timer = 0;
					menu_selection = -1;
				break;
				case 1: // Menu loop
					if( InputPressComplete(10) )
					{
						switch( menu_selection )
						{
							case 0:
								GameServices.ShowGSAchievements();
								audio.PlayCue( UnityAudioLayer.SfxType.BUTTON, 1f, 0 );
							break;
							
							case 10:
								// Returning to the main menu
								sub_state = 2;
								state_timer = 0;
								ui_manager[UIHeader.UH_OVERLAY].DestroyAll();
								audio.PlayCue( UnityAudioLayer.SfxType.BUTTON, 1f, 0 );
							break;
						}
					}
				break;
				case 2: // Going back to the main menu
					if( state_timer > FADE_TIME )
					{
						sub_state = 0;
						state_timer = 0;
						next_game_state = GameState.GS_MAIN_MENU;
					}
				break;
			}

			MenuUpdate();
		}

		/// <summary>
		/// High scores screen: selection 0 opens leaderboard 0 through GameServices and stays here,
		/// and 10 fades back to the main menu.
		/// </summary>
		public void HighScoresUpdate()
		{
            if (sub_state == 1)
            {
                MouseSelectUpdate();
            }
			
			state_timer += FRAMETIME_ACTUAL;
			switch( sub_state )
			{
				case 0:		// Setup the UI
					ResetInput();
                    ui_manager[UIHeader.UH_OVERLAY].CreateUIElement( SCREEN_CENTER, 4000, UIElementType.HIGH_SCORES );
					sub_state = 1;
					state_timer = 0;
					menu_selection = -1;
				break;
				case 1: // Menu loop
					if( InputPressComplete(10) )
					{
						switch( menu_selection )
						{
							case 0:
								GameServices.ShowGSLeaderboard(0);
								audio.PlayCue( UnityAudioLayer.SfxType.BUTTON, 1f, 0 );
							break;
							
							case 10:
								// Returning to the main menu
								sub_state = 2;
								state_timer = 0;
								ui_manager[UIHeader.UH_OVERLAY].DestroyAll();
								audio.PlayCue( UnityAudioLayer.SfxType.BUTTON, 1f, 0 );
							break;
						}
					}
				break;
				case 2: // Going back to the main menu
					if( state_timer > FADE_TIME )
					{
						sub_state = 0;
						state_timer = 0;
						next_game_state = GameState.GS_MAIN_MENU;
					}
				break;
			}

			MenuUpdate();
		}

        /// <summary>
        /// How-to screen: only selection 10 reacts, leaving through a fade.
        /// </summary>
        public void HowToPlayUpdate()
        {
            if (sub_state == 1)
            {
                MouseSelectUpdate();
            }

            state_timer += FRAMETIME_ACTUAL;
            switch (sub_state)
            {
                case 0: // Setup the UI
                    ResetInput();
                    ui_manager[UIHeader.UH_OVERLAY].CreateUIElement(SCREEN_CENTER, 4000, UIElementType.HOW_TO_PLAY);
                    sub_state = 1;
                    state_timer = 0;
                    menu_selection = -1;
                    break;
                case 1: // Menu loop
                    if (InputPressComplete(10))
                    {
                        switch (menu_selection)
                        {
                            case 10:
                                // Leaving the how to play screen
                                sub_state = 2;
                                state_timer = 0;
                                ui_manager[UIHeader.UH_OVERLAY].DestroyAll();
                                audio.PlayCue(UnityAudioLayer.SfxType.BUTTON, 1f, 0);
                                break;
                        }
                    }
                    break;
                case 2: // Quit with exit animation
                    if (state_timer > FADE_TIME)
                    {
                        sub_state = 0;
                        state_timer = 0;
                        // The next screen depends on how the how-to screen was reached: gameplay
                        // when the main menu sent a new game here, otherwise options. The flag is
                        // then cleared, so a later visit from options returns to options.
                        if (howto_gameplay == true) { next_game_state = GameState.GS_GAMEPLAY; }
                        else { next_game_state = GameState.GS_OPTIONS; }
                        howto_gameplay = false;
                    }
                    break;

            }

            MenuUpdate();
        }

		/// <summary>
		/// More games screen: 0 to 4 open the link with that index, 9 opens the full list, and 10
		/// fades back to the main menu.
		/// </summary>
		public void MoreGamesUpdate()
		{
            if (sub_state == 1)
            {
                MouseSelectUpdate();
            }
			
			state_timer += FRAMETIME_ACTUAL;
			switch( sub_state )
			{
				case 0:		// Setup the UI
					ResetInput();
                    ui_manager[UIHeader.UH_OVERLAY].CreateUIElement( SCREEN_CENTER, 4000, UIElementType.MORE_GAMES );
					sub_state = 1;
					state_timer = 0;
					menu_selection = -1;
				break;
				case 1: // Menu loop
					if( InputPressComplete(10) )
					{
						switch( menu_selection )
						{
							case 0:
							case 1:
							case 2:
							case 3:
							case 4:
								MoreGames.OpenGameLink( menu_selection );
								audio.PlayCue( UnityAudioLayer.SfxType.BUTTON, 1f, 0 );
							break;
							
							case 9:
								MoreGames.OpenAllGames();
								audio.PlayCue( UnityAudioLayer.SfxType.BUTTON, 1f, 0 );
							break;

							case 10:
								// Returning to the main menu
								sub_state = 2;
								state_timer = 0;
								ui_manager[UIHeader.UH_OVERLAY].DestroyAll();
								audio.PlayCue( UnityAudioLayer.SfxType.BUTTON, 1f, 0 );
							break;
						}
					}
				break;
				case 2: // Going back to the main menu
					if( state_timer > FADE_TIME )
					{
						sub_state = 0;
						state_timer = 0;
						next_game_state = GameState.GS_MAIN_MENU;

						// The more-games-used mark is set only after the fade-out finishes, not
						// when the screen is opened.
						MoreGames.SetMoreGamesUsed();
					}
				break;
			}

			MenuUpdate();
		}
		
		/// <summary>
		/// Shared tail of every menu handler: camera first, then the GAME, POP_FOR_SPACE and
		/// OVERLAY UI managers in that order, then the background.
		/// </summary>
		public void MenuUpdate()
		{
			camera.Update();
			
			ui_manager[UIHeader.UH_GAME].Update( true );
            ui_manager[UIHeader.UH_POP_FOR_SPACE].Update( true );
            ui_manager[UIHeader.UH_OVERLAY].Update( true );

			BackgroundUpdate();
		}

		/// <summary>
		/// Clears all three UI layers, overlay first.
		/// </summary>
		public void DestroyAllUI()
		{
			ui_manager[UIHeader.UH_OVERLAY].DestroyAll();
            ui_manager[UIHeader.UH_POP_FOR_SPACE].DestroyAll();
            ui_manager[UIHeader.UH_GAME].DestroyAll();
		}
	}
}
