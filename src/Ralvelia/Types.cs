using UnityEngine;

namespace Ralvelia
{
	public enum UIElementType
	{
		MAIN_MENU, PAUSE, GAME_SCORE, POPUP_ACHIEVEMENT, POPUP_SCORE, POPUP_GAMEOVER, POPUP_SPAWNS, TITLE, GAMEOVER,
		ADVANCED, OPTIONS, MORE_GAMES, POPUP_BONUS, ACHIEVEMENTS, HIGH_SCORES, HOW_TO_PLAY, RATE_GAME, PURCHASE_GAME
	}

	public enum StringOffset { CENTER, LEFT, RIGHT }

	public enum EdgeFade { NONE, UP, DOWN, LEFT, RIGHT }

	// EMPTY first: saves store (int)CellType.
	public enum CellType { EMPTY, NORMAL, CROSS, BOMB }

	// What a destroyed 4- or 5-block leaves behind (Grid.SpawnRewardBlock: 1 is the bomb)
	public enum CELL_REWARD { CROSS, BOMB }

	public enum GameState
	{
		GS_INIT, GS_MAIN_MENU, GS_OPTIONS, GS_ADVANCED, GS_ACHIEVEMENTS, GS_HIGH_SCORES, GS_GAMEPLAY, GS_GAMEOVER,
		GS_MORE_GAMES, GS_HOW_TO_PLAY
	}

	// UnityAudioLayer.music_clips tracks
	public enum MusicClip { MENU, ICE, FIRE }

	// Sprite names of atlas 0 (the atlas art is not part of the scripts: entries go by number)
	public enum AtlasIndex0 { }

	// Render layer names (by queue)
	public enum RenderLayers { }

	// Rows of GameCamera.camera_shake, in order
	public enum CameraShakeType
	{
		/// <summary>
		/// Each family has four strengths, so a row index is family × 4 + strength. For example,
		/// POWER_3 is 7.
		/// </summary>
		STEEP_0, STEEP_1, STEEP_2, STEEP_3,
		POWER_0, POWER_1, POWER_2, POWER_3,
		LONG_0, LONG_1, LONG_2, LONG_3,
		SIDEWAYS_0, SIDEWAYS_1, SIDEWAYS_2, SIDEWAYS_3,
		UPDOWN_0, UPDOWN_1, UPDOWN_2, UPDOWN_3
	}

	// A sprite's rectangle in the atlas, in pixels
	public struct AtlasCoord
	{
		public int left, top, width, height;
	}

	// A glyph of a bitmap font, in pixels
	public struct CharacterInfo
	{
		public int x, y, width, height, xoffset, yoffset, xadvance;
	}

	// RGame.sub_state values while in GameState.GS_GAMEPLAY (the menus reuse sub_state 0 as their setup)
	public static class GameplayState
	{
		public const int INIT = 0, SPAWN_DELAY = 1, PLAY_GAME = 2, DROP_BLOCKS = 3, CHECK_FOR_MATCH = 4,
			DESTROY_CELLS = 5, SPAWN_REWARD_BLOCKS = 6, SPAWN_BLOCKS = 7, SPAWN_BLOCKS2 = 8, TUTORIAL = 9,
			TUTORIAL_FULLSCREEN = 10, GAMEOVER = 11;
	}

	// RGame.ui_manager slots
	public static class UIHeader
	{
		public const int UH_GAME = 0, UH_POP_FOR_SPACE = 1, UH_OVERLAY = 2;
	}

