/*
 * Runs a grid puzzle's in-game loop as a per-frame state machine. A swipe shifts the grid, matches
 * are found and destroyed in timed steps, the move is scored, reward and regular blocks spawn, and
 * a failed spawn ends the game. GameplayUpdate drives it by advancing state_timer and switching
 * sub_state; while paused it hands control to PauseMenu, which steps pause_state until play
 * resumes, restarts or leaves for the main menu. Spawn pacing comes from difficulty, which rises
 * once per spawn round and feeds DiffSpawn4, DiffSpawn5 and MaybeIncreaseSpawns. GSSSave and
 * GSSLoad copy the run to and from the gss snapshot, and LoadFromDevice fills that snapshot from
 * stored keys before applying it.
 */
using UnityEngine;
using System;

namespace Ralvelia {
	public partial class RGame {

        // gameplay update
		public void GameplayUpdate() {
		    // While paused nothing below runs: timers, grid, particles and UI all freeze and only
		    // PauseMenu advances, so every delay in this machine counts unpaused frames only.
		    if (paused == false) {
		        // state_timer is shared by all sub-states. Transitions that need a fresh delay
		        // reset it, and some preset it (0.1 entering DESTROY_CELLS, negative after
		        // destruction) to shorten or lengthen the next wait.
		        state_timer += FRAMETIME_ACTUAL;
		        switch (sub_state) {
		            case GameplayState.INIT:
		                ResetInput();
                        // The title is created only if absent, so re-entering INIT does not stack
                        // a second one. Each gameplay exit in this class destroys GAME_SCORE, so
                        // it is recreated here unconditionally.
                        if (!ui_manager[UIHeader.UH_GAME].TypeExists(UIElementType.TITLE) ){
		                    ui_manager[UIHeader.UH_GAME].CreateUIElement(
                                        Vector2.up * -472.5f,
		                                RUI.DEPTH_TITLE,
		                                UIElementType.TITLE);
		                }
                        ui_manager[UIHeader.UH_GAME].CreateUIElement(Vector2.zero, RUI.DEPTH_GO_POPUP, UIElementType.GAME_SCORE);

		                PlayGameplayMusic();
		                state_timer = 0;
                        // A fresh run clears the grid and every counter. Otherwise the run was
                        // kept or restored, for example by LoadFromDevice, and play resumes
                        // directly.
                        if (new_game) {
		                    grid.Clear();
		                    grid.CalculateAllMoveable();
		                    difficulty = 0;
		                    // Countdowns start at difficulty 0, so the 15th to 17th spawn becomes
		                    // the first special block, and the 5th to 7th special block is a
		                    // five-block.
		                    spawn4 = DiffSpawn4();
		                    spawn5 = DiffSpawn5();
                            score = 0;
		                    move_score = 0;
		                    best_move_score = 0;
		                    blocks_destroyed = 0;
		                    moves = 0;
		                    // GRID_SPAWNS is both the number of spawns per round and the number of
		                    // preview color slots read by the spawn code and NextUpdate.
		                    GRID_SPAWNS = 3;
		                    // reward_next at 5 is past every preview slot, so NextUpdate treats
		                    // all slots as used during the opening spawn, and any color lookup
		                    // clamps to slot GRID_SPAWNS - 1.
		                    reward_next = 5;
		                    sub_state = GameplayState.SPAWN_DELAY;
		                    new_game = false;
		                    maybe_close_call = false;
		                    // A new run gets a 75-move trial budget.
		                    TRIAL_MAX_MOVES = 75;
		                }
                        else {
		                    // Resuming skips the spawn round and goes straight to input, with all
		                    // preview slots marked unused again.
		                    sub_state = GameplayState.PLAY_GAME;
		                    grid.CalculateAllMoveable();
		                    next_timer = 0;
		                    reward_next = 0;
		                    // Resuming guarantees at least 10 more moves, e.g. 80 moves already
		                    // made lifts a limit of 75 to 90.
		                    TRIAL_MAX_MOVES = Mathf.Max(TRIAL_MAX_MOVES, moves + 10);
		                }
		                break;
		            case GameplayState.SPAWN_DELAY:
                        // Short pause before the opening spawn. spawn_frames at -5 adds five extra
                        // spawns: with GRID_SPAWNS 3 the counter runs -4 to 3, eight spawns in
                        // all, and SPAWN_BLOCKS2 passes -1 as the color of their regular blocks.
                        if (state_timer >= 0.2f) {
		                    state_timer = 0;
		                    spawn_frames = -5;
		                    sub_state = GameplayState.SPAWN_BLOCKS2;
		                }
		                break;
		            case GameplayState.PLAY_GAME:
                        // MouseSelectUpdate sets menu_selection. Values of 100 and above encode a
                        // grid cell as 100 + col * Grid.MAX_ROWS + row.
                        MouseSelectUpdate();

                        if (menu_selection >= 100) {
		                    int p = menu_selection - 100;
		                    // Decodes the cell from p = col * MAX_ROWS + row: the remainder gives
		                    // the row and the quotient gives the column.
		                    gs_row = p % Grid.MAX_ROWS;
		                    gs_col = p / Grid.MAX_ROWS;
                        }

                        // A completed press ending on the pause button pauses and plays the select
                        // cue. Any completed release turns swiping back on.
                        if (InputPressComplete(RUI.RELEASE_PAUSE)) {
		                    switch (menu_selection) {
                                case RUI.RELEASE_PAUSE: {
		                            MakeGamePause();
		                            audio.PlayCue(RUI.CUE_ID_UI_SELECT);
		                        }
		                        break;
		                }
		                allow_swipe = true;
		            }
                    else
                    if (InputPressing()) {
		                // While a press rests on a selectable element, allow_swipe stays off.
		                if (menu_selection > -1) {
		                    allow_swipe = false;
		                }
		            }
                    else if (Input.GetMouseButtonUp(1)) {
		                // A right-button release removes the cell at gs_col/gs_row directly, with
		                // no match or scoring step.
		                grid.DestroyDirect(gs_col, gs_row);
		            }

		            // A nonzero swipe_dir starts a move. The preview drag becomes the catch-up
		            // animation distance, the first shift runs at once, and the machine waits in
		            // DROP_BLOCKS.
		            if (swipe_dir > 0) {
                        // The larger drag axis divided by GMGRID_SZ gives the distance in grid
                        // cells, e.g. a drag of one and a half cell widths passes 1.5.
                        grid.ForceAnimMove(Mathf.Max(Mathf.Abs(preview_offset.x), Mathf.Abs(preview_offset.y)) / RGame.GMGRID_SZ);
                        preview_offset = Vector2.zero;
                        achievements.AchieveAdd(RUI.ACH_SWIPE_START);
		                drop_do = true;
		                drop_frames = RUI.DROPLIMIT;
		                drop_dir = swipe_dir;
		                MaybeDropBlocks();
		                sub_state = GameplayState.DROP_BLOCKS;
		                // swipe_dir is consumed here, so one swipe yields exactly one move and one
		                // increment of moves.
		                swipe_dir = 0;
                        moves++;
                        // Pitch rises 0.1 per unit of direction code above 0.5. The returned
                        // handle is kept so DROP_BLOCKS can stop this sound when the shift ends.
                        sound_swype = audio.PlayCue(RUI.CUE_ID_SWIPE,1.0f,0.5f + drop_dir * 0.1f);
                    }

		            // Editor-only shortcuts: E forces a spawn round using the opening-spawn
		            // counter, and X drops five five-blocks and five regular blocks with color 0.
		            if (Application.isEditor) {
		                if (Input.GetKeyDown(KeyCode.E)) {
		                    spawn_frames = -5;
		                    sub_state = GameplayState.SPAWN_BLOCKS;
		                }
		                if (Input.GetKeyDown(KeyCode.X)) {
		                    grid.SpawnRandomBlock(RUI.SPAWN_FIVE_BLOCK, 0);
		                    grid.SpawnRandomBlock(RUI.SPAWN_FIVE_BLOCK, 0);
		                    grid.SpawnRandomBlock(RUI.SPAWN_FIVE_BLOCK, 0);
		                    grid.SpawnRandomBlock(RUI.SPAWN_FIVE_BLOCK, 0);
		                    grid.SpawnRandomBlock(RUI.SPAWN_FIVE_BLOCK, 0);

                            grid.SpawnRandomBlock(RUI.SPAWN_NORMAL, 0);
		                    grid.SpawnRandomBlock(RUI.SPAWN_NORMAL, 0);
                            grid.SpawnRandomBlock(RUI.SPAWN_NORMAL, 0);
                            grid.SpawnRandomBlock(RUI.SPAWN_NORMAL, 0);
                            grid.SpawnRandomBlock(RUI.SPAWN_NORMAL, 0);
		                }
		            }
		            // grid.Update keeps animations moving in most sub-states. INIT, SPAWN_DELAY,
		            // DESTROY_CELLS and both tutorial states do not call it.
		            grid.Update();
		            break;
		        case GameplayState.DROP_BLOCKS:
		            // MaybeDropBlocks shifts only while drop_do is set and clears it afterwards,
		            // so repeated calls here do not shift again unless drop_do is raised once
		            // more. The state ends once drop_frames is no longer positive.
		            if (drop_frames > 0) {
		                MaybeDropBlocks();
		            }
		            else {
		                // End of the shift: stop the swipe sound, play the landing cue, and zero
		                // the per-move tallies. combos, blocks_destroyed and blocks_bonus are
		                // summed into this move's score after destruction.
		                audio.StopSound(sound_swype);
		                audio.PlayCue(RUI.CUE_ID_SWIPE_END);

		                sub_state = GameplayState.CHECK_FOR_MATCH;
		                // match_frames starts at 9 and counts up. Scanning runs until it reaches
		                // RUI.MATCH_GLOW_START, then the glow phase runs until it passes 15.
		                match_frames = 9;
		                grid.MarkAllCellsNotMatched();
		                combos = 0;
		                blocks_destroyed = 0;
		                blocks_bonus = 0;
		                CreateEdgeBlast();
                        // Horizontal swipes shake the camera sideways; vertical ones shake it up
                        // and down.
                        if (drop_dir == RUI.DIR_LEFT || drop_dir == RUI.DIR_RIGHT) {
		                    camera.PlayShake(CameraShakeType.SIDEWAYS_1, 8f);
		                }
                        else {
		                    camera.PlayShake(CameraShakeType.UPDOWN_1, 8f);
		                }
		            }
		            grid.Update();
		            break;
		        case GameplayState.CHECK_FOR_MATCH:
		            // Each frame of the scanning phase rescans columns and rows 0 to 4.
		            if (match_frames < RUI.MATCH_GLOW_START) {
		                for (int i=0;i<5;i++) {
		                    grid.Match3Column(i);
		                    grid.Match3Row(i);
		                }
		                match_frames++;
		            }
                    else {
		                // Volume scales at 0.03 per matched cell and pitch follows volume, e.g. 10
		                // cells give volume 0.3 and a pitch offset of -0.17.
		                float f = grid.MatchedCellCount() * 0.03f;
		                audio.PlayCue(RUI.CUE_ID_MATCHSOUND,f,-0.2f + f * 0.1f);
		                match_frames++;
                        // Glow rises 0.2 per frame past MATCH_GLOW_START, reaching 1 after five
                        // frames. It is pinned to 1 when the phase ends.
                        match_glow = (match_frames - RUI.MATCH_GLOW_START) * 0.2f;
		                if (match_frames > 15) {
		                    // A combo bonus applies only from two combos up, as
		                    // TriangularSum(combos - 1). Zero or one combo adds nothing here.
		                    move_score = combos >= 2 ? RGlobal.TriangularSum(combos - 1) : 0;
		                    sub_state = GameplayState.DESTROY_CELLS;
                            match_glow = 1f;
		                    destroy_n = 0;
		                    // Starting the timer at 0.1 makes the first destroy step fire on the
		                    // next frame, since 0.1 already exceeds both step delays.
		                    state_timer = 0.1f;
		                }
		            }
		            grid.Update();
		            break;
		        case GameplayState.DESTROY_CELLS:
                    // Destruction runs in five timed steps, destroy_n 0 to 4, each 0.025 s apart,
                    // or 0.01 s with fast animation.
                    if (state_timer >= (opt_fast_anim == false ? 0.025f : 0.01f) ) {
		                grid.DestroyAllMatchedCellsDir(destroy_n);
		                destroy_n++;
		                state_timer = 0;
                        if (destroy_n >= 5) {
		                    // A negative timer lengthens the next state's first wait: 0.3 s extra
		                    // when DestroyPost returns true, else 0.25 s. For example, reward
		                    // spawning then waits 0.37 s before its first block.
		                    if (grid.DestroyPost()) {
                                state_timer = -0.3f;
                            }
                            else
                                state_timer = -0.25f;
                            
		                    // Reward blocks, if any, spawn before the regular round.
		                    if (grid.reward_count > 0) {
		                        sub_state = GameplayState.SPAWN_REWARD_BLOCKS;
		                    }
                            else {
		                        sub_state = GameplayState.SPAWN_BLOCKS;
		                    }
		                    grid.MarkAllCellsNotMatched();
		                    // spawn_frames restarts at 0 here and is also advanced by each reward
		                    // block, so rewards use up regular spawn slots.
		                    spawn_frames = 0;
                            // Move score is the combo bonus plus blocks destroyed plus bonus
                            // blocks, e.g. 3 combos give TriangularSum(2), to which 12 destroyed
                            // and 2 bonus are added.
                            move_score += blocks_destroyed + blocks_bonus;
                            if (move_score > 0) {
		                        // Any older score popup is removed first, so only one shows at a
		                        // time.
		                        ui_manager[UIHeader.UH_POP_FOR_SPACE].DestroyType(UIElementType.POPUP_SCORE);
                                int pop_id = ui_manager[UIHeader.UH_POP_FOR_SPACE].CreateUIElement(
                                        Vector2.up * -281.25f,
		                                RUI.DEPTH_GO_POPUP,
		                                UIElementType.POPUP_SCORE,
		                                "+" + move_score,
		                                blocks_destroyed.ToString(),
		                                RGlobal.TriangularSum(combos - 1).ToString(),
										blocks_bonus.ToString(),
		                                combos.ToString());
                                // Only the highest tier reached is credited for a move.
                                if (move_score >= 75) {
		                            achievements.AchieveAdd(RUI.ACH_MOVE_75);
                                }
								else
								if (move_score >= 50) {
		                            achievements.AchieveAdd(RUI.ACH_MOVE_50);
                                }
								else
								if (move_score >= 25) {
		                            achievements.AchieveAdd(RUI.ACH_MOVE_25);
								}
                                if (pop_id > -1) {
                                    // Popup lifetime grows 0.125 s per point, up to 4.5 s extra,
                                    // e.g. 20 points last 5 s and 36 or more last 7 s.
                                    ui_manager[UIHeader.UH_POP_FOR_SPACE].ui_element[pop_id].death_timer = 2.5f + Mathf.Min(4.5f, move_score * 0.125f);
                                }
		                    }
		                    // Zero-point moves are still passed to AddHighMove and added to score.
		                    AddHighMove(move_score);
		                    score += move_score;
		                    best_move_score = Mathf.Max(move_score, best_move_score);
                            // flash_score gains 0.1 per point, capped at 1.5 per move, and
                            // BackgroundUpdate drains it at 0.5 per second.
                            flash_score += Mathf.Min(move_score * 0.1f, 1.5f);
		                }
		            }
		            break;
		        case GameplayState.SPAWN_REWARD_BLOCKS:
                    // The match glow decays by 20% per frame in both spawn phases.
                    match_glow *= 0.8f;
                    // One reward block spawns per 0.07 s, or 0.01 s with fast animation. Once
                    // reward_count is exhausted, the next tick hands over to SPAWN_BLOCKS without
                    // resetting spawn_frames.
                    if (state_timer > (opt_fast_anim == false ? 0.07f : 0.01f) ) {
		                if (grid.reward_count > 0) {
                            spawn_frames++;
		                        grid.reward_count--;
		                        grid.SpawnRewardBlock();
		                }
                        else {
		                    sub_state = GameplayState.SPAWN_BLOCKS;
		                }
		                state_timer = 0;
		            }
		            grid.Update();
		            break;
		        case GameplayState.SPAWN_BLOCKS:
		        case GameplayState.SPAWN_BLOCKS2:
		            match_glow *= 0.8f;
                    // One spawn per tick while spawn_frames stays within GRID_SPAWNS. E.g. with 3
                    // spawns and 1 reward block the counter is already 1, so two regular blocks
                    // follow, and the next tick closes the round.
                    if (state_timer > (opt_fast_anim == false ? 0.07f : 0.01f) ) {
                        spawn_frames++;
		                if (spawn_frames <= GRID_SPAWNS) {
		                    // spawn4 counts spawns down to the next special block. When it hits
		                    // zero it is refilled and spawn5 counts down, giving a five-block when
		                    // spawn5 also runs out and a four-block otherwise.
		                    spawn4--;
		                    bool sp = false;
		                    if (spawn4 <= 0) {
		                        spawn4 = DiffSpawn4();
		                        spawn5--;
		                        if (spawn5 <= 0) {
		                            // The spawn color is the preview slot at reward_next, clamped
		                            // into 0 to GRID_SPAWNS - 1.
		                            sp = grid.SpawnRandomBlock(RUI.SPAWN_FIVE_BLOCK, next_color[Mathf.Clamp(reward_next, 0, GRID_SPAWNS - 1)]);
		                            spawn5 = DiffSpawn5();
		                        }
                                else {
		                            sp = grid.SpawnRandomBlock(RUI.SPAWN_FOUR_BLOCK, next_color[Mathf.Clamp(reward_next, 0, GRID_SPAWNS - 1)]);
		                        }
		                    }
                            else {
		                        if (sub_state == GameplayState.SPAWN_BLOCKS2) {
		                            sp = grid.SpawnRandomBlock(RUI.SPAWN_NORMAL, -1);
		                        }
                                else {
		                            sp = grid.SpawnRandomBlock(RUI.SPAWN_NORMAL, next_color[Mathf.Clamp(reward_next, 0, GRID_SPAWNS - 1)]);
		                        }
		                    }
		                    // A failed spawn ends the game. The popup, shake, high score and score
		                    // achievement fire once, because sub_state leaves this spawn loop.
		                    // new_game makes the next INIT start a fresh run.
		                    if (sp == false) {
		                        ui_manager[UIHeader.UH_POP_FOR_SPACE].CreateUIElement ( Vector2.zero, RUI.DEPTH_GO_POPUP, UIElementType.POPUP_GAMEOVER );
		                        new_game = true;
		                        sub_state = GameplayState.GAMEOVER;
		                        state_timer = 0;
		                        camera.PlayShake(CameraShakeType.LONG_2, 4f);
		                        AddHighScore(score);
		                        audio.PlayCue(RUI.CUE_ID_GAMEOVER,1.0f,-0.2f);
		                        // Only the higher score tier is credited.
		                        if (score >= 2500) {
                                    achievements.AchieveAdd(RUI.ACH_SCORE_2500);
                                }
								else
								if (score >= 500) {
                                    achievements.AchieveAdd(RUI.ACH_SCORE_500);
                                }
		                    }
                            else {
		                        // Advancing reward_next makes the next spawn use the following
		                        // preview color and lets NextUpdate animate this slot out.
		                        reward_next++;
		                    }
                        }
                        else {
		                    // Round end: difficulty rises by one per completed round, which
		                    // shortens the DiffSpawn4/DiffSpawn5 ranges and may add a spawn slot.
		                    difficulty++;
		                    MaybeIncreaseSpawns();
		                    grid.ClearRewardCells ( );
		                    grid.CalculateAllMoveable ( );
		                    // Tutorial flags at 1 become 2, so each shows once. The bomb sets
		                    // tutorial_show to 2 and the cross adds 1, so both pending gives 3,
		                    // and TUTORIAL shows variant 1 and then variant 0.
		                    if ( tutorial_bomb == 1 ) {
		                    	tutorial_bomb = 2;
		                    	tutorial_show = 2;
		                    }
		                    if ( tutorial_cross == 1 ) {
		                    	tutorial_cross = 2;
		                    	tutorial_show++;
		                    }
		                    // Pending tutorials are shown before the trial check. In trial mode
		                    // the run ends at the main menu once moves reach TRIAL_MAX_MOVES.
		                    if ( tutorial_show > 0 ) {
		                    	sub_state = GameplayState.TUTORIAL;
		                    }
                            else if (GameServices.IsTrialMode() == true && moves >= TRIAL_MAX_MOVES) {
								trial_complete = true;
                                next_game_state = GameState.GS_MAIN_MENU;
		                    	sub_state = GameplayState.INIT;
		                        ui_manager[UIHeader.UH_GAME].DestroyType(UIElementType.GAME_SCORE);
		                        ui_manager[UIHeader.UH_POP_FOR_SPACE].DestroyType(UIElementType.POPUP_SCORE);
		                        ui_manager[UIHeader.UH_POP_FOR_SPACE].DestroyType(UIElementType.POPUP_SPAWNS);
		                    }
		                    else {
		                    	sub_state = GameplayState.PLAY_GAME;		                    	
		                    }
		                    match_glow = 0;
							// Fresh preview colors for the next round. Random.Range with int
							// bounds excludes the maximum, so each slot gets 0 or 1.
							for ( int i = 0 ; i < GRID_SPAWNS ; i++ ) {
								next_color[i] = UnityEngine.Random.Range(0,2);
							}
                            reward_next = 0;
		                    next_timer = 0;
		                    // The close-call achievement is credited when the previous round ended
		                    // with all 25 cells live and this round then finished without a failed
		                    // spawn.
		                    if ( maybe_close_call ) {
		                        achievements.AchieveAdd(RUI.ACH_CLOSE_CALL);
		                    }
		                    maybe_close_call = false;
		                    if (grid.CountLiveCells() == 25) {
		                        maybe_close_call = true;
		                    }
		                }
		                state_timer = 0;
		            }
		            grid.Update();
		            break;
		        case GameplayState.TUTORIAL:
                    // tutorial_show is consumed two at a time for variant 1 and one at a time for
                    // variant 0. Each popup moves to TUTORIAL_FULLSCREEN, which returns here until
                    // the count reaches zero and play resumes.
                    if (tutorial_show > 1) {
		                tutorial_show -= 2;
                        ui_manager[UIHeader.UH_POP_FOR_SPACE].CreateUIElement(
                            Vector2.zero,
                            RUI.DEPTH_POPUP, 
                            UIElementType.POPUP_BONUS, 
                            1
                        );
		                sub_state = GameplayState.TUTORIAL_FULLSCREEN;
                    }
                    else if (tutorial_show == 1) {
                        tutorial_show--;
                        ui_manager[UIHeader.UH_POP_FOR_SPACE].CreateUIElement(
                            Vector2.zero,
                            RUI.DEPTH_POPUP, 
                            UIElementType.POPUP_BONUS, 
                            0
                        );
		                sub_state = GameplayState.TUTORIAL_FULLSCREEN;
                    }
                    else {
		                sub_state = GameplayState.PLAY_GAME;
		            }
		            state_timer = 0;
		            break;
		        case GameplayState.TUTORIAL_FULLSCREEN:
		            // The popup can be closed only after it has been on screen for 0.5 s.
		            if (state_timer > 0.5f && InputPressComplete(RUI.TUTORIAL_BACK_SELECT)) {
		                ui_manager[UIHeader.UH_POP_FOR_SPACE].DestroyType(UIElementType.POPUP_BONUS);
		                sub_state = GameplayState.TUTORIAL;
		            }
		            break;
                case GameplayState.GAMEOVER:
                    // After one second, either a press or the game-over popup disappearing on its
                    // own tears down the gameplay UI and hands over to GS_GAMEOVER. INIT then
                    // starts a new run because new_game was set.
                    if ( state_timer > 1.0f ) {
						if ( InputPressed() == true || ui_manager[UIHeader.UH_POP_FOR_SPACE].TypeExists(UIElementType.POPUP_GAMEOVER) == false ) {
		                    ui_manager[UIHeader.UH_GAME].DestroyType(UIElementType.GAME_SCORE);
		                    ui_manager[UIHeader.UH_POP_FOR_SPACE].DestroyType(UIElementType.POPUP_GAMEOVER);
                            ui_manager[UIHeader.UH_POP_FOR_SPACE].DestroyType(UIElementType.POPUP_SCORE);
                            ui_manager[UIHeader.UH_POP_FOR_SPACE].DestroyType(UIElementType.POPUP_SPAWNS);
		                    sub_state = GameplayState.INIT;
		                    next_game_state = GameState.GS_GAMEOVER;
		                    state_timer = 0;
		                }
		            }
		            grid.Update();
		            break;
		        }
		        // Shared per-frame work runs after the state step, including in states that skip
		        // grid.Update.
		        ParticlesUpdate();
                ui_manager[UIHeader.UH_GAME].Update(true);
                ui_manager[UIHeader.UH_POP_FOR_SPACE].Update(true);
		        ui_manager[UIHeader.UH_OVERLAY].Update(true);
		        BackgroundUpdate();
                NextUpdate();
		    }
		    else {
		        PauseMenu();
		    }
		}

