/*
 * Holds a 5 by 5 board of Cell objects indexed [column,row], plus parallel per-cell arrays for
 * pending rewards and floating bonus amounts, and gives the owning RGame the steps of a turn:
 * shift blocks one step, spawn new ones, flag straight runs of three, and remove flagged cells.
 * Match scans set Cell.matched and match_count, and the destroy passes read those flags, so
 * MarkAllCellsNotMatched must run before each fresh scan. Update advances per-cell animation
 * timers and counts down drop_anim, consuming game.drop_frames and setting game.drop_do while
 * frames remain. drop_dir and drop_anim are static, so all Grid instances share them.
 */
using UnityEngine;

namespace Ralvelia {
	public class Grid {
		public const int MAX_COLUMNS = 5;
		public const int MAX_ROWS = 5;

		public Cell[,] cells = new Cell[MAX_COLUMNS,MAX_ROWS]; // the grid
		public RGame game; // parent

		/// <summary>
		/// A CELL_REWARD value to spawn at this cell later, or -1 for none.
		/// </summary>
		public int[,] reward_cells = new int[MAX_COLUMNS,MAX_ROWS];
		/// <summary>
		/// bonus_amt, bonus_life and bonus_cidx describe a floating bonus at a cell: its amount (0
		/// means none), an age that starts negative as a delay, and the cell colour captured when
		/// it was added.
		/// </summary>
		public int[,] bonus_amt = new int[MAX_COLUMNS,MAX_ROWS];
		public float[,] bonus_life = new float[MAX_COLUMNS,MAX_ROWS];
		public int[,] bonus_cidx = new int[MAX_COLUMNS,MAX_ROWS];
		public const float BONUS_LIFETIME = 1.5f;
		public int reward_count;
		public float anim_move_forced;
		public int empty_cells;
		public int tallest_combined;
		public int[] tallest_cell = new int[MAX_ROWS];
		public int connect_count;
		public int connect_score;

		/// <summary>
		/// Indexed by game.drop_frames clamped to 0..RUI.DROPLIMIT; a larger entry runs move
		/// animations and drop_anim down faster.
		/// </summary>
		public static float[] DROP_SPEED = { 25, 30.1f, 20.1f, 15.1f, 10 };
		public int last_color_match = -1;
		public int live_cells;
		public static Vector2 drop_dir = Vector2.zero;
		public static float drop_anim = 0;
		public const float RENDER_SIZE = 90;
		public static Vector2 GRID_CENTER = Vector2.zero;

		public Grid (RGame g) {
			game = g;

			for ( int c=0; c<MAX_COLUMNS; c++ ) {
				for ( int r=0; r<MAX_ROWS; r++ ) {
					cells[c,r] = new Cell (game,c,r);
				}
			}
		}

		/// <summary>
		/// Age grows by 2.25 times FRAMETIME_ACTUAL per call and the bonus is cleared past
		/// BONUS_LIFETIME. From the short start of -0.25 that is 1.75 of age, about 0.78 of
		/// accumulated FRAMETIME_ACTUAL; from the long start of -0.75 it is exactly 1.0.
		/// </summary>
		public void BonusUpdate() {
			for ( int r=0; r<MAX_ROWS; r++ ) {
				for ( int c=0; c<MAX_COLUMNS; c++ ) {
					if ( bonus_amt[c,r] > 0 ) {
						bonus_life[c,r] += RGame.FRAMETIME_ACTUAL * 2.25f;
						if ( bonus_life[c,r] > BONUS_LIFETIME ) bonus_amt[c,r] = 0;
					}
				}
			}
		}
		public void AddBonus( int c, int r, int amt, bool long_delay=false ) {
			// The colour index is copied now so the bonus keeps its colour even if the cell is
			// later destroyed or recoloured.
			bonus_life[c,r] = long_delay ? -0.75f : -0.25f;
			bonus_amt[c,r] = amt;
			bonus_cidx[c,r] = cells[c,r].c_idx;
		}

		public void Clear() {
			for ( int r=0; r<MAX_ROWS; r++ ) {
				for ( int c=0; c<MAX_COLUMNS; c++ ) {
					cells[c,r].Destroy(true,false);
				}
			}
		}

