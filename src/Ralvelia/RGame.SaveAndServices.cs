/*
 * Persists the game's options, tutorial flags, achievements, high scores and the saved board to
 * PreviewLabs.PlayerPrefs, and starts platform game services. The Local* wrappers are the only
 * path to that store, and SaveToDevice ends with LocalFlush after all its writes. FontInfo and
 * GameAtlas turn pixel rectangles in a texture atlas into 0–1 UV coordinates. GridSaveState is the
 * board snapshot that SaveToDevice writes under the G_ keys. Cell holds one grid square's state
 * and triggers the effects, scoring, rewards and chain marks when it spawns, moves or is
 * destroyed.
 */
using UnityEngine;

namespace Ralvelia
{
	public partial class RGame
	{
		public void SaveToDevice()
		{
			UnityEngine.Debug.Log("Saving to Device");
			// GSSSave runs before any key is written, and the G_ keys further down read their
			// values from gss.
			GSSSave();

			LocalSetBool("NG", new_game);
			LocalSetInt("OTB", tutorial_bomb);
			LocalSetInt("OTC", tutorial_cross);
			LocalSetInt("OMT", opt_music_track);
			LocalSetInt("OVM", opt_music_volume);
			LocalSetInt("OVS", opt_sfx_volume);
			LocalSetInt ("OCI", color_idx);
			LocalSetBool ("RTGD", rate_the_game_done);
			LocalSetBool ("ODB", opt_dark_bg);
			LocalSetBool ("OFA", opt_fast_anim);
			LocalSetBool ("ORS", opt_reduce_shake);

			LocalSetBool ("OPS", opt_power_save);

			for(int i = 0; i < 10; ++i)
			{
				// Ten achievement slots, the same count ForcePreviousAchievements walks. Keys are
				// the prefix plus the index, e.g. slot 3 gives "AC3" and "AV3". The value is cast
				// to int before it is stored.
				LocalSetBool("AC" + i.ToString(), achievements.achieve_complete[i]);
				LocalSetInt("AV" + i.ToString(), (int)achievements.achieve_value[i]);
			}
			for(int i = 0; i < NUM_SCORES; ++i)
			{
				LocalSetLong ("HS" + i.ToString (), high_scores [i]);
			}
			for(int i = 0; i < NUM_MOVES; ++i)
			{
				LocalSetInt ("HM" + i.ToString (), high_moves [i]);
			}

			LocalSetBool ("G_SV", gss.saved);
			LocalSetLong ("G_SC", gss.score);
			LocalSetInt ("G_BMS", gss.best_move_score);
			LocalSetInt ("G_MV", gss.moves);
			LocalSetInt ("G_D", gss.difficulty);
			LocalSetInt ("G_S4", gss.spawn4);
			LocalSetInt ("G_S5", gss.spawn5);
			LocalSetInt ("G_GS", gss.grid_spawns);

			// The loop bound comes from next_color.Length, but the values are read from
			// gss.next_color.
			for (int i = 0; i < next_color.Length; ++i)
				LocalSetInt ("GNC" + i.ToString (), gss.next_color [i]);
			for (int col = 0; col < Grid.MAX_COLUMNS; ++col)
			{
				for (int row = 0; row < Grid.MAX_ROWS; ++row)
				{
					// The key joins the column and row numbers with no separator, so col 2, row 3
					// gives "GCC23". Each cell gets three keys: color, special and type, with the
					// type stored as its int value.
					LocalSetInt ("GCC" + col.ToString () + row.ToString (), gss.cell_color[col,row]);
					LocalSetInt ("GCS" + col.ToString () + row.ToString (), gss.cell_special[col,row]);
					LocalSetInt ("GCT" + col.ToString () + row.ToString (), (int)gss.cell_type[col,row]);
				}
			}

			// Called last so that every Set above is followed by one flush.
			LocalFlush ();
		}

