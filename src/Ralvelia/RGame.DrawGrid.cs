/*
 * Builds one frame's quad geometry for the board, ring particles, debug text and strings by
 * writing into the vertex, UV and color arrays that StartDrawing binds from a render layer;
 * EndDrawing hands over the quadIndex count. quadIndex is the shared write cursor, and several
 * routines note it before drawing so that PreviousQuadsRotate or PreviousQuadsScale can change
 * just the quads they wrote. DrawGridBG also decays the per-cell wobble and match-expansion values
 * that the block drawers read, so it belongs before DrawGrid in a frame. DrawSoloBlock stores each
 * cell's on-screen position in c.pos, which DrawSoloBlockAdd reads back, so DrawGrid must run
 * before DrawGridAdd.
 */
using UnityEngine;

namespace Ralvelia
{
	public partial class RGame 
	{
		/// <summary>
		/// Draws the background ring pool in two passes: first a half-alpha black shadow for each
		/// live ring whose tex_index2 is above -1, then every live ring in its own color. Running
		/// all shadows first places every shadow quad before every ring quad in the buffer. For a
		/// shadow with shadow_scale 1.5 and thickness 10, the band is 15 thick and each size grows
		/// by (1.5-1)*0.5*10 = 2.5.
		/// </summary>
		public void DrawParticlesRingBG ()
		{
			RingManager rm = ring_bg;
			int qi_tracker;
			float shadow_thickness;

			for(int i = 0; i < rm.MAX_RINGS; i++)
			{
				if(rm.ring[i].alive)
				{
					if(rm.ring[i].tex_index2 > -1)
					{
						// Note the cursor before drawing, so the rotation below reaches only the
						// quads this ring has just emitted.
						qi_tracker = quadIndex;

						shadow_thickness = (rm.ring[i].shadow_scale - 1f) * 0.5f * rm.ring[i].thickness;
						
						DrawRingBox(rm.ring[i].position,
							rm.ring[i].sz_x + shadow_thickness,
							rm.ring[i].sz_y + shadow_thickness,
							rm.ring[i].thickness * rm.ring[i].shadow_scale,
							C_black, 0.5f, rm.ring[i].tex_index);

						// A rotation of exactly 0 skips the rotate pass, leaving the quads
						// axis-aligned.
						if(rm.ring[i].rotation != 0)
						{
							PreviousQuadsRotate(qi_tracker, rm.ring[i].position, rm.ring[i].rotation);
						}
					}
				}
			}

			// Draw all rings
			for(int i = 0; i < rm.MAX_RINGS; i++)
			{
				if(rm.ring[i].alive)
				{
					qi_tracker = quadIndex;

					DrawRingBox(rm.ring[i].position,
						rm.ring[i].sz_x,
						rm.ring[i].sz_y,
						rm.ring[i].thickness,
						rm.ring[i].color, 1, rm.ring[i].tex_index);

					if(rm.ring[i].rotation != 0)
					{
						PreviousQuadsRotate(qi_tracker, rm.ring[i].position, rm.ring[i].rotation);
					}
				}
			}

		}

		/// <summary>
		/// Same two-pass shadow-then-ring drawing as DrawParticlesRingBG, but for the ring_fg pool;
		/// changes to one should be mirrored in the other.
		/// </summary>
		public void DrawParticlesRingFG ()
		{
			RingManager rm = ring_fg;
			int qi_tracker;
			float shadow_thickness;

			for(int i = 0; i < rm.MAX_RINGS; i++)
			{
				if(rm.ring[i].alive)
				{
					if(rm.ring[i].tex_index2 > -1)
					{
						qi_tracker = quadIndex;

						shadow_thickness = (rm.ring[i].shadow_scale - 1f) * 0.5f * rm.ring[i].thickness;
						
						DrawRingBox(rm.ring[i].position,
							rm.ring[i].sz_x + shadow_thickness,
							rm.ring[i].sz_y + shadow_thickness,
							rm.ring[i].thickness * rm.ring[i].shadow_scale,
							C_black, 0.5f, rm.ring[i].tex_index);

						if(rm.ring[i].rotation != 0)
						{
							PreviousQuadsRotate(qi_tracker, rm.ring[i].position, rm.ring[i].rotation);
						}
					}
				}
			}

			// Draw all rings
			for(int i = 0; i < rm.MAX_RINGS; i++)
			{
				if(rm.ring[i].alive)
				{
					qi_tracker = quadIndex;

					DrawRingBox(rm.ring[i].position,
						rm.ring[i].sz_x,
						rm.ring[i].sz_y,
						rm.ring[i].thickness,
						rm.ring[i].color, 1, rm.ring[i].tex_index);

					if(rm.ring[i].rotation != 0)
					{
						PreviousQuadsRotate(qi_tracker, rm.ring[i].position, rm.ring[i].rotation);
					}
				}
			}

		}