        /// <summary>
        /// Returns how many spawns remain until the next special block; the count shrinks as
        /// difficulty rises. The int form of Random.Range excludes its upper bound, so difficulty
        /// 30 gives 12 to 14.
        /// </summary>
        public int DiffSpawn4() {
            if (difficulty < 10) {
                return UnityEngine.Random.Range(15, 18);
            }
            else if (difficulty < 25) {
                return UnityEngine.Random.Range(13, 16);
            }
            else if (difficulty < 50) {
                return UnityEngine.Random.Range(12, 15);
            }
            else if (difficulty < 100) {
                return UnityEngine.Random.Range(11, 14);
            }
            else if (difficulty < 150) {
                return UnityEngine.Random.Range(10, 13);
            }
            else if (difficulty < 250) {
                return UnityEngine.Random.Range(9, 12);
            }
            else {
                return UnityEngine.Random.Range(8, 11);
            }
        }
        /// <summary>
        /// Returns how many special blocks remain until the next five-block: 5 to 7 below
        /// difficulty 25, down to 1 to 3 from difficulty 200 on. E.g. difficulty 100 gives 3 to 5.
        /// </summary>
        public int DiffSpawn5() {
            if ( difficulty < 25 ) {
                return UnityEngine.Random.Range(5, 8);
            }
			if ( difficulty < 75 ) {
				return UnityEngine.Random.Range(4, 7);
			}
			if ( difficulty < 125 ) {
				return UnityEngine.Random.Range(3, 6);
			}
			if ( difficulty < 200 ) {
				return UnityEngine.Random.Range(2, 5);
			}
			return UnityEngine.Random.Range(1, 4);
        }