		public void LocalFlush()
		{
			PreviewLabs.PlayerPrefs.Flush();
		}
		/// <summary>
		/// Each getter except LocalGetString checks HasKey and returns default_value when the key
		/// was never written. A missing "HS0", for example, yields the caller's default rather than
		/// zero.
		/// </summary>
		public long LocalGetLong(string s, long default_value)
		{
			if(PreviewLabs.PlayerPrefs.HasKey(s))
			{
				return PreviewLabs.PlayerPrefs.GetLong(s);
			}
			return default_value;

		}
		public int LocalGetInt(string s, int default_value)
		{
			if(PreviewLabs.PlayerPrefs.HasKey(s))
			{
				return PreviewLabs.PlayerPrefs.GetInt(s);
			}
			return default_value;
		}
		public float LocalGetFloat(string s, float default_value)
		{
			if(PreviewLabs.PlayerPrefs.HasKey(s))
			{
				return PreviewLabs.PlayerPrefs.GetFloat(s);
			}
			return default_value;
		}
		public string LocalGetString(string s, string default_value)
		{
			// Unlike the other getters, this one passes the default straight to
			// PlayerPrefs.GetString instead of checking HasKey first.
			return PreviewLabs.PlayerPrefs.GetString(s, default_value);
		}
		public bool LocalGetBool(string s, bool default_value)
		{
			if(PreviewLabs.PlayerPrefs.HasKey(s))
			{
				return PreviewLabs.PlayerPrefs.GetBool(s);
			}
			return default_value;
		}
		public void LocalSetLong(string s, long new_value)
		{
			PreviewLabs.PlayerPrefs.SetLong(s, new_value);
		}
		public void LocalSetInt(string s, int new_value)
		{
			PreviewLabs.PlayerPrefs.SetInt(s, new_value);
		}
		public void LocalSetFloat(string s, float new_value)
		{
			PreviewLabs.PlayerPrefs.SetFloat(s, new_value);
		}
		public void LocalSetString(string s, string new_value)
		{
			PreviewLabs.PlayerPrefs.SetString(s, new_value);
		}
		public void LocalSetBool(string s, bool new_value)
		{
			PreviewLabs.PlayerPrefs.SetBool(s, new_value);
		}

		public void StartGameServices()
		{
			// On each platform, achievements are initialised, then leaderboards, then
			// InitGameServices. Any platform not listed here starts nothing.
			switch(GameServices.platform)
			{
			case GamePlatform.IOS:
				GameServices.InitAchievements(null);
				GameServices.InitLeaderboards(ios_lb_names);
				GameServices.InitGameServices();
				break;

			case GamePlatform.GOOGLE:
				UnityManager.DebugOut("Starting Google services");
				GameServices.InitAchievements(google_ach_names);
				GameServices.InitLeaderboards(google_lb_names);
				GameServices.InitGameServices();
				break;

			case GamePlatform.AMAZON:
				UnityManager.DebugOut("Starting Amazon services");
				// Amazon, like iOS, passes null for achievement names and reuses ios_lb_names for
				// its leaderboards.
				GameServices.InitAchievements(null);
				GameServices.InitLeaderboards(ios_lb_names);
				GameServices.InitGameServices();
				break;
				
			default:
				break;
			}
		}

		public void ForcePreviousAchievements()
		{
			//Send any achievements you already have to the game services.
			for(int a = 0; a < 10; ++a)
			{
				if(achievements.achieve_complete[a])
				{
					// The loop index is passed as the achievement id, so slot a here must match
					// slot a in achievements.achieve_complete.
					GameServices.SetAchievementComplete(a);
				}
			}
		}
	}

	public class FontInfo
	{
		/// <summary>
		/// Must be filled, along with char_base, before InitTextUVs runs; every entry in 0–255 is
		/// read.
		/// </summary>
		public CharacterInfo[] char_infos = new CharacterInfo[NUM_TEXT_CHARS];

		public int char_res_w;
		public int char_res_h;
		public int char_height;
		public int char_base;

		public Vector2[] text_left_top;
		public Vector2[] text_right_bottom;
		public Vector2[] text_width_height;
		public Vector2[] text_offset;
		public float[] text_advance;