		public void Update () {
			// Only anim_move and drop_anim use this speed; spawn and anim_amt2 timers always fall
			// at 2 per unit of FRAMETIME_ACTUAL.
			float spd = DROP_SPEED[ Mathf.Clamp(game.drop_frames,0,RUI.DROPLIMIT) ];
			CountLiveCells();

			for ( int r=0; r<MAX_ROWS; r++ ) {
				for ( int c=0; c<MAX_COLUMNS; c++ ) {
					cells[c,r].anim_spawn = Mathf.Max(0,cells[c,r].anim_spawn-RGame.FRAMETIME_ACTUAL*2);
					cells[c,r].anim_move = Mathf.Max(0,cells[c,r].anim_move-RGame.FRAMETIME_ACTUAL*spd);
					cells[c,r].anim_amt2 = Mathf.Max(0,cells[c,r].anim_amt2-RGame.FRAMETIME_ACTUAL*2);
				}
			}
			drop_anim -= RGame.FRAMETIME_ACTUAL*spd;
			// At 0.1 or below, drop_anim is pinned to 0 and one drop frame is used; drop_do
			// requests another shift while frames remain. This runs on every call, so drop_frames
			// keeps falling each frame until a Drop* call raises drop_anim again.
			if ( drop_anim <= 0.1f ) {
				drop_anim = 0;
				game.drop_frames--;
				if ( game.drop_frames > 0 ) game.drop_do = true;
			}

			BonusUpdate();
		}

		/// <summary>
		/// Read by the next Drop* call, which starts drop_anim at 1 minus this value and then
		/// resets it to 0.
		/// </summary>
		public void ForceAnimMove( float val ) {
			anim_move_forced = val;
		}

		public bool CellOccupied( int c, int r ) {
			if ( cells[c,r].type != CellType.EMPTY ) return true;
			return false;
		}

		/// <summary>
		/// If the destination is occupied nothing changes and nothing is reported.
		/// </summary>
		public void MoveCell( int co, int ro, int cn, int rn ) {
			if ( !CellOccupied(cn,rn) ) {
				cells[cn,rn].Copy( cells[co,ro] );
				cells[co,ro].Destroy(false);
			}
		}

		/// <summary>
		/// Out-of-range coordinates are ignored, so callers can pass neighbours of edge cells.
		/// post_bonus keeps the largest mark, 2 for a bomb and 1 otherwise, so a later plain mark
		/// never lowers a bomb mark.
		/// </summary>
		public void MarkForPostDestroy( int c, int r, bool bomb=false ) {
			if ( c>=0 && c<MAX_COLUMNS && r>=0 && r<MAX_ROWS ) {
				cells[c,r].post_destroy = true;
				cells[c,r].post_bonus = Mathf.Max(bomb ? 2 : 1, cells[c,r].post_bonus);
			}
		}

		/// <summary>
		/// Flags are left set here; MarkAllCellsNotMatched clears them.
		/// </summary>
		public bool DestroyPost() {
			bool destroyed_any = false;
			for ( int r=0; r<MAX_ROWS; r++ ) {
				for ( int c=0; c<MAX_COLUMNS; c++ ) {
					if ( cells[c,r].type != CellType.EMPTY && cells[c,r].post_destroy ) {
						cells[c,r].Destroy(false,true);
						destroyed_any = true;
					}
				}
			}
			return destroyed_any;
		}

		/// <summary>
		/// Each Drop* wrapper shifts every line one step and restarts drop_anim; with
		/// anim_move_forced at 0.4 the animation starts at 0.6.
		/// </summary>
		public void DropBlocksDown() {
			drop_dir = Vector2.up;
			for ( int c=0; c<MAX_COLUMNS; c++ ) DropBlocksDown(c);

			drop_anim = 1 - anim_move_forced;
			anim_move_forced = 0;

		}
		public void DropBlocksUp() {
			drop_dir = -Vector2.up;
			for ( int c=0; c<MAX_COLUMNS; c++ ) DropBlocksUp(c);

			drop_anim = 1 - anim_move_forced;
			anim_move_forced = 0;

		}
		public void DropBlocksRight() {
			drop_dir = Vector2.right;
			for ( int r=0; r<MAX_ROWS; r++ ) DropBlocksRight(r);

			drop_anim = 1 - anim_move_forced;
			anim_move_forced = 0;

		}
		public void DropBlocksLeft() {
			drop_dir = -Vector2.right;
			for ( int r=0; r<MAX_ROWS; r++ ) DropBlocksLeft(r);

			drop_anim = 1 - anim_move_forced;
			anim_move_forced = 0;

		}