		public void DrawGridBG ()
		{
			// Top-left cell centre at (-2*GMGRID_SZ, +2*GMGRID_SZ); each column moves right and
			// each row moves down by GMGRID_SZ, the same mapping as GridPos.
			Vector2 grid_center = Vector2.right * -GMGRID_SZ*2 + Vector2.up * GMGRID_SZ*2;
			Vector2 grid_pos;
			float sz = 45;

			for(int c = 0; c < Grid.MAX_COLUMNS; c++)
			{
				for(int r = 0; r < Grid.MAX_ROWS; r++)
				{
					grid_pos.x = grid_center.x + GMGRID_SZ * c;
					grid_pos.y = grid_center.y - GMGRID_SZ * r;

					// Wobble decays 1.5% per call, e.g. 1 -> 0.985 -> 0.970, so the decay rate
					// depends on how often this runs.
					grid_wobble[c,r] *= 0.985f;
					if(grid.cells[c,r].matched) // if 3+match
					{
						// Eases toward 2 + 2*match_glow, covering 25% of the remaining gap per
						// call; with match_glow 0, starting at 0 gives 0.5, 0.875, 1.156,
						// approaching 2.
						grid_expand[c,r] = grid_expand[c,r] * 0.75f + (2f + match_glow * 2f) * 0.25f;
					}
					else
					{
						// Unmatched cells shrink their expansion by 20% per call, e.g. 2 -> 1.6 ->
						// 1.28.
						grid_expand[c,r] *= 0.8f;

					}

					// Background tile has a fixed size of 45, whatever the cell's expansion or
					// spawn state.
					DrawQuadUI(grid_pos, sz, sz, C_ui_bg0, 1, 49, EdgeFade.NONE);
				}
			}
		}

		/// <summary>
		/// Draws every cell at its grid slot; this also refreshes c.pos for DrawGridAdd.
		/// </summary>
		public void DrawGrid ()
		{
			Vector2 grid_center = Vector2.right * -GMGRID_SZ*2 + Vector2.up * GMGRID_SZ*2;

			for(int c = 0; c < Grid.MAX_COLUMNS; c++)
			{
				for(int r = 0; r < Grid.MAX_ROWS; r++)
				{
					DrawSoloBlock(grid.cells[c,r], c,r, grid_center, false);
				}
			}
		}

		public void DrawGridFrame ()
		{
			// Translucent black (alpha 0.4) outer frame drawn 3.5 units higher, then a filled
			// panel, then an inner border.
			Color c = C_black;
			c.a = 0.4f;


			DrawFrameEmptyCenter(Vector2.up*3.5f,56.7f,56.7f, 396f, 396f, c, 43+10);
			c = C_ui_bg0b;
			DrawFrameFullCenter(Vector2.zero,43.2f,43.2f, 387.00003f, 387.00003f, c, 40+10);
			c = C_ui_bg1;
			DrawFrameEmptyCenter(Vector2.zero,39.6f,39.6f, 387.00003f, 387.00003f, c, 38+10);
		}

		/// <summary>
		/// Centre of a cell with no drop or preview offset; col 2, row 2 gives (0,0), and col 0,
		/// row 4 gives (-2*GMGRID_SZ, -2*GMGRID_SZ).
		/// </summary>
		public Vector2 GridPos (int col, int row)
		{
			Vector2 p;
			
			p.x = -(2 - col) * GMGRID_SZ;
			p.y = +(2 - row) * GMGRID_SZ;
			
			return p;
		}