	public static class RUI
	{
		// selections UIElement hands out (pause menu and the game score's MENU button)
		public const int RELEASE_CONTINUE = 0, RELEASE_SFX = 1, RELEASE_MUSIC = 2,
			RELEASE_COLOR1 = 3, RELEASE_COLOR2 = 4, RELEASE_COLOR3 = 5, RELEASE_COLOR4 = 6, RELEASE_COLOR5 = 7, RELEASE_COLOR6 = 8,
			RELEASE_MAIN_MENU = 10, RELEASE_MUSIC_1 = 11, RELEASE_MUSIC_2 = 12, RELEASE_BG_LIGHT = 13, RELEASE_BG_DARK = 14,
			RELEASE_PAUSE = 1;
		// the back key's selection while a tutorial is up
		public const int TUTORIAL_BACK_SELECT = 0;

		// swype directions, bit flags (Cell.moveable_directions)
		public const int DIR_UP = 1, DIR_DOWN = 2, DIR_LEFT = 4, DIR_RIGHT = 8;

		// one-cell drop steps a swype takes, and the match frame the glow starts at
		public const int DROPLIMIT = 4, MATCH_GLOW_START = 10;

		// Achievements indexes
		public const int ACH_SWIPE_START = 1, ACH_CLOSE_CALL = 4, ACH_SCORE_2500 = 5, ACH_SCORE_500 = 6,
			ACH_MOVE_25 = 7, ACH_MOVE_50 = 8, ACH_MOVE_75 = 9;

		// Cell.special of a spawned block: the line length it needs (4 leaves the blast block, 5 the colour bomb)
		public const int SPAWN_NORMAL = 0, SPAWN_FIVE_BLOCK = 5, SPAWN_FOUR_BLOCK = 4;

		/// <summary>
		/// The pause menu moves through these phases in this order.
		/// </summary>
		public const int PAUSE_STATE_OPENING = 0, PAUSE_STATE_MENU = 1, PAUSE_STATE_CLOSING = 2,
			PAUSE_STATE_CLEANUP = 3, PAUSE_STATE_DESTROY = 4;

		// UIManager sort keys (higher draws on top)
		public const int DEPTH_PAUSE_MENU = 4000, DEPTH_TITLE = 5000, DEPTH_GO_POPUP = 6000, DEPTH_POPUP = 7000;

		/// <summary>
		/// These alias SoundEffect values, so reordering that enum changes these cue ids.
		/// </summary>
		public const int CUE_ID_UI_SELECT = (int)SoundEffect.UI_SELECT, CUE_ID_UI_SWITCH = (int)SoundEffect.UI_TOGGLE,
			CUE_ID_SWIPE = (int)SoundEffect.SWIPE, CUE_ID_SWIPE_END = (int)SoundEffect.SWIPE_END,
			CUE_ID_MATCHSOUND = (int)SoundEffect.MATCH, CUE_ID_GAMEOVER = (int)SoundEffect.GAMEOVER,
			CUE_NEW_SPAWN = (int)SoundEffect.NEW_SPAWN;
	}

	public static class RGlobal
	{
		public const float TAU = Mathf.PI * 2f;

		// 1 + 2 + ... + n (0 for n = -1 and 0)
		public static int TriangularSum(int n)
		{
			return n * (n + 1) / 2;
		}

		// v from in_min..in_max mapped linearly onto out_min..out_max
		public static float MapRange(float in_min, float in_max, float v, float out_min, float out_max)
		{
			// There is no clamp, so v outside in_min..in_max maps outside the output range. For
			// example, (0, 10, 5, 100, 200) gives 150. in_min == in_max divides by zero.
			return out_min + (v - in_min) * (out_max - out_min) / (in_max - in_min);
		}

		public static Vector2 RandomUnitVector()
		{
			float a = Random.Range(0f, TAU);
			return new Vector2(Mathf.Cos(a), Mathf.Sin(a));
		}

		// up, down, left or right
		public static Vector2 RandomCardinalVector()
		{
			// The int overload excludes 4, so each of the four directions comes up equally often.
			switch (Random.Range(0, 4))
			{
				case 0: return Vector2.up;
				case 1: return -Vector2.up;
				case 2: return Vector2.right;
				default: return -Vector2.right;
			}
		}
	}
}