		/// <summary>
		/// Once the board is full the remaining iterations place nothing; the return value is not
		/// checked.
		/// </summary>
		public void SpawnRandomBlocks( int count ) {
			for ( int i=0; i<count; i++ ) {
				SpawnRandomBlock(RUI.SPAWN_NORMAL);
			}
		}


		/// <summary>
		/// The cell is random but the colour is not: the default c_idx of 0 reaches AddNewBlock,
		/// which only picks a new colour for negative values. Returns false on a full board.
		/// </summary>
		public bool SpawnRandomBlock( int spc, int c_idx=0 ) {
			int c,r;
			RandomEmptyCell( out c, out r );

			if ( c > -1 ) {
				AddNewBlock( c, r, spc, c_idx, CellType.NORMAL );
				return true;
			}
			return false;
		}




		public void SpawnSpecialBlock( int c, int r, bool bomb ) {
			CellType ct = bomb ? CellType.BOMB : CellType.CROSS;
			AddNewBlock( c, r, RUI.SPAWN_NORMAL, cells[c,r].c_idx, ct );
		}


		/// <summary>
		/// Each reward slot is reset to -1 after spawning, so a second call spawns nothing until
		/// rewards are set again.
		/// </summary>
		public void SpawnRewardBlock() {
			for ( int r=0; r<MAX_ROWS; r++ ) {
				for ( int c=0; c<MAX_COLUMNS; c++ ) {
					if ( reward_cells[c,r] > -1 ) {
						SpawnSpecialBlock( c, r, reward_cells[c,r] == (int)CELL_REWARD.BOMB );
						reward_cells[c,r] = -1;
					}
				}
			}
		}

		/// <summary>
		/// Counts empty cells, then walks them column by column to a uniformly chosen index. With 3
		/// empty cells and e_idx 2, the third empty cell met in column order is returned. Outputs
		/// -1,-1 on a full board. empty_cells doubles as the walk counter, so afterwards it holds
		/// e_idx, not the total.
		/// </summary>
		public void RandomEmptyCell( out int c, out int r ) {
			empty_cells = 0;
			for ( int tr=0; tr<MAX_ROWS; tr++ ) {
				for ( int tc=0; tc<MAX_COLUMNS; tc++ ) {
					if ( cells[tc,tr].type == CellType.EMPTY ) empty_cells++;
				}
			}
			if ( empty_cells > 0 ) {
				int e_idx = Random.Range(0,empty_cells);
				empty_cells = 0;

				for ( int tc=0; tc<MAX_COLUMNS; tc++ ) {
					for ( int tr=0; tr<MAX_ROWS; tr++ ) {
						if ( cells[tc,tr].type == CellType.EMPTY ) {
							if ( e_idx == empty_cells ) {
								c = tc;
								r = tr;
								return;
							}
							empty_cells++;
						}
					}
				}
				c = -1;
				r = -1;
			}
			else {
				c = -1;
				r = -1;
			}
		}



		/// <summary>
		/// A single pass from row 0 upward where each empty cell pulls in the block directly above,
		/// so a block moves at most one row per call. For a column of empty, empty, B, B is copied
		/// to row 1 and row 2 destroyed; row 0 stays empty since row 1 was empty when checked.
		/// </summary>
		public void DropBlocksDown( int col ) {
			for ( int row=0; row<MAX_ROWS-1; row++ ) {
				if ( cells[col,row].type == CellType.EMPTY && cells[col,row+1].type != CellType.EMPTY ) {
					cells[col,row].Copy( cells[col,row+1] );
					cells[col,row].Move();
					cells[col,row+1].Destroy();
				}
			}
		}
		/// <summary>
		/// Mirror of DropBlocksDown, walking from the top so blocks move one row toward higher
		/// indices per call.
		/// </summary>
		public void DropBlocksUp( int col ) {
			for ( int row=MAX_ROWS-1; row>0; row-- ) {
				if ( cells[col,row].type == CellType.EMPTY && cells[col,row-1].type != CellType.EMPTY ) {
					cells[col,row].Copy( cells[col,row-1] );
					cells[col,row].Move();
					cells[col,row-1].Destroy();
				}
			}
		}
		public void DropBlocksLeft( int row ) {
			for ( int col=0; col<MAX_COLUMNS-1; col++ ) {
				if ( cells[col,row].type == CellType.EMPTY && cells[col+1,row].type != CellType.EMPTY ) {
					cells[col,row].Copy( cells[col+1,row] );
					cells[col,row].Move();
					cells[col+1,row].Destroy();
				}
			}
		}
		public void DropBlocksRight( int row ) {
			for ( int col=MAX_COLUMNS-1; col>0; col-- ) {
				if ( cells[col,row].type == CellType.EMPTY && cells[col-1,row].type != CellType.EMPTY ) {
					cells[col,row].Copy( cells[col-1,row] );
					cells[col,row].Move();
					cells[col-1,row].Destroy();
				}
			}
		}