		public void DrawSoloBlock (Cell c, int col, int row, Vector2 center, bool overlay = true)
		{
			Vector2 pos;
			float s;
			Color c_;
			float f,f2,dr;
			Vector2 z = Vector2.zero;

			pos.x = center.x + GMGRID_SZ * col;
			pos.y = center.y - GMGRID_SZ * row;
			
			// Pulls the block back against drop_dir by anim_move cells; with drop_dir (0,-1) and
			// anim_move 0.5, the block sits half a cell above its slot.
			pos.x -= Grid.drop_dir.x * c.anim_move * GMGRID_SZ;
			pos.y -= Grid.drop_dir.y * c.anim_move * GMGRID_SZ;
			
			// Stored before the preview offset is added; DrawSoloBlockAdd adds preview_offset to
			// c.pos itself, so it is not applied twice.
			c.pos = pos; // old code, temp used in animate
			
			// Shift the block only if its moveable_directions bitmask shares a bit with the
			// current preview direction.
			if((c.moveable_directions & preview_dir) != 0)
			{
				pos += preview_offset;
			}
			
			float expand_scale = 0;

			switch(c.type)
			{
			case CellType.NORMAL:
			case CellType.CROSS:
			case CellType.BOMB:
				// Cubic spawn scaling: anim_spawn 0 gives full 41.8, 0.5 gives 41.8*0.875 =
				// 36.575, and 1 gives 0.
				s = 41.8f * (1f-c.anim_spawn * c.anim_spawn * c.anim_spawn);
				
				// wobbly grid
				s += grid_expand[c.col,c.row];
				s *= 1f + grid_wobble[c.col,c.row] * pulse_out2 * 0.06f;
				
				//shadow
				f = s*1.5f;
				// Only an expansion above 0.5 tints the shadow; at expansion 2, 2*0.8-0.5 = 1.1 is
				// capped to 1, giving a fully BaseColor4 shadow that is 10% larger.
				if(grid_expand[c.col,c.row] > 0.5f)
				{
					expand_scale = Mathf.Min(1, grid_expand[c.col,c.row] * 0.8f - 0.5f);
					c_ = Color.Lerp(C_black, BaseColor4(c.c_idx), expand_scale);
					
					f *= (1 + expand_scale * 0.1f);
				}
				else
				{
					c_ = C_black;
				}
				// Shadow sits 3 units up and fades out as anim_spawn approaches 1.
				DrawQuadUI(pos + Vector2.up * 3, f,f, c_, 0.6f * (1f-c.anim_spawn), 35+18, EdgeFade.NONE);
				

				
				//bg
				c_ = BaseColor0(c.c_idx);
				DrawQuadUI(pos,s,s, c_, 1, 53+18, EdgeFade.NONE);
				
				// Inner face starts at 33, scaled by Mathfx.Berp of spawn progress (1 -
				// anim_spawn), and grows with 60% of the cell's expansion.
				s = 33f * Mathfx.Berp(0,1,1f-c.anim_spawn);
				s += grid_expand[c.col,c.row] * 0.6f;
				//shadow
				f2 = s * 1.45f;
				
				// Reuses expand_scale from the first shadow; both tests use the same threshold, so
				// it is set whenever this branch runs.
				if(grid_expand[c.col,c.row] > 0.5f)
				{
					c_ = Color.Lerp(C_black, BaseColor5(c.c_idx), expand_scale);
					f2 *= (1 + expand_scale * 0.2f);
				}
				else
				{
					c_ = C_black;
				}
				
				
				DrawQuadUIRotated(pos + Vector2.up*3,f2,f2, 0, c_, 0.6f*(1f-c.anim_spawn*c.anim_spawn), 35+18, EdgeFade.NONE);
				
				//bg - full sized bg2
				c_ = BaseColor1(c.c_idx);
				// The Berp factor is applied a second time here, so the drawn face shrinks more
				// during spawn than its shadow does.
				s *= Mathfx.Berp(0,1,1f-c.anim_spawn);
				DrawQuadUIRotated(pos,s,s, 0, c_, 1f, 50, EdgeFade.NONE);
				
				//bg - and glass shadow effect
				DrawQuadUIRotated(pos, s,s, 0, BaseColor2(c.c_idx), 0.7f, 49, EdgeFade.DOWN);
				
				// Cells with a positive special value show it as a number; the SPAWN_FOUR_BLOCK
				// value uses BaseColor3 text at 1.05 scale, and other values use BaseColor0 at 1.
				if(c.special > 0)
				{
					if(c.special == RUI.SPAWN_FOUR_BLOCK)
					{
						s *= 0.9f;
						c_ = BaseColor2(c.c_idx);
						DrawQuadUI(pos, s,s, c_, 1f, 49, EdgeFade.NONE);
						
						c_ = BaseColor3(c.c_idx);
						DrawMonoString(c.special.ToString(), pos, 1.05f * (1f-c.anim_spawn), c_, StringOffset.CENTER);
					}
					else
					{
						s *= 0.9f;
						c_ = BaseColor2(c.c_idx);
						DrawQuadUI(pos, s,s, c_, 1f, 50, EdgeFade.NONE);
						
						c_ = BaseColor0(c.c_idx);
						DrawMonoString(c.special.ToString(), pos, 1f * (1f-c.anim_spawn), c_, StringOffset.CENTER);
					}
				}
				
				// Cross blocks stack nested squares, shrinking s by 0.92, 0.9, 0.85 and 0.8, then
				// enlarging it by 1.3 for a 45-degree square; random color terms make it flicker
				// each frame.
				if(c.type == CellType.CROSS)
				{
					//outline
					s *= 0.92f;
					c_ = BaseColor2(c.c_idx);
					DrawQuadUI(pos, s,s, c_, 1f, 46, EdgeFade.NONE);
					
					//inside a little smaller - second outline
					s *= 0.9f;
					c_ = BaseColor0(c.c_idx);
					DrawQuadUI(pos, s,s, c_, 1f, 65, EdgeFade.NONE);
					
					//top star
					s *= 0.85f;
					c_ = Color.Lerp(BaseColor3(c.c_idx), BaseColor4(c.c_idx), UnityEngine.Random.Range(0.25f, 0.45f) + pulse_out * 0.3f);
					DrawQuadUI(pos, s,s, c_, 1f, 46, EdgeFade.NONE);
					
					//middle star
					s *= 0.8f;
					c_ = Color.Lerp(BaseColor3(c.c_idx), BaseColor5(c.c_idx), UnityEngine.Random.Range(0.45f, 0.65f) + pulse_out * 0.4f);
					DrawQuadUI(pos, s,s, c_, 1f, 46, EdgeFade.NONE);
					
					
					s *= 1.3f;
					c_ = BaseColor5(c.c_idx);
					DrawQuadUIRotated(pos, s,s, DEGREES_45, c_, UnityEngine.Random.Range(0.7f, 0.75f) * (1f-c.anim_spawn), 55, EdgeFade.NONE);
				}
				else if(c.type == CellType.BOMB)
				{
					s *= 0.92f;
					c_ = Color.Lerp(BaseColor3(c.c_idx), BaseColor4(c.c_idx), UnityEngine.Random.Range(0.25f, 0.5f));
					DrawQuadUI(pos,s,s, c_, 1f-c.anim_spawn, 50, EdgeFade.NONE);
					
					c_ = BaseColor0(c.c_idx);
					DrawQuadUI(pos, s, s, c_, 1f-c.anim_spawn, 49, EdgeFade.NONE);
					
					// Bomb blocks draw a 3x3 dot pattern of fixed size 7.92 after a tinted inner
					// square.
					s = 7.92f;
					
					for(int i = 0; i < 9; i++)
					{
						// i%3 picks the column and i/3 picks the row, so offsets run +1,0,-1 times
						// 0.38*GMGRID_SZD; i=0 is the top-left dot, i=4 the centre and i=8 the
						// bottom-right.
						z.x = (1-i%3) * GMGRID_SZD * 0.38f;
						z.y = (1-i/3) * GMGRID_SZD * 0.38f;
						
						// Each dot pulses on a sine with a 0.5 phase step per index, so the
						// brightness ripples across the grid.
						dr = 0.6f + Mathf.Sin(pulse + i * 0.5f) * 0.4f;
						
						c_ = Color.Lerp(BaseColor3(c.c_idx), BaseColor5(c.c_idx), dr + Random.Range(0f, 0.2f));
						
						DrawQuadUI(pos + z, s,s, c_, Random.Range(0.9f, 1f) * (1f-c.anim_spawn), 50, EdgeFade.NONE);
						DrawQuadUI(pos + z, s,s, BaseColor4(c.c_idx), 0.5f * (1f-c.anim_spawn), 48, EdgeFade.NONE);
					}
				}
				
				break;
			// Empty cells draw nothing, not even a shadow.
			case CellType.EMPTY:
				break;
			}
		}