		/// <summary>
		/// Converts each character's pixel rectangle, offset within the atlas entry at tex_index,
		/// into UVs, with v flipped so that 1 is the top. Example: atlas 1024 wide and high, entry
		/// left 512 and top 0, char x 16, y 64, 32×32: u runs 528/1024 = 0.515625 to 560/1024 =
		/// 0.546875, and v runs 1 − 64/1024 = 0.9375 down to 1 − 96/1024 = 0.90625.
		/// </summary>
		public void InitTextUVs(GameAtlas atl, int tex_index)
		{
			// UVs
			text_left_top = new Vector2[NUM_TEXT_CHARS];
			text_right_bottom = new Vector2[NUM_TEXT_CHARS];
			text_width_height = new Vector2[NUM_TEXT_CHARS];
			text_offset = new Vector2[NUM_TEXT_CHARS];
			text_advance = new float[NUM_TEXT_CHARS];
			int x = atl.coordinates[tex_index].left;
			int y = atl.coordinates[tex_index].top;
			for(int i = 0; i < NUM_TEXT_CHARS; ++i)
			{
				text_left_top[i].x = (float)(x + char_infos[i].x) / (float)atl.width;
				text_left_top[i].y = 1.0f - (float)(y + char_infos[i].y) / (float)atl.height;
				text_right_bottom[i].x = (float)(x + char_infos[i].x + char_infos[i].width) / (float)atl.width;
				text_right_bottom[i].y = 1.0f - (float)(y + char_infos[i].y + char_infos[i].height) / (float)atl.height;
				// Sizes, offsets and advance are divided by char_base, so with char_base 32 a
				// 32-pixel glyph measures 1.0. A char_base of 0 makes these float divisions
				// infinite or NaN rather than throwing.
				text_width_height[i].x = (float)char_infos[i].width / (float)char_base;
				text_width_height[i].y = (float)char_infos[i].height / (float)char_base;
				text_offset[i].x = (float)char_infos[i].xoffset / (float)char_base;
				text_offset[i].y = (float)char_infos[i].yoffset / (float)char_base;
				text_advance[i] = (float)char_infos[i].xadvance / (float)char_base;
			}
		}
		public const int NUM_TEXT_CHARS = 256;
	}

	public class GameAtlas
	{
		public int width;
		public int height;
		/// <summary>
		/// Pixel rectangles, one per atlas entry. width, height and coordinates must be set before
		/// InitAtlasInfo, which sizes all the other arrays from coordinates.Length.
		/// </summary>
		public AtlasCoord[] coordinates;


		public int num_entries;
		public Vector2[] left_top;
		public Vector2[] right_bottom;
		public Vector2[] sprite_size;
		public Vector2[] rel_scale;
		public Vector2[] pivot;
		public string[] names;
		/// <summary>
		/// pivot and names are allocated here but not filled, so names entries stay null until they
		/// are assigned, and pivot stays zero.
		/// </summary>
		public void InitAtlasInfo()
		{
			num_entries = coordinates.Length;
			left_top = new Vector2[num_entries];
			right_bottom = new Vector2[num_entries];
			sprite_size = new Vector2[num_entries];
			rel_scale = new Vector2[num_entries];
			pivot = new Vector2[num_entries];
			names = new string[num_entries];
			for(int i = 0; i < num_entries; ++i)
			{
				left_top[i].x = (float)coordinates[i].left / (float)width;
				left_top[i].y = 1.0f - (float)coordinates[i].top / (float)height;

				// The far edge is pulled in by 0.1 px. Example: left 0, width 64, atlas 256 gives
				// 63.9/256 ≈ 0.2496 instead of 0.25, which keeps the edge just inside the sprite.
				right_bottom[i].x = (coordinates[i].width + coordinates[i].left - 0.1f) / (float)width;
				right_bottom[i].y = 1.0f - (coordinates[i].height + coordinates[i].top - 0.1f) / (float)height;

				sprite_size[i].x = coordinates[i].width;
				sprite_size[i].y = coordinates[i].height;
				rel_scale[i].x = 1.0f;
				rel_scale[i].y = 1.0f;
			}
		}

		/// <summary>
		/// Linear search that returns the first index whose name equals s, or -1 when none does.
		/// Duplicate names resolve to the lowest index. A null s equals the first entry still null.
		/// </summary>
		public int GetAtlasIndexFromName(string s)
		{
			int ret_idx = -1;
			for(int i = 0; i < num_entries; ++i)
			{
				if(s == names[i])
				{
					ret_idx = i;
					break;
				}
			}
			return ret_idx;
		}
	}