		public bool CannotDrop( int col ) {
			for ( int row=0; row<MAX_ROWS; row++ ) {
				if ( cells[col,row].type == CellType.EMPTY ) return false;
			}
			return true;
		}


		/// <summary>
		/// Overwrites whatever the cell held. moveable_directions is zeroed, so
		/// CalculateCellMoveable must run before it is read.
		/// </summary>
		public void AddNewBlock( int col, int row, int spc, int new_color=-1, CellType ct=CellType.NORMAL ) {
			cells[col,row].type = ct;
			cells[col,row].special = spc;
			cells[col,row].col = col;
			cells[col,row].row = row;

			if ( new_color < 0 ) cells[col,row].SetNewColor();
			else cells[col,row].c_idx = new_color;

			cells[col,row].anim_amt2 = 0;
			cells[col,row].SpawnEffects();
			cells[col,row].moveable_directions = 0;
		}

		public void PickCell( Vector2 pos ) {

		}


		public int CountLiveCells() {
			live_cells = 0;
			for ( int r=0; r<MAX_ROWS; r++ ) {
				for ( int c=0; c<MAX_COLUMNS; c++ ) {
					if ( cells[c,r].type != CellType.EMPTY ) live_cells++;
				}
			}
			return live_cells;
		}

		/// <summary>
		/// Match flags only ever get set by the Match3 methods, so skipping this lets stale matches
		/// and post-destroy marks carry into the next pass.
		/// </summary>
		public void MarkAllCellsNotMatched() {
			for ( int r=0; r<MAX_ROWS; r++ ) {
				for ( int c=0; c<MAX_COLUMNS; c++ ) {
					cells[c,r].matched = false;
					cells[c,r].match_count = 0;
					cells[c,r].post_destroy = false;
					cells[c,r].post_bonus = 0;
				}
			}
		}

		public void ClearRewardCells() {
			reward_count = 0;
			for ( int r=0; r<MAX_ROWS; r++ ) {
				for ( int c=0; c<MAX_COLUMNS; c++ ) {
					reward_cells[c,r] = -1;
				}
			}
		}

		/// <summary>
		/// A matched cell is destroyed only once match_count reaches its special value. With
		/// special 3 and match_count 2 it survives and grid_wobble is set to BONUS_LIFETIME.
		/// </summary>
		public void DestroyAllMatchedCells() {
			for ( int r=0; r<MAX_ROWS; r++ ) {
				for ( int c=0; c<MAX_COLUMNS; c++ ) {
					if ( cells[c,r].matched ) {
						if ( cells[c,r].match_count >= cells[c,r].special ) cells[c,r].Destroy(false);
						else {
							game.grid_wobble[c,r] = BONUS_LIFETIME;
						}
					}
				}
			}
		}

		/// <summary>
		/// n counts lines from one side: for DIR_UP, n 0 is row 4; for DIR_DOWN, n 0 is row 0.
		/// Other direction values do nothing.
		/// </summary>
		public void DestroyAllMatchedCellsDir( int n ) {
			switch ( game.drop_dir ) {
				case RUI.DIR_UP: DestroyAllMatchedCellsRow(MAX_ROWS-n-1); break;
				case RUI.DIR_DOWN: DestroyAllMatchedCellsRow(n); break;
				case RUI.DIR_LEFT: DestroyAllMatchedCellsCol(n); break;
				case RUI.DIR_RIGHT: DestroyAllMatchedCellsCol(MAX_COLUMNS-n-1); break;
			}
		}