        /// <summary>
        /// Raises GRID_SPAWNS to 4 past difficulty 25 and to 5 past 100, announcing each with a
        /// popup and cue. The else-if moves one step per call, so 3 spawns at difficulty above 100
        /// reach 5 over two rounds. next_color and next_size must hold as many slots as GRID_SPAWNS
        /// can reach.
        /// </summary>
        public void MaybeIncreaseSpawns() {
            if (difficulty > 25 && GRID_SPAWNS < 4) {
                GRID_SPAWNS = 4;
                ui_manager[UIHeader.UH_POP_FOR_SPACE].CreateUIElement(Vector2.up * 270f,
                    RUI.DEPTH_GO_POPUP,
                    UIElementType.POPUP_SPAWNS);
                audio.PlayCue(RUI.CUE_NEW_SPAWN,0.8f,0.0f);
            }
            else if (difficulty > 100 && GRID_SPAWNS < 5) {
                GRID_SPAWNS = 5;
                ui_manager[UIHeader.UH_POP_FOR_SPACE].CreateUIElement(Vector2.up * 270f,
                    RUI.DEPTH_GO_POPUP,
                    UIElementType.POPUP_SPAWNS);
                audio.PlayCue(RUI.CUE_NEW_SPAWN,1.0f,0.2f);
            }
        }