		/// <summary>
		/// Same layered block look as DrawSoloBlock but at a caller-given position, with no drop or
		/// preview offset, no c.pos update and always-black shadows. It still indexes grid_expand
		/// and grid_wobble by c.col and c.row, so the cell's indices must be inside the grid.
		/// </summary>
		public void DrawSoloBlock2 (Vector2 pos, Cell c)
		{
			float s;
			Color c_;
			float f,dr;
			Vector2 z = Vector2.zero;

			switch(c.type)
			{
			case CellType.NORMAL:
			case CellType.CROSS:
			case CellType.BOMB:
				s = 41.8f * (1f-c.anim_spawn * c.anim_spawn * c.anim_spawn);
				s += grid_expand[c.col,c.row];
				s *= 1f + grid_wobble[c.col,c.row] * pulse_out2 * 0.06f;

				//shadow
				f = s*1.5f;
				c_ = C_black;
				DrawQuadUI(pos + Vector2.up * 3, f,f, c_, 0.6f * (1f-c.anim_spawn), 35+18, EdgeFade.NONE);

				//bg
				c_ = BaseColor0(c.c_idx);
				DrawQuadUI(pos,s,s, c_, 1, 53+18, EdgeFade.NONE);

				s = 33f * Mathfx.Berp(0,1,1f-c.anim_spawn);
				s += grid_expand[c.col,c.row] * 0.6f;
				//shadow
				f = s * 1.45f;
				c_ = C_black;
				DrawQuadUIRotated(pos + Vector2.up*3,f,f, 0, c_, 0.6f*(1f-c.anim_spawn*c.anim_spawn), 35+18, EdgeFade.NONE);

				//bg - full sized bg2
				c_ = BaseColor1(c.c_idx);
				s *= Mathfx.Berp(0,1,1f-c.anim_spawn);
				DrawQuadUIRotated(pos,s,s, 0, c_, 1f, 50, EdgeFade.NONE);

				//bg - and glass shadow effect
				DrawQuadUIRotated(pos, s,s, 0, BaseColor2(c.c_idx), 0.7f, 49, EdgeFade.DOWN);

				if(c.special > 0)
				{
					s *= 0.9f;
					c_ = BaseColor2(c.c_idx);
					if(c.special == RUI.SPAWN_FOUR_BLOCK)
					{
						DrawQuadUI(pos, s,s, c_, 1f, 49, EdgeFade.NONE);

						c_ = BaseColor3(c.c_idx);
						DrawMonoString(c.special.ToString(), pos, 1.05f * (1f-c.anim_spawn), c_, StringOffset.CENTER);
					}
					else
					{
						DrawQuadUI(pos, s,s, c_, 1f, 50, EdgeFade.NONE);

						c_ = BaseColor0(c.c_idx);
						DrawMonoString(c.special.ToString(), pos, 1f * (1f-c.anim_spawn), c_, StringOffset.CENTER);
					}
				}

				if(c.type == CellType.CROSS)
				{
					//outline
					s *= 0.92f;
					c_ = BaseColor2(c.c_idx);
					DrawQuadUI(pos, s,s, c_, 1f, 46, EdgeFade.NONE);

					//second outline
					s *= 0.9f;
					c_ = BaseColor0(c.c_idx);
					DrawQuadUI(pos, s,s, c_, 1f, 65, EdgeFade.NONE);

					//top star
					s *= 0.85f;
					c_ = Color.Lerp(BaseColor3(c.c_idx), BaseColor4(c.c_idx), UnityEngine.Random.Range(0.25f, 0.45f) + pulse_out * 0.3f);
					DrawQuadUI(pos, s,s, c_, 1f, 46, EdgeFade.NONE);

					//middle star
					s *= 0.8f;
					c_ = Color.Lerp(BaseColor3(c.c_idx), BaseColor5(c.c_idx), UnityEngine.Random.Range(0.45f, 0.65f) + pulse_out * 0.4f);
					DrawQuadUI(pos, s,s, c_, 1f, 46, EdgeFade.NONE);

					s *= 1.3f;
					c_ = BaseColor5(c.c_idx);
					DrawQuadUIRotated(pos, s,s, DEGREES_45, c_, UnityEngine.Random.Range(0.7f, 0.75f) * (1f-c.anim_spawn), 55, EdgeFade.NONE);
				}
				else if(c.type == CellType.BOMB)
				{
					s *= 0.92f;
					c_ = Color.Lerp(BaseColor3(c.c_idx), BaseColor4(c.c_idx), UnityEngine.Random.Range(0.25f, 0.5f));
					DrawQuadUI(pos,s,s, c_, 1f-c.anim_spawn, 50, EdgeFade.NONE);

					c_ = BaseColor0(c.c_idx);
					DrawQuadUI(pos, s, s, c_, 1f-c.anim_spawn, 49, EdgeFade.NONE);

					s = 7.92f;

					for(int i = 0; i < 9; i++)
					{
						z.x = (1-i%3) * GMGRID_SZD * 0.38f;
						z.y = (1-i/3) * GMGRID_SZD * 0.38f;

						dr = 0.6f + Mathf.Sin(pulse + i * 0.5f) * 0.4f;

						c_ = Color.Lerp(BaseColor3(c.c_idx), BaseColor5(c.c_idx), dr + Random.Range(0f, 0.2f));

						DrawQuadUI(pos + z, s,s, c_, Random.Range(0.9f, 1f) * (1f-c.anim_spawn), 50, EdgeFade.NONE);
						DrawQuadUI(pos + z, s,s, BaseColor4(c.c_idx), 0.5f * (1f-c.anim_spawn), 48, EdgeFade.NONE);
					}
				}

				break;
			case CellType.EMPTY:
				break;
			}
		}