	public class GridSaveState
	{
		public bool saved;
		public long score;
		public int best_move_score;
		public int moves;
		public int difficulty;
		public int spawn4;
		public int spawn5;
		public int grid_spawns;
		/// <summary>
		/// Six slots, each starting at -1.
		/// </summary>
		public int[] next_color = { -1, -1, -1, -1, -1, -1 };
		public int[,] cell_color = new int[Grid.MAX_COLUMNS, Grid.MAX_ROWS];
		public int[,] cell_special = new int[Grid.MAX_COLUMNS, Grid.MAX_ROWS];
		public CellType[,] cell_type = new CellType[Grid.MAX_COLUMNS, Grid.MAX_ROWS];

		/// <summary>
		/// Resets every cell to color 0, special 0 and EMPTY. The cell arrays are sized by
		/// Grid.MAX_COLUMNS × Grid.MAX_ROWS, the same bounds SaveToDevice loops over.
		/// </summary>
		public GridSaveState()
		{
			for(int i = 0; i < Grid.MAX_COLUMNS; ++i)
			{
				for(int j = 0; j < Grid.MAX_ROWS; ++j)
				{
					cell_color[i,j] = 0;
					cell_special[i,j] = 0;
					cell_type[i,j] = CellType.EMPTY;
				}
			}
		}
	}


	public class Cell
	{
		/// <summary>
		/// pos, special, color, brightness and post_bonus are not set here and keep their field
		/// defaults until assigned.
		/// </summary>
		public Cell(RGame g,  int c, int r)
		{
			game = g;
			type = CellType.EMPTY;
			c_idx = 0;
			col = c;
			row = r;
			anim_spawn = 0;
			anim_move = 0;
			anim_amt2 = 0;
			c_r = 0;
			matched = false;
			post_destroy = false;
			match_count = 0;
			moveable_directions = 0;
		}
		public void SetNewColor()
		{
			// Random.Range with int arguments excludes the upper bound, so c_idx is 0 or 1.
			c_idx = UnityEngine.Random.Range(0,2);
			color = game.C_white;
		}
		/// <summary>
		/// Starts the spawn animation at 1 and gives the grid slot a random wobble in 1.5–3. The
		/// last numeric argument to the sound grows with spawn_frames, e.g. 0.15 × 4 − 0.5 = 0.1.
		/// </summary>
		public void SpawnEffects()
		{
			anim_spawn = 1.0f;
			game.grid_wobble[col,row] = UnityEngine.Random.Range(1.5f,3);
			game.grid_expand[col,row] = 0;
			game.audio.PlayCuePos((int)SoundEffect.SPAWN, col, 0.4f, 0.15f * game.spawn_frames - 0.5f, false);

			// While game.loading is set, the bomb and cross spawn rings are skipped, though the
			// animation values and the sound above still apply.
			if(!game.loading)
			{
				if(type == CellType.BOMB)
				{
					game.ring_fg.CreateRingSimple(50, -1, pos, 0, 39.6f, 0.25f, 40, -0.4f, game.BaseColor0(c_idx), game.BaseColor1(c_idx), 1.0f);
					game.ring_fg.CreateRingSimple(50, -1, pos, 0, 44, 0.3f,   35, -0.45f, game.BaseColor0(c_idx), game.BaseColor2(c_idx), 1.5f);
					game.ring_fg.CreateRingSimple(50, -1, pos, 0, 35.2f, 0.2f,   30, -0.6f, game.BaseColor2(c_idx), game.BaseColor5(c_idx), 2.0f);
				}
				else if(type == CellType.CROSS)
				{
					game.ring_fg.CreateRingRotated(50, -1,	pos,	0,	RGame.DEGREES_45,	0,	30.8f,	0.2f,	25,	-0.5f,	game.BaseColor2(c_idx), game.BaseColor4(c_idx),	2.0f);
				}
			}
		}
		public void Move()
		{
			// The move animation starts below 1 by the amount grid.anim_move_forced holds.
			anim_move = 1.0f - game.grid.anim_move_forced;

			float s = 38.7f;
			Vector2 p = game.GridPos(col, row);
			// The ring is placed one grid step back against drop_dir, at p − drop_dir × GMGRID_SZ.
			// Its colors depend on whether the dark background option is on.
			if(game.opt_dark_bg)
				game.ring_bg.CreateRing(50, -1, p - Grid.drop_dir * RGame.GMGRID_SZ, 0, s, s, 0, 0, s *  0.25f, -0.25f, game.BaseColor0(c_idx), game.BaseColor0(c_idx) * 0.6f, 2.0f);
			else
				game.ring_bg.CreateRing(50, -1, p - Grid.drop_dir * RGame.GMGRID_SZ, 0, s, s, 0, 0, s *  0.25f, -0.25f, game.BaseColor3(c_idx), game.BaseColor5(c_idx), 2.0f);
		}