        /// <summary>
        /// Animates preview slot sizes each frame. Used slots (below reward_next) that are still
        /// visible grow 4 per second until 2, then snap to 0 and stay hidden. Unused slots ease
        /// toward 1 as x*0.8+0.2 per frame, staggered 0.125 s apart by next_timer, e.g. slot 2
        /// starts at 0.25 s.
        /// </summary>
        public void NextUpdate() {
            next_timer += FRAMETIME_ACTUAL;
            for (int i = 0; i < GRID_SPAWNS; i++) {
                if (i < reward_next) {
                    if (next_size[i] > 0) {
                        next_size[i] = next_size[i] + FRAMETIME_ACTUAL * 4.0f;
                        if (next_size[i] >= 2.0f) {
                            next_size[i] = 0.0f;
                        }
                    }
                }
                else if (next_timer > i * 0.125f) {
                    next_size[i] = next_size[i] * 0.8f + 0.2f;
                }
                else if (next_size[i] > 0) {
                    next_size[i] = next_size[i] + FRAMETIME_ACTUAL * 4.0f;
                    if (next_size[i] >= 2.0f) {
                        next_size[i] = 0.0f;
                    }
                }
            }
        }
        /// <summary>
        /// Consumes one preview slot, the same step a successful spawn takes.
        /// </summary>
        public void AddRewardColor(int c_idx) {
            reward_next++;
        }