		/// <summary>
		/// Second pass over the grid that reads the positions DrawGrid stored in each cell.
		/// </summary>
		public void DrawGridAdd ()
		{
			Vector2 grid_center = Vector2.right * -GMGRID_SZ*2 + Vector2.up * GMGRID_SZ*2;

			for(int c = 0; c < Grid.MAX_COLUMNS; c++)
			{
				for(int r = 0; r < Grid.MAX_ROWS; r++)
				{
					DrawSoloBlockAdd(grid.cells[c,r], c,r, grid_center, false);
				}
			}
		}
		
		public void DrawSoloBlockAdd (Cell c, int col, int row, Vector2 center, bool overlay = true)
		{
			Vector2 pos;
			float s;
			Vector2 z = Vector2.zero;
			
			// Relies on DrawSoloBlock having written c.pos earlier this frame; a stale value
			// places the block at an old position.
			pos = c.pos;

			if((c.moveable_directions & preview_dir) != 0)
			{
				pos += preview_offset;
			}
			
			switch(c.type)
			{
			case CellType.NORMAL:
				break;
			case CellType.CROSS:
				s = 39.6f * Mathfx.Berp(0,1,1f-c.anim_spawn);
				break;
			case CellType.BOMB:
				break;
			case CellType.EMPTY:
				break;
			}
		}

		/// <summary>
		/// Three debug strings: left-aligned 135 units left of and below screen centre, centred,
		/// and right-aligned 135 units right and up.
		/// </summary>
		private void DrawDebug ()
		{
			Color c_text = C_black;
			
			DrawMonoString(debug_text1, SCREEN_CENTER - Vector2.one * 135, 1, c_text, StringOffset.LEFT, true);
			DrawMonoString(debug_text2, SCREEN_CENTER - Vector2.up * 0, 1, c_text, StringOffset.CENTER, false);
			DrawMonoString(debug_text3, SCREEN_CENTER + Vector2.one * 135, 1, c_text, StringOffset.RIGHT, true);
		}

		#region UI DRAWING