		/// <summary>
		/// Same survival rule as DestroyAllMatchedCells, but a survivor gets a wobble of PI/2 and a
		/// ring in its base colour.
		/// </summary>
		public void DestroyAllMatchedCellsCol( int col ) {
			for ( int r=0; r<MAX_ROWS; r++ ) {
				if ( cells[col,r].matched ) {
					if ( cells[col,r].match_count >= cells[col,r].special ) cells[col,r].Destroy(false);
					else {
						game.grid_wobble[col,r] = Mathf.PI/2.0f;
						game.ring_fg.CreateRingSimple( 50, -1, cells[col,r].pos,
							0, 46.199997f, 0.05f, 10, -0.2f,
							game.BaseColor0(cells[col,r].c_idx),
							game.BaseColor0(cells[col,r].c_idx),
							0 );
					}
				}
			}
		}

		public void DestroyAllMatchedCellsRow( int row ) {
			for ( int c=0; c<MAX_COLUMNS; c++ ) {
				if ( cells[c,row].matched ) {
					if ( cells[c,row].match_count >= cells[c,row].special ) cells[c,row].Destroy(false);
					else {
						game.grid_wobble[c,row] = Mathf.PI/2.0f;
						game.ring_fg.CreateRingSimple( 50, -1, cells[c,row].pos,
							0, 46.199997f, 0.05f, 10, -0.2f,
							game.BaseColor0(cells[c,row].c_idx),
							game.BaseColor0(cells[c,row].c_idx),
							0 );
					}
				}
			}
		}

		/// <summary>
		/// Only marks cells, with bomb strength, so each gets post_bonus of at least 2; DestroyPost
		/// removes them.
		/// </summary>
		public void DestroyColorPost( int idx ) {
			for ( int r=0; r<MAX_ROWS; r++ ) {
				for ( int c=0; c<MAX_COLUMNS; c++ ) {
					if ( cells[c,r].c_idx == idx && cells[c,r].type != CellType.EMPTY ) {
						MarkForPostDestroy( c, r, true );
					}
				}
			}
		}


		public void DestroyDirect( int c, int r ) {
			if ( cells[c,r].type != CellType.EMPTY ) cells[c,r].Destroy(false);
		}


		public void CalculateAllMoveable() {
			for ( int r=0; r<MAX_ROWS; r++ ) {
				for ( int c=0; c<MAX_COLUMNS; c++ ) {
					CalculateCellMoveable(c,r);
				}
			}
		}


		/// <summary>
		/// A direction is added when any empty cell lies anywhere further along that line, not only
		/// adjacent. For a cell in column 1 whose row has only column 4 empty, only DIR_RIGHT is
		/// added. The cell's own type is not checked.
		/// </summary>
		public void CalculateCellMoveable( int col, int row ) {
			cells[col,row].moveable_directions = 0;
			bool no_blocks = false;

			for ( int c=col+1; c<MAX_COLUMNS; c++ ) {
				if ( cells[c,row].type == CellType.EMPTY ) no_blocks = true;
			}
			if ( no_blocks ) cells[col,row].moveable_directions += RUI.DIR_RIGHT;

			no_blocks = false;
			for ( int c=col-1; c>=0; c-- ) {
				if ( cells[c,row].type == CellType.EMPTY ) no_blocks = true;
			}
			if ( no_blocks ) cells[col,row].moveable_directions += RUI.DIR_LEFT;

			no_blocks = false;
			for ( int r=row+1; r<MAX_ROWS; r++ ) {
				if ( cells[col,r].type == CellType.EMPTY ) no_blocks = true;
			}
			if ( no_blocks ) cells[col,row].moveable_directions += RUI.DIR_UP;

			no_blocks = false;
			for ( int r=row-1; r>=0; r-- ) {
				if ( cells[col,r].type == CellType.EMPTY ) no_blocks = true;
			}
			if ( no_blocks ) cells[col,row].moveable_directions += RUI.DIR_DOWN;
		}


		public int MatchedCellCount() {
			int count = 0;
			for ( int r=0; r<MAX_ROWS; r++ ) {
				for ( int c=0; c<MAX_COLUMNS; c++ ) {
					if ( cells[c,r].type != CellType.EMPTY && cells[c,r].matched ) count++;
				}
			}
			return count;
		}