		/// <summary>
		/// Shifts the grid once in drop_dir and clears drop_do. A direction outside the four cases
		/// still clears the flag but shifts nothing.
		/// </summary>
		public void MaybeDropBlocks ( ) {
		    if ( drop_frames > 0 && drop_do == true ) {
                drop_do = false;
				switch ( drop_dir ) {
				case RUI.DIR_UP:
					grid.DropBlocksUp ( );
					break;
				case RUI.DIR_DOWN:
					grid.DropBlocksDown ( );
					break;
				case RUI.DIR_LEFT:
					grid.DropBlocksLeft ( );
					break;
				case RUI.DIR_RIGHT:
					grid.DropBlocksRight ( );
					break;
				}
			}
		}

		public void ParticlesUpdate ( ) {
			particle_bg.Update ( );
			particle_fg.Update ( );
			ring_bg.Update ( );
			ring_fg.Update ( );
		}

        /// <summary>
        /// Track 0 stops the music, and tracks 1 and 2 start their clips. Any other value leaves
        /// the music as it is.
        /// </summary>
        public void PlayGameplayMusic() {
                switch (opt_music_track) {
                    case 0:
                        Debug.Log("Stop music instead of playing");
                        audio.StopMusic();
                        break;
                    case 1:
                        PlayMusicTrack((int)MusicClip.FIRE, false);
                        break;
                    case 2:
                        PlayMusicTrack((int)MusicClip.ICE, false);
                        break;
                }
        }

        #region Various
        /// <summary>
        /// Builds the move breakdown text. E.g. 12 destroyed, 3 combos and 2 bonus give "12 + T [3
        /// COMBOS] + 2 [BONUS]", with T = TriangularSum(2); the combo part needs at least two
        /// combos.
        /// </summary>
        public string ComboString() {
            string s = blocks_destroyed.ToString();
            if (combos > 1) {
                s += " + " + RGlobal.TriangularSum(combos - 1) + " [" + combos + " COMBOS]";
            }
            if (blocks_bonus > 0) {
                s += " + " + blocks_bonus + " [BONUS]";
            }
            return s;
        }

        /// <summary>
        /// Guarded so repeated calls do not restart the opening fade. The score displays are
        /// removed while paused, and MakeGameUnPause restores the main one.
        /// </summary>
        public void MakeGamePause() {
            if (paused == false) {
                paused = true;
                pause_state = RUI.PAUSE_STATE_OPENING;
                pause_timer = 0;
                ui_manager[UIHeader.UH_GAME].DestroyType(UIElementType.GAME_SCORE);
                ui_manager[UIHeader.UH_POP_FOR_SPACE].DestroyType(UIElementType.POPUP_SCORE);
                ui_manager[UIHeader.UH_POP_FOR_SPACE].DestroyType(UIElementType.POPUP_SPAWNS);
            }
        }

        /// <summary>
        /// Recreates GAME_SCORE only if it is absent, so it is not duplicated.
        /// </summary>
        public void MakeGameUnPause() {
            if (paused == true) {
                paused = false;
                if (ui_manager[UIHeader.UH_GAME].TypeExists(UIElementType.GAME_SCORE) == false) {
                    ui_manager[UIHeader.UH_GAME].CreateUIElement(Vector2.zero, RUI.DEPTH_GO_POPUP, UIElementType.GAME_SCORE);
                }
            }
        }

        public void CreateEdgeBlast() {
            switch (drop_dir) {
                case RUI.DIR_UP:
                    break;
                case RUI.DIR_DOWN:
                    break;
                case RUI.DIR_LEFT:
                    break;
                case RUI.DIR_RIGHT:
                    break;
            }
        }
        #endregion