		/// <summary>
		/// Copies the cell's look, type, special, movement flags and the spawn and anim_amt2
		/// animation values. col, row, pos, anim_move, match flags, post_bonus and game are left as
		/// they are, so a cell keeps its own place when it takes another's contents.
		/// </summary>
		public void Copy(Cell clone)
		{
			color = clone.color;
			c_idx = clone.c_idx;
			type = clone.type;
			anim_spawn = clone.anim_spawn;
			anim_amt2 = clone.anim_amt2;
			special = clone.special;
			moveable_directions = clone.moveable_directions;
			brightness = clone.brightness;

		}

		/// <summary>
		/// With the defaults (no_effects true), the cell is only set to EMPTY. Otherwise
		/// blocks_destroyed is counted, and either the post-destroy branch or the by-type branch
		/// runs. type is read by the switch before the final line clears it, so that order must
		/// hold.
		/// </summary>
		public void Destroy(bool no_effects = true, bool post = false)
		{
			if(!no_effects)
			{
				++game.blocks_destroyed;

				// The chained path awards post_bonus instead of a fixed amount, and its sound
				// pitch tracks blocks_bonus rather than blocks_destroyed.
				if(post)
				{
					game.particle_fg.CreateBoxBlast(pos, 50, 55, 1.4f, 4, 12, 0.20f, 0.5f, 0.002f,  5.72f, 0.01f, game.BaseColor4(c_idx), game.BaseColor2(c_idx), 1.5f, 0.55f, 0.8f, 1.0f);
					game.particle_fg.CreateBoxBlast(pos, 50, 55, 1.4f, 2, 12, 1.20f, 2.5f, 0.002f,  4.84f, 0.01f, game.BaseColor3(c_idx), game.BaseColor1(c_idx), 1.5f, 0.6f, 0.8f, 1.0f);
					game.particle_bg.CreateBoxBlast(pos, 50, -1, 0, 3, 25, 0.05f, 0.15f, 0.001f,  15.4f, 0.01f, game.BaseColor0(c_idx), game.BaseColor1(c_idx), 0.5f, 0.5f, 0.7f, 1.0f);
					game.ring_bg.CreateRingSimple(50, -1, pos, 0,   41.8f, -0.05f,    20, -0.4f, game.BaseColor0(c_idx), game.BaseColor1(c_idx), 0.5f);

					game.achievements.AchieveAdd((int)Achievements.Types.BLOCKS);
					game.audio.PlayCuePos((int)SoundEffect.BLOCK_DESTROY, col, 0.7f, -0.2f + game.blocks_bonus * 0.035f, false);
					game.grid.AddBonus(col, row, post_bonus, true);
					game.blocks_bonus += post_bonus;
				}
				else
				{
					// Only NORMAL, CROSS and BOMB get effects here. Any other type is just counted
					// and emptied.
					switch(type)
					{
					case CellType.NORMAL:
					case CellType.CROSS:
					case CellType.BOMB:
						if(type == CellType.CROSS)
						{
							game.ring_fg.CreateRingRotated(50, -1,	pos,	0,	RGame.DEGREES_45,	0,	26.400002f,	0.2f,	25,	-0.5f,	game.BaseColor4(c_idx), game.BaseColor3(c_idx),	2.0f);
							game.ring_fg.CreateRingRotated(50, -1,	pos,	0,	RGame.DEGREES_45,	0,	30.8f,	1.0f,	20,	-0.5f,	game.BaseColor4(c_idx), game.BaseColor5(c_idx),	2.0f);

							game.particle_fg.CreateBoxBlast(pos, 50, 55, 1.4f, 4, 12, 1.25f, 3.5f, 0.003f,  6.6000004f, 0.01f, game.BaseColor1(c_idx), game.BaseColor2(c_idx), 0.5f, 0.55f, 0.9f, 1.0f);
							game.particle_bg.CreateSimple(pos, 46, -1, 0, 35.2f, 0.3f, game.BaseColor2(c_idx), game.BaseColor1(c_idx), 0f, 0.7f, 0.8f, 1.0f);

							// Marks the four neighbours left, right, up and down for post-destroy.
							// Together with the cross's own bonus, a cross clear adds 1 to
							// blocks_bonus.
							game.grid.MarkForPostDestroy(col-1, row, false);
							game.grid.MarkForPostDestroy(col+1, row, false);
							game.grid.MarkForPostDestroy(col, row-1, false);
							game.grid.MarkForPostDestroy(col, row+1, false);
							game.blocks_bonus += 1;
							game.grid. AddBonus(col, row, 1, false);
							game.audio.PlayCuePos((int)SoundEffect.CROSS_BLAST, col, 0.6f, -0.3f + game.blocks_destroyed * 0.045f, false);
							game.camera.PlayShake(CameraShakeType.STEEP_1, 4, false);
						}
						else if(type == CellType.BOMB)
						{
							game.particle_fg.CreateBoxBlast(pos, 50, 55, 1.4f, 4, 18, 1.25f, 3.5f, 0.003f,  6.6000004f, 0.01f, game.BaseColor2(c_idx), game.BaseColor1(c_idx), 0.5f, 0.6f, 0.9f, 1.0f);
							game.particle_fg.CreateBoxBlast(pos, 50, 55, 1.35f, 3, 22, 3.00f, 5.5f, 0.004f,  5.2799997f, 0.01f, game.BaseColor2(c_idx), game.BaseColor2(c_idx), 0.0f, 0.55f, 0.9f, 1.0f);
							game.particle_fg.CreateBoxBlast(pos, 50, 55, 1.35f, 3, 15, 0.50f, 1.5f, 0.002f,  8.80f, 0.03f, game.BaseColor1(c_idx), game.BaseColor3(c_idx), 0.9f, 0.4f, 0.6f, 1.0f);

							game.particle_bg.CreateBoxBlast(pos, 47, 70, 1.4f, 3, 19, 1.25f, 3.5f, 0.002f,  6.6000004f, 0.01f, game.BaseColor5(c_idx), game.BaseColor3(c_idx), 1.5f, 0.35f, 0.6f, 1.0f);
							game.particle_bg.CreateSimple(pos, 50, -1, 0, 33, 0.5f, game.BaseColor1(c_idx), game.BaseColor1(c_idx), 0f, 1.5f, 1.9f, 1.0f);

							game.ring_bg.CreateRingSimple(50, -1, pos, 0,   39.6f, 0.1f,    40, -0.4f, game.BaseColor0(c_idx), game.BaseColor1(c_idx), 0.2f);
							game.ring_fg.CreateRingSimple(50, -1, pos, 0,   28.599998f, 0.3f,    30, -0.5f, game.BaseColor2(c_idx), game.BaseColor4(c_idx), 1.0f);
							game.ring_fg.CreateRingSimple(50, -1, pos, 0,   33, 0.7f,    15, -0.3f, game.BaseColor3(c_idx), game.BaseColor5(c_idx), 1.0f);
							// A bomb chains to every post-destroy cell of its color index and adds
							// 5 to blocks_bonus.
							game.grid.DestroyColorPost(c_idx);
							game.blocks_bonus += 5;
							game.grid. AddBonus(col, row, 5, false);
							game.audio.PlayCuePos((int)SoundEffect.BOMB_BLAST, col, 0.6f, -0.4f  + game.blocks_destroyed * 0.03f, false);
							game.audio.PlayCuePos((int)SoundEffect.BOMB_RUMBLE, col, 1.0f, -0.2f  + game.blocks_destroyed * 0.045f, false);
							game.camera.PlayShake(CameraShakeType.STEEP_2, 6, false);
						}
						else
						{
							game.particle_bg.CreateSimple(pos, 50, 55, 1.4f, 33  , 0.5f, game.BaseColor1(c_idx), game.BaseColor1(c_idx), 0f, 1.3f, 1.8f, 1.0f);
							game.particle_fg.CreateBoxBlast(pos, 50, 55, 1.4f, 4, 12, 1.25f, 3.5f, 0.003f,  5.2799997f, 0.01f, game.BaseColor1(c_idx), game.BaseColor2(c_idx), 0.5f, 0.6f, 0.9f, 1.0f);
							game.particle_fg.CreateBoxBlast(pos, 50, 55, 1.35f, 3, 10, 0.25f, 1f, 0.002f,  8.8f, 0.03f, game.BaseColor1(c_idx), game.BaseColor2(c_idx), 0.4f, 0.5f, 0.8f, 1.0f);
						}
						game.ring_fg.CreateRingSimple(50, -1, pos, 0,   41.36f, 0.12f,    12, -0.4f, game.BaseColor0(c_idx), game.BaseColor2(c_idx), 3.0f);

						game.achievements.AchieveAdd((int)Achievements.Types.BLOCKS);
						// special is checked after the type effects, so a bomb that also spawns a
						// five-block adds 5 + 10 = 15 to blocks_bonus.
						if(special == RUI.SPAWN_FOUR_BLOCK)
						{
							game.blocks_bonus += 2;
							game.grid. AddBonus(col, row, 2, false);
							// Records a cross reward in this grid slot and bumps reward_count. A
							// five-block below records a bomb reward in the same way.
							game.grid.reward_cells[col,row] = (int)CELL_REWARD.CROSS;
							game.AddRewardColor(c_idx);
							++game.grid.reward_count;
							game.camera.PlayShake(CameraShakeType.POWER_1, 5, false);
							game.achievements.AchieveAdd((int)Achievements.Types.FOUR_BLOCKS);
							game.audio.PlayCuePos((int)SoundEffect.REWARD_CROSS, col, 0.8f, -0.15f + game.blocks_bonus * 0.025f, false);
							// Raised to 1 only when it is below 1, so a later tutorial stage is
							// never lowered.
							if(game.tutorial_cross < 1)
								game.tutorial_cross = 1;
						}
						else if(special == RUI.SPAWN_FIVE_BLOCK)
						{
							game.blocks_bonus += 10;
							game.grid. AddBonus(col, row, 10, false);
							game.grid.reward_cells[col,row] = (int)CELL_REWARD.BOMB;
							game.AddRewardColor(c_idx);
							++game.grid.reward_count;
							game.camera.PlayShake(CameraShakeType.POWER_3, 10, false);
							game.achievements.AchieveAdd((int)Achievements.Types.FIVE_BLOCKS);
							game.audio.PlayCuePos((int)SoundEffect.REWARD_BOMB, col, 0.9f, -0.15f + game.blocks_bonus * 0.025f, false);
							if(game.tutorial_bomb < 1)
								game.tutorial_bomb = 1;
						}
						else if(type == CellType.NORMAL)
						{
							game.audio.PlayCuePos((int)SoundEffect.BLOCK_DESTROY, col, 0.7f, -0.3f + game.blocks_destroyed * 0.045f, false);
						}
						break;
					}
				}
			}
			// Runs on every path, including the no-effects default.
			type = CellType.EMPTY;
		}

		public CellType type;    
		public int c_idx;
		public Color color;

		public float anim_spawn;
		public float anim_move;
		public float anim_amt2;
		public int row, col;
		public Vector2 pos;
		public int c_r;
		public int special;
		public int match_count;
		public float brightness;

		public bool post_destroy;
		/// <summary>
		/// The bonus the post-destroy path adds to blocks_bonus and passes to AddBonus.
		/// </summary>
		public int post_bonus;
		public bool matched;
		public int moveable_directions;
		private RGame game;
	}
}