		/// <summary>
		/// Every cell in the column gets 0.65 more grid_expand whether or not a match is found.
		/// combine counts starting rows of triples, so a run of four of one colour gives 2. When
		/// combine exceeds 1, matched cells of last_color_match get match_count at least combine+2,
		/// so a run of four gives 4.
		/// </summary>
		public void Match3Column( int col ) {
			int combine = 0;
			for ( int r=0; r<MAX_ROWS; r++ ) {
				game.grid_expand[col,r] += 0.65f;
			}
			for ( int r=0; r<MAX_ROWS-2; r++ ) {
				if ( cells[col,r].type != CellType.EMPTY ) {
					if ( Match3UpDown(col,r) ) combine++;
				}
			}
			if ( combine > 0 ) {
				if ( combine > 1 ) {
					for ( int r=0; r<MAX_ROWS; r++ ) {
						if ( cells[col,r].matched && cells[col,r].c_idx == last_color_match ) {
							cells[col,r].match_count = Mathf.Max( cells[col,r].match_count, combine+2 );
						}
					}
				}
				game.combos += combine;
			}
		}

		/// <summary>
		/// Row counterpart of Match3Column with the same counting.
		/// </summary>
		public void Match3Row( int row ) {
			int combine = 0;
			for ( int c=0; c<MAX_COLUMNS; c++ ) {
				game.grid_expand[c,row] += 0.65f;
			}
			for ( int c=0; c<MAX_COLUMNS-2; c++ ) {
				if ( cells[c,row].type != CellType.EMPTY ) {
					if ( Match3Across(c,row) ) combine++;
				}
			}
			if ( combine > 0 ) {
				if ( combine > 1 ) {
					for ( int c=0; c<MAX_COLUMNS; c++ ) {
						if ( cells[c,row].matched && cells[c,row].c_idx == last_color_match ) {
							cells[c,row].match_count = Mathf.Max( cells[c,row].match_count, combine+2 );
						}
					}
				}
				game.combos += combine;
			}
		}

		/// <summary>
		/// A cell in both a row and a column triple is flagged only once.
		/// </summary>
		public void DestroyMatchedCellsStraight3() {
			MarkAllCellsNotMatched();
			for ( int c=0; c<MAX_COLUMNS-2; c++ ) {
				for ( int r=0; r<MAX_ROWS; r++ ) {
					if ( cells[c,r].type != CellType.EMPTY ) Match3Across( c, r );
				}
			}

			for ( int c=0; c<MAX_COLUMNS; c++ ) {
				for ( int r=0; r<MAX_ROWS-2; r++ ) {
					if ( cells[c,r].type != CellType.EMPTY ) Match3UpDown( c, r );
				}
			}

			DestroyAllMatchedCells();
		}

		/// <summary>
		/// col must be at most MAX_COLUMNS-3, since two cells to the right are read. Only the
		/// neighbours' emptiness is checked, so callers skip empty origins. A hit records its
		/// colour in last_color_match for the combo bonus.
		/// </summary>
		public bool Match3Across( int col, int row ) {
			int count = 0;
			int c_idx = cells[col,row].c_idx;

			if ( cells[col+1,row].c_idx == c_idx && cells[col+1,row].type != CellType.EMPTY ) count++;
			if ( cells[col+2,row].c_idx == c_idx && cells[col+2,row].type != CellType.EMPTY ) count++;

			if ( count == 2 ) {
				cells[col,row].matched = true;
				cells[col+1,row].matched = true;
				cells[col+2,row].matched = true;
				last_color_match = c_idx;
				return true;
			}
			return false;
		}

		public bool Match3UpDown( int col, int row ) {
			int count = 0;
			int c_idx = cells[col,row].c_idx;

			if ( cells[col,row+1].c_idx == c_idx && cells[col,row+1].type != CellType.EMPTY ) count++;
			if ( cells[col,row+2].c_idx == c_idx && cells[col,row+2].type != CellType.EMPTY ) count++;

			if ( count == 2 ) {
				cells[col,row].matched = true;
				cells[col,row+1].matched = true;
				cells[col,row+2].matched = true;
				last_color_match = c_idx;
				return true;
			}
			return false;
		}
	}
}