		/// <summary>
		/// ui_manager slots are fixed by index: 0 is the back layer, 1 the front layer and 2 the
		/// pause layer.
		/// </summary>
		private void DrawUIBack ()
		{
			ui_manager [0].Draw ();
		}

		private void DrawUIFront ()
		{
			ui_manager [1].Draw ();
		}

		private void DrawUIPause ()
		{
			ui_manager [2].Draw ();
		}
		#endregion

		/// <summary>
		/// Nudges the vertical glyph offset of selected characters in the font table. Adjustments
		/// use += and -=, so running this twice on the same FontInfo doubles them.
		/// </summary>
		public void AdjustTextUVsAvantGarde (FontInfo f)
		{
			char c;
			
			for(int i = 0; i < NUM_TEXT_CHARS; i++)
			{
				c = (char)i;
				
				switch(c)
				{
				case 'g':
				case 'j':
				case 'y':
					f.text_offset[i].y += 0.225f;
					break;
				case 'p':
				case 'q':
					f.text_offset[i].y += 0.175f;
					break;
				case 'b':
				case 'd':
				case 't':
				case 'u':
				case 'x':
					f.text_offset[i].y += 0.025f;
					break;
				case '-':
					f.text_offset[i].y -= 0.325f;
					break;
				case '"':
					f.text_offset[i].y -= 2.5f;
					break;
				case '[':
				case ']':
				case '(':
				case ')':
					f.text_offset[i].y += 0.0f;
					break;
				}
			}
			
		}

		#region DRAWING UTILITIES
		/// <summary>
		/// Creates a single atlas, fills it, then names entry i after the lower-cased AtlasIndex0
		/// enum value i; a number with no enum member becomes its digits.
		/// </summary>
		public void InitAtlasUVs ()
		{
			atlas = new GameAtlas[1];
			for(int i = 0; i < atlas.Length; i++)
			{
				atlas[i] = new GameAtlas();
			}
			
			InitAtlas0 (atlas[0]);
			atlas[0].InitAtlasInfo ();
			
			for(int i = 0; i < atlas[0].num_entries; i++)
			{
				atlas[0].names[i] = ((AtlasIndex0)i).ToString().ToLower();
			}
		}
		
		/// <summary>
		/// Binds a render layer's buffers and resets the cursor to 0, so every draw call until
		/// EndDrawing writes from the start of this layer. An atlas_index outside the array keeps
		/// the previously selected atlas.
		/// </summary>
		public void StartDrawing (UnityRenderLayer url)
		{
			if(url.atlas_index < atlas.Length && url.atlas_index > -1)
			{
				cur_atlas = atlas [url.atlas_index];
			}
			numTotalQuads = url.MXnumQuads;
			quadIndex = 0;
			vertices = url.MXvertices;
			UVs = url.MXUVs;
			colors = url.MXcolors;
			url_drawing = url;
		}
		
		public void EndDrawing ()
		{
			// Passes the count of quads written since StartDrawing.
			url_drawing.EndDrawing (quadIndex);
		}
		
		/// <summary>
		/// Pushes the z of every vertex written so far back by (1-fade)*100; fade 1 changes
		/// nothing, and fade 0 adds 100.
		/// </summary>
		public void FadeQuads (float fade, Color c_f)
		{
			start_index = quadIndex * 4;
			
			for(int i = 0; i < start_index; i++)
			{
				vertices[i].z += (1-fade) * 100;
			}
		}


		/// <summary>
		/// Collapses every unused quad from the cursor to the layer's capacity onto (0,0), so
		/// geometry left from earlier frames draws with no area.
		/// </summary>
		public void ZeroOutQuads ()
		{
			int p;
			
			for(int i = quadIndex; i < numTotalQuads; i++)
			{
				p = i * 4;
				vertices[p + 0].x = 0;
				vertices[p + 1].x = 0;
				vertices[p + 2].x = 0;
				vertices[p + 3].x = 0;
				vertices[p + 0].y = 0;
				vertices[p + 1].y = 0;
				vertices[p + 2].y = 0;
				vertices[p + 3].y = 0;
			}
		}