        #region Settings menu.
        /// <summary>
        /// Pause-mode state machine. OPENING waits FADE_TIME and shows the menu, MENU handles
        /// button releases, CLOSING unpauses after the fade, CLEANUP restarts the run from INIT,
        /// and DESTROY saves and leaves for the main menu. MenuUpdate runs every paused frame.
        /// </summary>
        public void PauseMenu() {
            // Selection is tracked only while the menu is interactive.
            if (pause_state == RUI.PAUSE_STATE_MENU) {
                MouseSelectUpdate();
            }

            pause_timer += FRAMETIME_ACTUAL;
            switch (pause_state) {
                case RUI.PAUSE_STATE_OPENING:
                    if (pause_timer > FADE_TIME) {
                        if (ui_manager[UIHeader.UH_OVERLAY].TypeExists(UIElementType.PAUSE) == false) {
                            ui_manager[UIHeader.UH_OVERLAY].CreateUIElement(
                                SCREEN_CENTER,
                                RUI.DEPTH_PAUSE_MENU,
                                UIElementType.PAUSE
                                );
                        }
                        ui_manager[UIHeader.UH_POP_FOR_SPACE].DestroyType(UIElementType.POPUP_SCORE);
                        ui_manager[UIHeader.UH_POP_FOR_SPACE].DestroyType(UIElementType.POPUP_SPAWNS);
                        pause_state = RUI.PAUSE_STATE_MENU;
                        pause_timer = 0;
                        // Selection starts empty each time the menu opens.
                        menu_selection = -1;
                    }
                    break;
                case RUI.PAUSE_STATE_MENU:
                    if (InputPressComplete(RUI.RELEASE_CONTINUE)) {
                        Debug.Log("PUSHED PAUSE BUTTON: " + menu_selection);
                        switch (menu_selection) {
                            case RUI.RELEASE_CONTINUE: {
		                            pause_state = RUI.PAUSE_STATE_CLOSING;
		                            pause_timer = 0;
		                            ui_manager[UIHeader.UH_OVERLAY].DestroyType(UIElementType.PAUSE);
		                            audio.PlayCue(RUI.CUE_ID_UI_SELECT);
                            }
                            break;
                            case RUI.RELEASE_SFX: {
                                // Volumes cycle through 0 to 4 and wrap, so 4 becomes 0.
                                opt_sfx_volume = (opt_sfx_volume + 1) % 5;
                                ResetSound();
                                audio.PlayCue(RUI.CUE_ID_UI_SWITCH);
                            }
                            break;
                            case RUI.RELEASE_MUSIC: {
                                opt_music_volume = (opt_music_volume + 1) % 5;
                                ResetSound();
                                // Volume 0 stops the music. Any other level restarts the current
                                // track, passing whether the level is 1.
                                if (opt_music_volume == 0) {
                                    audio.StopMusic();
                                }
                                else {
                                    PlayMusicTrack(audio.current_track, opt_music_volume == 1);
                                }
                                audio.PlayCue(RUI.CUE_ID_UI_SWITCH);
                            }
                            break;
                            case RUI.RELEASE_MUSIC_1: {
                                opt_music_track = 1;
                                PlayGameplayMusic();
                                audio.PlayCue(RUI.CUE_ID_UI_SWITCH);
                            }
                            break;
                            case RUI.RELEASE_MUSIC_2: {
                                opt_music_track = 2;
                                PlayGameplayMusic();
                                audio.PlayCue(RUI.CUE_ID_UI_SWITCH);
                            }
                            break;
                            case RUI.RELEASE_BG_LIGHT: {
                                opt_dark_bg = false;
                                UpdateBGColors();
                                audio.PlayCue(RUI.CUE_ID_UI_SWITCH);
                            }
                            break;
                            case RUI.RELEASE_BG_DARK: {
                                opt_dark_bg = true;
                                UpdateBGColors();
                                audio.PlayCue(RUI.CUE_ID_UI_SWITCH);
                            }
                            break;
                            case (RUI.RELEASE_COLOR1): {
                                // color_idx is the chosen swatch's offset from RUI.RELEASE_COLOR1,
                                // so the first swatch gives 0.
                                color_idx = menu_selection - RUI.RELEASE_COLOR1;
                                audio.PlayCue(RUI.CUE_ID_UI_SWITCH);
                            }
                            break;
                            case (RUI.RELEASE_COLOR2): {
                                color_idx = menu_selection - RUI.RELEASE_COLOR1;
                                audio.PlayCue(RUI.CUE_ID_UI_SWITCH);
                            }
                            break;
                            case (RUI.RELEASE_COLOR3): {
                                color_idx = menu_selection - RUI.RELEASE_COLOR1;
                                audio.PlayCue(RUI.CUE_ID_UI_SWITCH);
                            }
                            break;
                            case (RUI.RELEASE_COLOR4): {
                                color_idx = menu_selection - RUI.RELEASE_COLOR1;
                                audio.PlayCue(RUI.CUE_ID_UI_SWITCH);
                            }
                            break;
                            case (RUI.RELEASE_COLOR5): {
                                color_idx = menu_selection - RUI.RELEASE_COLOR1;
                                audio.PlayCue(RUI.CUE_ID_UI_SWITCH);
                            }
                            break;
                            case (RUI.RELEASE_COLOR6): {
                                color_idx = menu_selection - RUI.RELEASE_COLOR1;
                                audio.PlayCue(RUI.CUE_ID_UI_SWITCH);
                            }
                            break;
                            case RUI.RELEASE_MAIN_MENU: {
                                Debug.Log("Pushed main menu");
                                pause_state = RUI.PAUSE_STATE_DESTROY;
                                pause_timer = 0;
                                ui_manager[UIHeader.UH_OVERLAY].DestroyType(UIElementType.PAUSE);
                                audio.PlayCue(RUI.CUE_ID_UI_SELECT);
                            }
                            break;
                        }
                    }
                    break;
                case RUI.PAUSE_STATE_CLOSING:
                    if (pause_timer > FADE_TIME) {
                        // pause_state stays CLOSING after unpausing; the next MakeGamePause resets
                        // it to OPENING.
                        MakeGameUnPause();
                    }
                    break;
                case RUI.PAUSE_STATE_CLEANUP:
                    // Particles keep moving during this fade, and then the run restarts from INIT
                    // through GS_GAMEPLAY.
                    ParticlesUpdate();
                    if (pause_timer > FADE_TIME) {
                        paused = false;
                        pause_state = RUI.PAUSE_STATE_OPENING;
                        sub_state = GameplayState.INIT;
                        state_timer = 0;
                        next_game_state = GameState.GS_GAMEPLAY;
                    }
                    break;
                case RUI.PAUSE_STATE_DESTROY:
                    if (pause_timer > FADE_TIME) {
                        Debug.Log("Going to main menu");
                        // The run is copied into gss before leaving, so GSSLoad can restore it
                        // later.
                        GSSSave();
                        pause_state = RUI.PAUSE_STATE_OPENING;
                        sub_state = GameplayState.INIT;
                        state_timer = 0;
                        next_game_state = GameState.GS_MAIN_MENU;
                        paused = false;
                    }
                    break;
            }
            MenuUpdate();

        }
        #endregion