		/// <summary>
		/// Writes one quad per non-space character, advancing x by text_advance*scale*2 per
		/// character; characters past the quad capacity are dropped but still advance. Vertices 0
		/// and 1 are the left edge and 2 and 3 the right, with y negated. If the drawn width
		/// exceeds width_limit, the string is shrunk about orig_pos: width 200 with limit 150 gives
		/// x scale 0.75 and y scale max(0.75, 0.8) = 0.8.
		/// </summary>
		public void DrawStringAlignLeft(string s, Vector2 position, float scale, Color c, float width_limit = -1, float y_scale = 0.8f)
		{
			Vector2 orig_pos = position;
			float orig_x = position.x;
			int qi_tracker = quadIndex;
			int c_ = 0;
			
			// Lowers the baseline by STRING_OFFSET*scale; the width-limit scaling below still
			// pivots on the unshifted orig_pos.
			position.y -= STRING_OFFSET * scale;
			
			for(int i =0; i < s.Length; i++)
			{
				// The byte cast keeps only the low 8 bits of the character code as the font table
				// index.
				c_ = (byte)s[i];

				if(s[i] != ' ' && quadIndex<numTotalQuads)
				{
					int start_index = quadIndex * 4;


					vertices[start_index + 0].x = (position.x + cur_font.text_offset[c_].x * scale );
					vertices[start_index + 1].x = (position.x + cur_font.text_offset[c_].x*scale );
					vertices[start_index + 2].x = (position.x + cur_font.text_offset[c_].x*scale+ cur_font.text_width_height[c_].x * scale*2 );
					vertices[start_index + 3].x = (position.x + cur_font.text_offset[c_].x*scale + cur_font.text_width_height[c_].x * scale*2 );
					vertices[start_index + 0].y = -(position.y + cur_font.text_offset[c_].y * scale) - cur_font.text_width_height[c_].y * scale;
					vertices[start_index + 1].y = -(position.y + cur_font.text_offset[c_].y*scale) + cur_font.text_width_height[c_].y*scale;
					vertices[start_index + 2].y = -(position.y + cur_font.text_offset[c_].y*scale) + cur_font.text_width_height[c_].y*scale;
					vertices[start_index + 3].y = -(position.y + cur_font.text_offset[c_].y * scale) - cur_font.text_width_height[c_].y * scale;


					vertices[start_index + 0].z = 
					vertices[start_index + 1].z = 
					vertices[start_index + 2].z = 
					vertices[start_index + 3].z = 
						z_offset;
					
					colors[start_index + 0] = 
					colors[start_index + 1] = 
					colors[start_index + 2] = 
					colors[start_index + 3] = c;


					UVs[start_index + 0].x = cur_font.text_left_top[c_].x;
					UVs[start_index + 1].x = cur_font.text_left_top[c_].x;
					UVs[start_index + 2].x = cur_font.text_right_bottom[c_].x;
					UVs[start_index + 3].x = cur_font.text_right_bottom[c_].x;

					UVs[start_index + 2].y = cur_font.text_left_top[c_].y;
					UVs[start_index + 3].y = cur_font.text_right_bottom[c_].y;
					UVs[start_index + 0].y = cur_font.text_right_bottom[c_].y;
					UVs[start_index + 1].y = cur_font.text_left_top[c_].y;

					quadIndex++;

				}
				position.x += cur_font.text_advance[c_] * scale * 2;
			}
			
			
			
			if(width_limit>0)
			{
				if(position.x - orig_x > width_limit)
				{
					float width = position.x-orig_x;
					float dsize = width_limit/width;
					
					float dsize_y = Mathf.Max(dsize, y_scale);
					PreviousQuadsScale(qi_tracker,orig_pos,dsize,dsize_y);
				}
			}
		}
		
		/// <summary>
		/// Right alignment: a first pass subtracts each character's full advance so the string ends
		/// at the given x, then it draws forward like the left-aligned version. Unlike that
		/// version, the index uses the raw character code, so every character must fall inside the
		/// font tables.
		/// </summary>
		public void DrawStringAlignRight(string s, Vector2 position, float scale, Color c, float width_limit = -1, float y_scale = 0.8f)
		{
			Vector2 orig_pos = position;
			float orig_x;
			int qi_tracker = quadIndex;
			int c_ = 0;
			
			position.y -= STRING_OFFSET * scale;
			
			//calculated true starting position
			for(int i =0; i < s.Length; i++)
			{
				c_ = s[i];
				position.x -= cur_font.text_advance[c_] * scale * 2;
			}
			
			//draw string forward
			orig_x = position.x;
			
			
			for(int i =0; i < s.Length; i++)
			{
				c_ = s[i];
				
				if(s[i] != ' ' && quadIndex<numTotalQuads)
				{
					int start_index = quadIndex * 4;


					vertices[start_index + 0].x = (position.x + cur_font.text_offset[c_].x * scale );
					vertices[start_index + 1].x = (position.x + cur_font.text_offset[c_].x*scale );
					vertices[start_index + 2].x = (position.x + cur_font.text_offset[c_].x*scale + cur_font.text_width_height[c_].x*scale*2 );
					vertices[start_index + 3].x = (position.x + cur_font.text_offset[c_].x*scale + cur_font.text_width_height[c_].x*scale*2 );
					vertices[start_index + 0].y = -(position.y + cur_font.text_offset[c_].y * scale) - cur_font.text_width_height[c_].y * scale;
					vertices[start_index + 1].y = -(position.y + cur_font.text_offset[c_].y*scale) + cur_font.text_width_height[c_].y*scale;
					vertices[start_index + 2].y = -(position.y + cur_font.text_offset[c_].y*scale) + cur_font.text_width_height[c_].y*scale;
					vertices[start_index + 3].y = -(position.y + cur_font.text_offset[c_].y * scale) - cur_font.text_width_height[c_].y * scale;
					
					vertices[start_index + 0].z = 
					vertices[start_index + 1].z = 
					vertices[start_index + 2].z = 
					vertices[start_index + 3].z = 
						z_offset;
					
					colors[start_index + 0] = 
					colors[start_index + 1] = 
					colors[start_index + 2] = 
					colors[start_index + 3] = c;
					
					
					UVs[start_index + 0].x = cur_font.text_left_top[c_].x;
					UVs[start_index + 1].x = cur_font.text_left_top[c_].x;
					UVs[start_index + 2].x = cur_font.text_right_bottom[c_].x;
					UVs[start_index + 3].x = cur_font.text_right_bottom[c_].x;
					
					UVs[start_index + 2].y = cur_font.text_left_top[c_].y;
					UVs[start_index + 3].y = cur_font.text_right_bottom[c_].y;
					UVs[start_index + 0].y = cur_font.text_right_bottom[c_].y;
					UVs[start_index + 1].y = cur_font.text_left_top[c_].y;
					
					quadIndex++;
					
				}
				position.x += cur_font.text_advance[c_] * scale * 2;
			}
			
			
			if(width_limit>0)
			{
				if(position.x - orig_x > width_limit)
				{
					float width = position.x-orig_x;
					float dsize = width_limit/width;
					
					float dsize_y = Mathf.Max(dsize, y_scale);
					PreviousQuadsScale(qi_tracker,orig_pos,dsize,dsize_y);
				}
			}
		}
		
		/// <summary>
		/// Centring subtracts half of each advance (advance*scale) but draws with full advances
		/// (advance*scale*2); two characters with advance 10 at scale 1 start at x-20 and end at
		/// x+20.
		/// </summary>
		public void DrawStringAlignCenter(string s, Vector2 position, float scale, Color c, float width_limit = -1, float y_scale = 0.8f)
		{
			Vector2 orig_pos = position;
			float orig_x;
			int qi_tracker = quadIndex;
			int c_ = 0;
			
			position.y -= STRING_OFFSET * scale;
			
			//calculated true starting position
			for(int i =0; i < s.Length; i++)
			{
				c_ = s[i];
				position.x -= cur_font.text_advance[c_] * scale;
			}
			
			//draw string forward
			orig_x = position.x;

			for(int i =0; i < s.Length; i++)
			{
				c_ = s[i];
				
				if(s[i] != ' ' && quadIndex<numTotalQuads)
				{
					int start_index = quadIndex * 4;


					vertices[start_index + 0].x = (position.x + cur_font.text_offset[c_].x * scale );
					vertices[start_index + 1].x = (position.x + cur_font.text_offset[c_].x*scale );
					vertices[start_index + 2].x = (position.x + cur_font.text_offset[c_].x*scale+ cur_font.text_width_height[c_].x*scale*2 );
					vertices[start_index + 3].x = (position.x + cur_font.text_offset[c_].x*scale + cur_font.text_width_height[c_].x*scale*2 );
					vertices[start_index + 0].y = -(position.y + cur_font.text_offset[c_].y * scale) - cur_font.text_width_height[c_].y * scale;
					vertices[start_index + 1].y = -(position.y + cur_font.text_offset[c_].y*scale) + cur_font.text_width_height[c_].y*scale;
					vertices[start_index + 2].y = -(position.y + cur_font.text_offset[c_].y*scale) + cur_font.text_width_height[c_].y*scale;
					vertices[start_index + 3].y = -(position.y + cur_font.text_offset[c_].y * scale) - cur_font.text_width_height[c_].y * scale;
					
					vertices[start_index + 0].z = 
					vertices[start_index + 1].z = 
					vertices[start_index + 2].z = 
					vertices[start_index + 3].z = 
						z_offset;
					
					colors[start_index + 0] = 
					colors[start_index + 1] = 
					colors[start_index + 2] = 
					colors[start_index + 3] = c;
					
					
					UVs[start_index + 0].x = cur_font.text_left_top[c_].x;
					UVs[start_index + 1].x = cur_font.text_left_top[c_].x;
					UVs[start_index + 2].x = cur_font.text_right_bottom[c_].x;
					UVs[start_index + 3].x = cur_font.text_right_bottom[c_].x;
					
					UVs[start_index + 2].y = cur_font.text_left_top[c_].y;
					UVs[start_index + 3].y = cur_font.text_right_bottom[c_].y;
					UVs[start_index + 0].y = cur_font.text_right_bottom[c_].y;
					UVs[start_index + 1].y = cur_font.text_left_top[c_].y;
					
					quadIndex++;
					
				}
				position.x += cur_font.text_advance[c_] * scale * 2;
			}
			
			
			// The width test measures from the computed start, orig_x, while the scaling pivots on
			// the caller's position, orig_pos.
			if(width_limit>0)
			{
				if(position.x - orig_x > width_limit)
				{
					float width = position.x-orig_x;
					float dsize = width_limit/width;
					
					float dsize_y = Mathf.Max(dsize, y_scale);
					PreviousQuadsScale(qi_tracker,orig_pos,dsize,dsize_y);
				}
			}
		}
		#endregion
	}
}