        /// <summary>
        /// Moves pause_fade by 2 per second: down toward FRAMETIME_MAX while paused, up toward 1
        /// otherwise. A full swing takes about half a second.
        /// </summary>
        public void PauseFade() {
            if (paused) {
                pause_fade = Mathf.Max(FRAMETIME_MAX, pause_fade - FRAMETIME_ACTUAL * 2f);
            }
            else {
                pause_fade = Mathf.Min(1f,pause_fade + FRAMETIME_ACTUAL * 2f);
            }
            
        }

		/// <summary>
		/// Per-frame background work: the music queue, sound counters, camera, score flash decay
		/// and colors. The gray override holds only while gameplay sits in GAMEOVER, and
		/// FadeToColor is skipped during it.
		/// </summary>
		public void BackgroundUpdate ( ) {
            MaybePlayNextTrack();
            ResetSoundCounts();
            camera.Update();
            flash_score = Mathf.Max(0f, flash_score - FRAMETIME_ACTUAL * 0.5f);
            if (game_state == GameState.GS_GAMEPLAY && sub_state == GameplayState.GAMEOVER) {
                ForceColorToGray();
                force_gray = true;
            }
            else {
                force_gray = false;
            }
            if (NeedToUpdateColor()) {
                if (!force_gray) {
                    FadeToColor();
                }
                UpdateBGColors();
            }
			// alternate_frame flips on every call, giving a half-rate toggle.
			alternate_frame = !alternate_frame;
            if (!paused) {
                // Three sine pulses advance at phase rates 5, 10 and 20 per second, each mapped
                // into 0 to 1. They freeze while paused, and their phases wrap at DEGREES_360.
                pulse = (pulse + FRAMETIME_ACTUAL * 5) % DEGREES_360;
                pulse_out = 0.5f + 0.5f * Mathf.Sin(pulse);
                pulse2 = (pulse2 + FRAMETIME_ACTUAL * 10) % DEGREES_360;
                pulse_out2 = 0.5f + 0.5f * Mathf.Sin(pulse2);

                pulse3 = (pulse3 + FRAMETIME_ACTUAL * 20) % DEGREES_360;
                pulse_out3 = 0.5f + 0.5f * Mathf.Sin(pulse3);
            }
        }

        /// <summary>
        /// Appends one textured quad per drawable character to the shared vertices, colors and UVs
        /// buffers, starting at quadIndex. The whole string is dropped if its full length would not
        /// fit, even when some characters have no glyph.
        /// </summary>
        public void DrawMonoString(string s, Vector2 position, float scale, Color color, StringOffset so = StringOffset.CENTER,
            bool outline = false) {
            int s_len = s.Length;
            if (s_len + quadIndex >= numTotalQuads)
                return;
            int ci,tex;
            float fsc = scale * FONT_SCALE;
            // Glyph quads are 2*fsc wide and 80% as tall.
            float yfsc = fsc * 0.8f;
            switch (so) {
                // Alignment moves the first glyph center. CENTER shifts it by half the span of
                // s_len-1 spacings, so "AB" at scale 1 puts A at -0.5 and B at +0.5 spacing. LEFT
                // shifts it half a spacing right. RIGHT leaves the last glyph center half a
                // spacing left of the anchor.
                case StringOffset.CENTER: position.x -= (s_len - 1) * 0.5f * FONT_SPACING * scale; break;
                case StringOffset.LEFT: position.x += FONT_SPACING * 0.5f * scale; break;
                case StringOffset.RIGHT: position.x -= (s_len - 1 + 0.5f) * FONT_SPACING * scale; break;
            }
            for (int i = 0; i < s_len; i++) {
                tex = GetTexFromChar(s[i],outline);
                // A character with no glyph (-1), such as a space, emits no quad but still
                // advances the pen, leaving a gap.
                if (tex > -1) {
                    ci = quadIndex * 4;
                    // Corners go in the order bottom-left, top-left, top-right, bottom-right. y is
                    // negated, flipping the caller's vertical axis.
                    vertices[ci++].x = position.x - fsc;
                    vertices[ci++].x = position.x - fsc;
                    vertices[ci++].x = position.x + fsc;
                    vertices[ci].x = position.x + fsc;
                    ci -= 3;
                    vertices[ci++].y = -position.y - yfsc;
                    vertices[ci++].y = -position.y + yfsc;
                    vertices[ci++].y = -position.y + yfsc;
                    vertices[ci].y = -position.y - yfsc;
                    ci -= 3;
                    vertices[ci].z = vertices[ci + 1].z = vertices[ci + 2].z = vertices[ci + 3].z = z_offset;
                    ci = quadIndex * 4;
                    colors[ci + 0] = colors[ci + 1] = colors[ci + 2] = colors[ci + 3] = color;
                    ci = quadIndex * 4;
                    // UV corners follow the vertex order, taking left/top and right/bottom from
                    // the atlas entry for tex.
                    UVs[ci + 0].x = cur_atlas.left_top[tex].x;
                    UVs[ci + 1].x = cur_atlas.left_top[tex].x;
                    UVs[ci + 2].x = cur_atlas.right_bottom[tex].x;
                    UVs[ci + 3].x = cur_atlas.right_bottom[tex].x;
                    UVs[ci + 2].y = cur_atlas.left_top[tex].y;
                    UVs[ci + 3].y = cur_atlas.right_bottom[tex].y;
                    UVs[ci + 0].y = cur_atlas.right_bottom[tex].y;
                    UVs[ci + 1].y = cur_atlas.left_top[tex].y;

                    quadIndex++;
                }
                position.x += FONT_SPACING * scale;
            }
        }

        /// <summary>
        /// Maps a character to an atlas glyph index: digits 0–9 to 0–9, A–Z to 10–35, listed
        /// symbols to fixed slots, and anything else, such as lowercase or a space, to -1. E.g. 'C'
        /// gives 2 + 10 = 12.
        /// </summary>
        public int GetTexFromChar(char c, bool outline = false) {
            int fl = 0;

            if (c >= 'A' && c <= 'Z') {
                fl += c - 65;
                fl += 10;
            }
            else if (c >= '0' && c <= '9') {
                fl += c - 48;
            }
            else {
                switch (c) {
                    case '[': fl = 37; break;
                    case ']': fl = 38; break;
                    case '-': fl = 40; break;       // SYMBOL MINUS
                    case '.': fl = 41; break;       // SYMBOL PERIOD
                    case ',': fl = 39; break;       // SYMBOL COMMA
                    case '!': fl = 36; break; 		// SYMBOL EXCLAMATION MARK
                    case '?': fl = 43; break; 		// SYMBOL QUESTION MARK
                    case '/': fl = 44; break; 		// SYMBOL SLASH
                    case '+': fl = 42; break; 		// SYMBOL PLUS
                    case '=': fl = 51; break;		// SYMBOL EQUALS
					case '*': fl = 52; break;		// SYMBOL ASTERISK
                    default: return -1;
                }
            }


            return fl;
        }
		#region Saving
		/// <summary>
		/// Applies the gss snapshot to the live run only if one was saved; otherwise nothing
		/// changes.
		/// </summary>
		public void GSSLoad ( ) {
			if ( gss.saved == true ) {

				score = gss.score;
				best_move_score = gss.best_move_score;
				moves = gss.moves;
				difficulty = gss.difficulty;
				spawn4 = gss.spawn4;
				spawn5 = gss.spawn5;
				GRID_SPAWNS = gss.grid_spawns;

				// Preview sizes restart at 0 so NextUpdate grows them in again. gss.next_color
				// must be at least as long as next_color.
				for ( int i = 0 ; i < next_color.Length ; i++ ) {
					next_color[i] = gss.next_color[i];
                    next_size[i] = 0f;
				}

				for ( int g_id = 0 ; g_id < Grid.MAX_COLUMNS ; g_id++ ) {
					for ( int g_id2 = 0 ; g_id2 < Grid.MAX_ROWS ; g_id2++ ) {
						// Empty cells take only their type; their color and special keep whatever
						// the live cell already held.
						if ( gss.cell_type[g_id,g_id2] != CellType.EMPTY ) {
							grid.cells[g_id , g_id2].type = gss.cell_type[g_id , g_id2];
							grid.cells[g_id , g_id2].special = gss.cell_special[g_id , g_id2];
							grid.cells[g_id , g_id2].c_idx = gss.cell_color[g_id , g_id2];
						}
						else {
							grid.cells[g_id,g_id2].type = CellType.EMPTY;
						}
                        // Pending destruction and reward markers are cleared and reward_count is
                        // zeroed, so no reward spawn carries over into the restored run.
                        grid.cells[g_id,g_id2].post_destroy = false;
      					grid.reward_cells[g_id,g_id2] = -1;
					}
				}
				grid.reward_count = 0;
			}
		}
		/// <summary>
		/// Copies the run into gss and marks it saved, so later GSSLoad calls apply it.
		/// </summary>
		public void GSSSave ( ) {
			gss.saved = true;
			gss.score = score;
			gss.best_move_score = best_move_score;
			gss.moves = moves;
			gss.difficulty = difficulty;
			gss.spawn4 = spawn4;
			gss.spawn5 =  spawn5;
			gss.grid_spawns = GRID_SPAWNS;

			for ( int i = 0 ; i < next_color.Length ; i++ ) {
				gss.next_color[i] = next_color[i];
			}

			for ( int g_id = 0 ; g_id < Grid.MAX_COLUMNS ; g_id++ ) {
				for ( int g_id2 = 0 ; g_id2 < Grid.MAX_ROWS ; g_id2++ ) {
					gss.cell_color[g_id , g_id2] = grid.cells[g_id , g_id2].c_idx;
					gss.cell_special[g_id , g_id2] = grid.cells[g_id , g_id2].special;
					gss.cell_type[g_id , g_id2] = grid.cells[g_id , g_id2].type;
				}
			}


		}

        /// <summary>
        /// Reads options, tutorial flags, achievements, high scores and the saved-run snapshot from
        /// local keys, each defaulting to its current value. It then applies the snapshot through
        /// GSSLoad, so the gss fields must be filled before that call.
        /// </summary>
        public void LoadFromDevice() {
            Debug.Log("Loading from Device");
            new_game = LocalGetBool("NG",new_game);
            tutorial_bomb = LocalGetInt("OTB",tutorial_bomb);
            tutorial_cross = LocalGetInt("OTC",tutorial_cross);
            opt_music_track = LocalGetInt("OMT",opt_music_track);
            opt_music_volume = LocalGetInt("OVM",opt_music_volume);
            opt_sfx_volume = LocalGetInt("OVS",opt_sfx_volume);
            color_idx = LocalGetInt("OCI",color_idx);
            rate_the_game_done = LocalGetBool("RTGD",rate_the_game_done);
            opt_dark_bg = LocalGetBool("ODB",opt_dark_bg);
            opt_fast_anim = LocalGetBool("OFA",opt_fast_anim);
            opt_reduce_shake = LocalGetBool("ORS",opt_reduce_shake);
            opt_power_save = LocalGetBool("OPS",opt_power_save);

            // Ten achievement slots are read, so both achievement arrays need at least ten
            // entries.
            for (int i = 0; i < 10; i++) {
                achievements.achieve_complete[i] = LocalGetBool("AC" + i,achievements.achieve_complete[i]);
                achievements.achieve_value[i] = LocalGetInt("AV" + i,(int)achievements.achieve_value[i]);
            }
            for (int i = 0; i < NUM_SCORES; i++) {
                high_scores[i] = LocalGetLong("HS" + i,high_scores[i]);
            }
            for (int i = 0; i < NUM_MOVES; i++) {
                high_moves[i] = LocalGetInt("HM" + i,high_moves[i]);
            }
            gss.saved = LocalGetBool("G_SV",gss.saved);
            gss.score = LocalGetLong("G_SC",gss.score);
            gss.best_move_score = LocalGetInt("G_BMS",gss.best_move_score);
            gss.moves = LocalGetInt("G_MV",gss.moves);
            gss.difficulty = LocalGetInt("G_D",gss.difficulty);
            gss.spawn4 = LocalGetInt("G_S4",gss.spawn4);
            gss.spawn5 = LocalGetInt("G_S5",gss.spawn5);
            gss.grid_spawns = LocalGetInt("G_GS",gss.grid_spawns);
            for (int i = 0; i < next_color.Length; i++) {
                gss.next_color[i] = LocalGetInt("GNC" + i,gss.next_color[i]);
            }
            for (int i = 0; i < Grid.MAX_COLUMNS; i++) {
                for (int j = 0; j < Grid.MAX_ROWS; j++) {
                    // Cell keys append the column and then the row to the prefix, e.g. column 1,
                    // row 3 reads GCC13.
                    gss.cell_color[i,j] = LocalGetInt("GCC" + i + j,gss.cell_color[i,j]);
                    gss.cell_special[i,j] = LocalGetInt("GCS" + i + j,gss.cell_special[i,j]);
                    gss.cell_type[i,j] = (CellType)LocalGetInt("GCT" + i + j,(int)gss.cell_type[i,j]);
                }
            }
            GSSLoad();
        }
		#endregion
	}
}
