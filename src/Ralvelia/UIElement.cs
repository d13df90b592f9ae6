/*
 * Holds one screen element, such as a menu, the in-game score panel or a popup, and draws it
 * through the RGame it was built with. Create sets the type, position and strings, then Initialize
 * resets the animation state. Each frame, Update moves alpha toward 1 or 0, runs the type's timers
 * and clears alive once a requested fade-out ends. Draw then hands off to the layout method for
 * the type. Most layouts slide in and out by an offset derived from alpha, and are built from
 * shared helpers for boxes, labels, strings and buttons. Buttons are hit-tested against
 * game.mouse_position as they are drawn, writing the hovered id into game.mouse_menu_selection,
 * and they light up when game.menu_selection matches their id.
 */
using UnityEngine;

namespace Ralvelia
{
public class UIElement
{
	//	Sizing vars
	public const float sz2 = 13.500001f;
	public const float spc2 = 13.500001f;
	
	/// <summary>
	/// Layout unit for menus: most positions and sizes below are multiples of UIGRID_SZ (45) or its
	/// half UIGRID_SZH (22.5). GMGRID_SZ is two units and spaces block previews and color buttons.
	/// </summary>
	public const float UIGRID_SZ = 45f;
	public const float UIGRID_SZH = 22.5f;
	public const float GMGRID_SZ = 90f;
	public const float GMGRID_SZH = 45f;
	
	/// <summary>
	/// Multipliers applied to the caller's scale before game.DrawMonoString, so a small string at
	/// scale 1 is half the size of a large one.
	/// </summary>
	public const float LARGE_STRING = 1f;
	public const float SMALL_STRING = 0.5f;
	
	//	Game object
	private RGame game;
	
	//	Element data
	public int			element_num;
	/// <summary>
	/// type chooses the per-type timers in Initialize and Update and the layout method that Draw
	/// calls.
	/// </summary>
	public UIElementType	type;
	public int			sort;
	/// <summary>
	/// alive is false from construction until Create, and Update turns it off once a fade-out
	/// requested by FadeAndDie reaches zero alpha.
	/// </summary>
	public bool			alive;
	public bool			menu;
	public Vector2		position;
	public float		rotation;
	/// <summary>
	/// alpha runs from 0 to 1 and also drives the slide animation in Appear and AppearRev, not only
	/// opacity.
	/// </summary>
	public float		alpha;
	public int			owner;
	public bool			fade_in;
	public bool			fade_die;
	public float		fade_speed;
	/// <summary>
	/// anim_state is a phase wrapped to [0, TAU) and anim_state2 is its sine mapped to [0, 1].
	/// anim_state3 counts down to 0 and delays achievement popups; anim_state4 is the achievement
	/// flash strength.
	/// </summary>
	public float		anim_state;
	public float		anim_state2;
	public float		anim_state3;
	public float		anim_state4;
	/// <summary>
	/// What the five strings mean depends on type; the score popup, for example, reads
	/// display_string as the total and the other four as its breakdown.
	/// </summary>
	public string		display_string;
	public string		display_string2;
	public string		display_string3;
	public string		display_string4;
	public string		display_string5;
	public float		shdw_offset = 1f;
	public bool			unlocked;
	/// <summary>
	/// Seconds left before the element starts fading out by itself; -1, or any value not above 0,
	/// means it stays until told to go.
	/// </summary>
	public float		death_timer;
	/// <summary>
	/// While true on an achievement popup, the glow follows alpha and a sound plays once alpha gets
	/// near 1.
	/// </summary>
	public bool			flash;
	public bool			special1;
	public bool			special2;
	/// <summary>
	/// counter1 holds the reward kind for a bonus popup; DrawPopupBonus compares it with
	/// CELL_REWARD.BOMB.
	/// </summary>
	public int			counter1;
	public int			counter2;

	//For creation with a string... seems redundant.
	public void  Create ( Vector2 pos, int e_num, int s, UIElementType ut,int o, string s1)
	{
		// The base Create blanks every display string, so the string has to be assigned after this
		// call, not before.
		Create(pos, e_num, s, ut,o);
		display_string = s1;
	}
	
	//For creation with a counter... seems redundant.
	public void  Create ( Vector2 pos, int e_num, int s, UIElementType ut,int o, int c1)
	{
		// Initialize, run inside the base Create, sets counter1 to 0, so the counter is stored
		// only after it returns.
		Create(pos, e_num, s, ut,o);
		counter1 = c1;
	}
	
	public void  Create ( Vector2 pos, int e_num, int s, UIElementType ut,int o, string s1, string s2)
	{
		Create(pos, e_num, s, ut,o);
		display_string = s1;
		display_string2 = s2;
	}
	
	public void  Create ( Vector2 pos, int e_num, int s, UIElementType ut,int o, string s1, string s2, string s3, string s4, string s5)
	{
		// Fills all five strings, the form that DrawPopupScore reads.
		Create(pos, e_num, s, ut,o);
		display_string = s1;
		display_string2 = s2;
		display_string3 = s3;
		display_string4 = s4;
		display_string5 = s5;
	}
	
	//	Capture a reference to the game
	public UIElement (RGame g)
	{
		game = g;
		// The element stays inactive until one of the Create overloads is called.
		alive = false;
	}

	//	Initialize everything to "new"
	public void Create(Vector2 pos, int e_num, int s, UIElementType ut, int o)
	{
		// Type must be set before Initialize runs, because Initialize picks the death timer from
		// it.
		position = pos;
		type = ut;
		element_num = e_num;
		sort = s;
		display_string = string.Empty;
		display_string2 = string.Empty;
		display_string3 = string.Empty;
		display_string4 = string.Empty;
		display_string5 = string.Empty;
		owner = o;
		// Initialize leaves position, type, owner and the strings alone, so it can also restart an
		// element's animation with its current content.
		Initialize();
	}
	
	public void Initialize()
	{
		alive = true;
		menu = false;
		unlocked = true;
		// Starting at alpha 0 with fade_in set makes every element fade and slide in from its
		// Appear offset.
		alpha = 0;
		fade_in = true;
		fade_die = false;
		flash = false;
		special1 = false;
		special2 = false;
		counter1 = 0;
		counter2 = 0;
		fade_speed = 2f;
		anim_state = 0;
		anim_state2 = 0;
		anim_state3 = 0;
		anim_state4 = 0;
		rotation = 0;
		// Only the three popup types below get an automatic lifetime; every other type keeps -1
		// and remains until FadeAndDie is called.
		death_timer = -1;
		
		switch (type)
		{
		case UIElementType.POPUP_SCORE: death_timer = 3f; break;
		case UIElementType.POPUP_SPAWNS: death_timer = 6f; break;
		case UIElementType.POPUP_GAMEOVER: death_timer = 15f; break;
		default: break;
		}
	}
	
	public void Update()
	{
		if (fade_in)
		{
			// Alpha changes at fade_speed per unit of frame time. With fade_speed 2 and a frame
			// time of 0.02, alpha rises 0.04 per frame and a full fade takes 25 frames.
			if (alpha < 1) alpha = Mathf.Min(1, alpha + fade_speed * RGame.FRAMETIME_ACTUAL);
		}
		else
		{
			// The element is marked dead only after alpha has fully reached 0, so the slide-out
			// finishes drawing before alive turns false.
			if (alpha > 0) alpha = Mathf.Max(0, alpha - fade_speed * RGame.FRAMETIME_ACTUAL);
			else if (fade_die && alive) alive = false;
		}		
		
		switch (type)
		{
		case UIElementType.POPUP_ACHIEVEMENT:
			// While the delay in anim_state3 runs, alpha is forced to 0 every frame. This hides
			// the popup and holds back the fade-in, the flash and the death timer until the delay
			// ends.
			if (anim_state3 > 0)
			{
				alpha = 0f;
				anim_state3 = Mathf.Max(0, anim_state3 - RGame.FRAMETIME_ACTUAL);
			}
			else
			{
				if (flash)
				{
					// Checking 0.99 rather than exactly 1 still catches the frame where Mathf.Min
					// caps alpha at 1. Clearing flash at once keeps the cue from repeating.
					if (alpha >= 0.99f) 
					{
						flash = false;
						game.audio.PlayCue(ACCues.COLOR_SELECT, 1f, 0, false);
					}
				}
				// The phase advances 0.1 per frame-time ratio and wraps at TAU so it never grows
				// large; anim_state2 then swings smoothly between 0 and 1.
				anim_state = (anim_state + 0.1f*RGame.FRAMETIME_RATIO)%RGlobal.TAU;
				anim_state2 = 0.5f + 0.5f * Mathf.Sin(anim_state);
				// While flashing, the glow is the cube of alpha: at alpha 0.5 it is 0.125, so it
				// brightens sharply near the end of the fade-in. Afterwards it drops by 0.5 per
				// unit of frame time, taking two to vanish from full strength.
				if (flash) anim_state4 = alpha*alpha*alpha;
				else anim_state4 = Mathf.Max(0, anim_state4 - RGame.FRAMETIME_ACTUAL*0.5f);
				
				if (death_timer > 0)
				{
					// The timer is clamped at 0, so FadeAndDie runs on the frame it runs out.
					// Later frames skip this block because the value is no longer above 0.
					death_timer = Mathf.Max(0, death_timer -= RGame.FRAMETIME_ACTUAL);
					if (death_timer <= 0)
					{
						FadeAndDie();
					}
				}
			}
			break;
			
		default:
			// Same phase animation as the achievement case, but here anim_state3 only counts down
			// and has no effect on alpha.
			anim_state = (anim_state + 0.1f*RGame.FRAMETIME_RATIO)%RGlobal.TAU;
			anim_state2 = 0.5f + Mathf.Sin(anim_state)*0.5f;
			anim_state3 = Mathf.Max(0, anim_state3 - RGame.FRAMETIME_ACTUAL);
			
			if (death_timer > 0)
			{
				death_timer = Mathf.Max(0, death_timer -= RGame.FRAMETIME_ACTUAL);
				if (death_timer <= 0)
				{
					FadeAndDie();
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Clearing fade_in starts the fade-out in Update, and fade_die makes Update clear alive once
	/// alpha hits 0. Without fade_die the element would fade out but stay alive.
	/// </summary>
	public void FadeAndDie()
	{
		fade_die = true;
		fade_in = false;
	}
	
	public void Draw()
	{
		// Invisible elements are skipped, so a freshly created element is not drawn until Update
		// has raised its alpha above 0. Types not listed below draw nothing.
		if (alpha <= 0) return;
		
		switch (type)
		{
		case UIElementType.MAIN_MENU: DrawMainMenu(); break;
		case UIElementType.PAUSE: DrawPause(); break;
		case UIElementType.GAME_SCORE: DrawGameScore(); break;
		case UIElementType.POPUP_ACHIEVEMENT: DrawPopupAchievement(); break;
		case UIElementType.POPUP_SCORE: DrawPopupScore(); break;
		case UIElementType.POPUP_GAMEOVER: DrawPopupGameOver(); break;
		case UIElementType.POPUP_SPAWNS: DrawPopupSpawns(); break;
		case UIElementType.TITLE: DrawTitle(); break;
		case UIElementType.GAMEOVER: DrawGameOver(); break;
		case UIElementType.ADVANCED: DrawAdvanced(); break;
		case UIElementType.OPTIONS: DrawOptions(); break;
		case UIElementType.MORE_GAMES: DrawMoreGames(); break;
		case UIElementType.POPUP_BONUS: DrawPopupBonus(); break;
		case UIElementType.ACHIEVEMENTS: DrawAchievements(); break;
		case UIElementType.HIGH_SCORES: DrawHighScores(); break;
		case UIElementType.HOW_TO_PLAY: DrawHowToPlay(); break;
		case UIElementType.RATE_GAME: DrawRateGame(); break;
		case UIElementType.PURCHASE_GAME: DrawPurchaseGame(); break;
		}
	}
	
	public void DrawGameOver()
	{
		// pos steps through the panel row by row, while v2 adds the slide offset, scaled by
		// RGame.DOWNSCREEN, to every draw so the whole screen moves as one.
		Vector2 pos = position;
		Vector2 v2 = Vector2.up * AppearRev() * RGame.DOWNSCREEN;

		DrawMenuFrame(pos+v2);
		
		// Moves 450 - 67.5 = 382.5 from the center to the title row, the same row the other
		// full-screen menus use.
		pos.y -= 450-67.5f;
		DrawSimpleLabelFade2(pos+v2, "BEST SCORE", game.HighScoreName(0), 4.5f);
		pos.y += 67.5f;

		// Four stacked bars make the banner: a dark shadow offset 3, the background bar, a second
		// shadow, then the colored bar under the text. The last argument picks the texture.
		DrawWideBox(pos+v2 + Vector2.up*3f, 3.925f, 1.15f, game.C_black, 0.55f, 54);
		DrawWideBox(pos+v2, 3.925f, 0.9f, game.C_ui_bg0a, 1f, 50);
		DrawWideBox(pos+v2 + Vector2.up*3f, 3.925f, 0.8f, game.C_black, 0.45f, 54);
		DrawWideBox(pos+v2, 3.925f, 0.6f, game.BaseColor0(0), 1f, 72);
		DrawStringLargeShadow("GAME OVER", pos+v2, 0.9f, StringOffset.CENTER, game.C_ui_bg0a);

		// Steps 2.5 units (112.5) further along y to the final-score banner and its frame.
		pos.y += 2.5f*UIGRID_SZ;
		DrawOffsetFrame(pos+v2, 3.7f, 9f, 8.65f, 0.28f);

		DrawWideBox(pos+v2 + Vector2.up*3f, 3.925f, 0.8f, game.C_black, 0.45f, 54);
		
		DrawWideBox(pos+v2, 3.925f, 0.6f, game.BaseColor0(0), 1f, 72);

		DrawStringLargeShadow(game.score.ToString(), pos+v2, 0.9f, StringOffset.CENTER, game.C_ui_bg0a);
		
		pos.y += 67.5f;
		DrawSimpleLabelGray2(pos+v2, "SWYPES", game.moves.ToString(), 4.25f);
		
		pos.y += 45f;
		DrawSimpleLabelGray2(pos+v2, "BEST", "+" + game.best_move_score.ToString(), 4.25f);
		
		// From here on, rows are placed relative to the center instead of accumulated, so the grid
		// preview and buttons stay put if rows above change.
		pos.y = position.y + 0.4f*UIGRID_SZ;
		DrawMiniGrid(pos+v2, true);

		pos.y = position.y + 6*UIGRID_SZH;
		// Ids 0, 1 and 10 are what game.mouse_menu_selection receives when the pointer is over
		// each of these buttons.
		SelectAndDrawTextButton(pos+v2, "TWEET SCORE", 9f, 0, false);
		
		pos.y = position.y +10*UIGRID_SZH;
		SelectAndDrawTextButton(pos+v2, "PLAY AGAIN", 9f, 1, false);
		
		pos.y = position.y +14*UIGRID_SZH;
		SelectAndDrawTextButton(pos+v2, "MAIN MENU", 9f, 10, false);
	}	
	
	public void DrawTitle()
	{
		Vector2 pos = position;
		// The title moves along y by AppearRev() times -200, so it sits at position only when that
		// value is 0.
		pos.y += AppearRev()*-200f;

		Color c = game.BaseColor0(0);
		// The same sprite is drawn twice: a background-colored copy on texture 62 and a
		// base-colored one on 63. The background pick follows the dark-background option.
		game.DrawSpriteUIRotated(pos, 0.27f, 0.27f, 0f,
			(!game.opt_dark_bg?game.C_ui_bg0b:game.C_ui_bg1), 1f, 62, EdgeFade.NONE);
		game.DrawSpriteUIRotated(pos, 0.27f, 0.27f, 0f,
			c, 1f, 63, EdgeFade.NONE);
	}

	public void DrawGameScore()
	{
		Vector2 pos = position;
		pos.y = position.y - 8*UIGRID_SZ;
		Vector2 v2 = Vector2.up * AppearRev()*RGame.DOWNSCREEN;
		// Sharing the slide offset with the game lets the play grid move together with this panel.
		game.grid_center = v2.y;
		Color c = game.C_ui_bg0a;
		// flash_score blends the score bar from BaseColor0 toward BaseColor2; at 0.5 it sits
		// halfway between them.
		Color c2 = Color.Lerp(game.BaseColor0(0), game.BaseColor2(0), game.flash_score);
		
		// The best score is right-aligned 4.75 units right of center and 1.125 units from the
		// banner.
		DrawStringSmall(game.HighScoreName(0), pos+v2 + Vector2.right*(4.75f*UIGRID_SZ) - Vector2.up*1.125f*UIGRID_SZ, 0.75f, 
			StringOffset.RIGHT, game.C_ui_bg1);
		
		DrawWideBox(pos+v2 + Vector2.up*3f, 4f, 1.15f, game.C_black, 0.55f, 54);
		DrawWideBox(pos+v2, 4f, 0.9f, c, 1f, 50);
		DrawWideBox(pos+v2 + Vector2.up*3f, 4f, 0.8f, game.C_black, 0.45f, 54);
		DrawWideBox(pos+v2, 4f, 0.6f, c2, 1f, 72);

		DrawStringLargeShadow(game.score.ToString(), pos+v2, 1f, StringOffset.CENTER, c);
		
		pos.y += 1.5f*UIGRID_SZ;
		DrawWideBox(pos+v2, 4.5f, 0.35f, game.C_ui_bg0a, 1f, 48);
		DrawStringSmall("SWYPES", pos+v2 - Vector2.right*(4.75f*UIGRID_SZ), 1.1f, StringOffset.LEFT, game.C_ui_bg2);
		DrawStringSmall(game.moves.ToString(), pos+v2 + Vector2.right*(4.75f*UIGRID_SZ), 1.1f, StringOffset.RIGHT, game.C_ui_bg2);
		
		pos.y += 0.75f*UIGRID_SZ;
		DrawWideBox(pos+v2, 4.5f, 0.35f, game.C_ui_bg0a, 1f, 48);
		DrawStringSmall("BEST", pos+v2 - Vector2.right*(4.75f*UIGRID_SZ), 1.1f, StringOffset.LEFT, game.C_ui_bg2);
		DrawStringSmall("+" + game.best_move_score.ToString(), pos+v2 + Vector2.right*(4.75f*UIGRID_SZ), 1.1f, StringOffset.RIGHT, game.C_ui_bg2);
		
		pos.y = position.y + 6f*UIGRID_SZ;
		
		DrawNextList(pos + v2 - Vector2.right*0f);
		
		pos.y+= 1.25f*UIGRID_SZ;
		// The id is RUI.RELEASE_PAUSE, so hovering this button selects the pause action.
		SelectAndDrawTextButton(pos + v2 + Vector2.right*0f, "MENU", 6.5f, RUI.RELEASE_PAUSE, false);	
	}

	public void DrawNextList(Vector2 pos)
	{
		Vector2 v2;
		
		// Centers the slots. With 3 spawns, startpos is -1 and slots land at -45, 0 and 45; with 4
		// it is -1.5, spanning -67.5 to 67.5.
		float startpos = (RGame.GRID_SPAWNS-1f)*-0.5f;
		for (int i = 0; i < RGame.GRID_SPAWNS; i++)
		{
			v2 = pos + Vector2.right * ((startpos + i)*UIGRID_SZ);
			DrawGridQuad(v2, 0.45f, 0.45f, game.C_ui_bg0b, 1f, 48);
			DrawGridQuad(v2, 0.45f, 0.45f, game.C_ui_bg1, 1f, 48);
			
			// Sizes up to 1 draw a filled square of 0.3 * size units, so 0.5 gives 6.75. A size of
			// 0 draws nothing visible and also skips the gray-mode ring.
			if (game.next_size[i] <= 1f)
			{
				float txsz = 0.3f * game.next_size[i] * UIGRID_SZ;
				game.DrawQuadUI(v2, txsz, txsz, game.BaseColor0(game.next_color[i]), 1f, 72, EdgeFade.NONE);
				if (game.force_gray)
				{
					if (txsz > 0)
                    {
                        game.DrawRingBox(v2, txsz + 5f, txsz + 5f, 5f * game.pulse_out2, game.BaseColor0(game.next_color[i]), 1f, 50);
                    }
				}
			}
			else
			{
				// Sizes above 1 switch to a ring whose square grows slightly while its thickness
				// shrinks. At 1.5 the square is (0.25 + 0.075) * 45 = 14.625 and the ring (2 -
				// 1.5) * 22.5 = 11.25; at 2 the thickness reaches 0.
				float txsz = (0.25f + 0.05f*game.next_size[i]) * UIGRID_SZ;
				float ringsz = (2 - game.next_size[i]) * UIGRID_SZH;
				game.DrawRingBox(v2, txsz, txsz, ringsz, game.BaseColor0(game.next_color[i]), 1f, 50);
			}
		}		
	}

	//	Swype into view
	public float Appear()
	{
		// Squares the Coserp result of 1 - alpha, so the offset depends only on how far alpha is
		// from 1 and is never negative before the sign is applied. While fading out the sign
		// flips, so popups leave on the side opposite to where they entered.
		if (fade_in)
			return Mathfx.Coserp(0f, 1f, 1 - alpha) * Mathfx.Coserp(0f, 1f, 1 - alpha);
		else
			return  - Mathfx.Coserp(0f, 1f, 1 - alpha) * Mathfx.Coserp(0f, 1f, 1 - alpha);
	}
	
	//	Swype into view reverse
	public float AppearRev()
	{
		// Unlike Appear, both branches return the same non-negative value, so screens using this
		// leave in the direction they arrived from.
		if (fade_in)
			return Mathfx.Coserp(0f, 1f, 1 - alpha) * Mathfx.Coserp(0f, 1f, 1 - alpha);
		else
			return Mathfx.Coserp(0f, 1f, 1 - alpha) * Mathfx.Coserp(0f, 1f, 1 - alpha);
	}
	
	public void DrawPopupSpawns()
	{
		Vector2 pos = position;
		Vector2 offpos = Vector2.zero;
		// Popups slide sideways by 600 times Appear, coming in from one side and leaving by the
		// other.
		offpos.x = Appear() * 600f;
		DrawWideBox(pos + offpos + Vector2.up*3f, 4f, 1.05f, game.C_black, 0.5f, 54);
		DrawWideBox(pos + offpos, 4f, 0.85f, game.C_ui_bg0b, 1f, 50);
		DrawWideBox(pos + offpos, 4f, 0.79f, game.C_ui_bg1, 1f, 49);
		// The spawn count is read from RGame.GRID_SPAWNS at draw time, not stored on the element.
		DrawStringSmallShadow("SPAWNS = " + RGame.GRID_SPAWNS.ToString(), pos + offpos - Vector2.up*12f, 1.25f, StringOffset.CENTER, game.BaseColor1(0));
		DrawStringSmall("DIFFICULTY INCREASED", pos + offpos + Vector2.up*15f, 0.75f, StringOffset.CENTER, game.C_ui_bg2);
	}	

	public void DrawPopupGameOver()
	{
		Vector2 pos = position;
		Vector2 offpos = Vector2.zero;
		offpos.x = Appear() * 600f;
		DrawWideBox(pos + offpos + Vector2.up*3f, 4f, 0.81f, game.C_black, 0.5f, 54);
		DrawWideBox(pos + offpos, 4f, 0.65f, game.C_ui_bg1, 1f, 50);
		DrawWideBox(pos + offpos, 4f, 0.59f, game.C_ui_bg0b, 1f, 49);
		DrawStringLargeShadow("GAME OVER", pos + offpos, 0.9f, StringOffset.CENTER, game.BaseColor2(0));
	}	

	public void DrawPopupScore()
	{
		Vector2 pos = position;
		Vector2 offpos = Vector2.zero;
		offpos.x = Appear() * 600f;
		// Heights 1.58, 1.26 and 1.20 layer a shadow, a border and the fill. The rows below then
		// step -36, then +26, +22 and +22 along y.
		DrawWideBox(pos + offpos + Vector2.up*3f, 4f, 1.58f, game.C_black, 0.5f, 54);
		DrawWideBox(pos + offpos, 4f, 1.26f, game.C_ui_bg0b, 1f, 50);
		DrawWideBox(pos + offpos, 4f, 1.20f, game.BaseColor1(0), 1f, 49);

		Color c = game.C_ui_bg0b;
		pos.y -= 36f;
		DrawWideBox(pos + offpos, 4.8f, 0.3f, game.BaseColor0(0), 1f, 50);
		// The total is display_string; blocks use display_string2, the bracketed count
		// display_string5, matches display_string3 and bonus display_string4. The "+" signs are
		// added here, not by the caller.
		DrawStringLarge("SWYPE SCORE", pos + offpos - Vector2.right*(4.75f*UIGRID_SZ), 0.5f, StringOffset.LEFT, c, false);
		DrawStringLarge(display_string, pos + offpos + Vector2.right*(4.75f*UIGRID_SZ), 0.5f, StringOffset.RIGHT, c, false);
		
		pos.y += 26f;
		c = game.BaseColor0(0);
		DrawStringSmall("BLOCKS", pos + offpos - Vector2.right*(4.75f*UIGRID_SZ), 0.75f, StringOffset.LEFT, c);
		DrawStringSmall("+" + display_string2, pos + offpos + Vector2.right*(4.75f*UIGRID_SZ), 0.75f, StringOffset.RIGHT, c);

		pos.y += 22f;
		DrawStringSmall("MATCHES [" + display_string5 + "]", pos + offpos - Vector2.right*(4.75f*UIGRID_SZ), 0.75f, StringOffset.LEFT, c);
		DrawStringSmall("+" + display_string3, pos + offpos + Vector2.right*(4.75f*UIGRID_SZ), 0.75f, StringOffset.RIGHT, c);
		
		pos.y += 22f;
		DrawStringSmall("BONUS", pos + offpos - Vector2.right*(4.75f*UIGRID_SZ), 0.75f, StringOffset.LEFT, c);
		DrawStringSmall("+" + display_string4, pos + offpos + Vector2.right*(4.75f*UIGRID_SZ), 0.75f, StringOffset.RIGHT, c);
	}	

	public void DrawPopupAchievement()
	{
		Vector2 pos = position;
		Vector2 offpos = Vector2.zero;
		// This popup slides along y, by AppearRev times -200, instead of sideways.
		offpos.y = AppearRev() * -200f;
		DrawWideBox(pos + offpos + Vector2.up*3f, 5f, 1.05f, game.C_black, 0.5f, 54);
		DrawWideBox(pos + offpos, 5f, 0.85f, game.BaseColor0(0), 1f, 50);
		// The glow is drawn only while anim_state4 is above 0, at up to 0.8 alpha.
		if (anim_state4 > 0)
		{
			DrawWideBox(pos + offpos, 5f, 1.2f, game.BaseColor5(0), anim_state4*0.8f, 54);
		}
		DrawWideBox(pos + offpos, 5f, 0.79f, game.C_ui_bg0b, 1f, 49);
		DrawStringSmallShadow("GOAL COMPLETE!", pos + offpos - Vector2.up*12f, 1.25f, StringOffset.CENTER, game.C_ui_bg0b);
		DrawStringSmall(display_string, pos + offpos + Vector2.up*15f, 0.75f, StringOffset.CENTER, game.C_ui_bg2);
	}	
	
	public void DrawStatTitle(Vector2 pos, string s1)
	{
		// Two overlapping bars, the second slightly smaller, give the title a thin C_ui_hi1 edge.
		DrawWideBox(pos, 3.3f, 0.25f, game.C_ui_hi1, 1f, 50);
		DrawWideBox(pos, 3.27f, 0.2f, game.C_ui_fg0, 1f, 50);
		DrawStringSmall(s1, pos, 1f,
			StringOffset.CENTER, game.C_ui_hi4);
	}
	
	public void DrawStat(Vector2 pos, string s1, string s2)
	{
		DrawWideBox(pos, 3.3f, 0.23f, game.C_ui_hi1, 1f, 50);
		// Text sits 7 half-units (157.5) either side of center, inside the 3.3-unit bar.
		DrawStringSmall(s1, pos - Vector2.right*UIGRID_SZH*7f, 1f,
			StringOffset.LEFT, game.C_ui_bg3);
		DrawStringSmall(s2, pos + Vector2.right*UIGRID_SZH*7f, 1f,
			StringOffset.RIGHT, game.C_ui_bg2);
	}
	
	public void DrawAdvanced()
	{
		Vector2 pos = position;
		Vector2 v2 = Vector2.up * AppearRev() * RGame.DOWNSCREEN;

		DrawMenuFrame(pos+v2);
		
		pos.y -= 450-67.5f;
		DrawSimpleLabel(pos+v2, "ADVANCED OPTIONS", 4.5f);
		
		pos.y += 4f*UIGRID_SZ;
		// Rows report ids 0, 1 and 2 when hovered, and their value text comes from game.OnOffName.
		DrawBasicOption2(pos+v2, "REDUCE SHAKE", game.OnOffName(game.opt_reduce_shake), 0);
		
		pos.y += 3.5f*UIGRID_SZ;
		DrawBasicOption2(pos+v2, "FAST ANIMS", game.OnOffName(game.opt_fast_anim), 1);
		
		pos.y += 3.5f*UIGRID_SZ;
		DrawBasicOption2(pos+v2, "POWER SAVE", game.OnOffName(game.opt_power_save), 2);
		
		pos.y = position.y + 14f*UIGRID_SZH;
		SelectAndDrawTextButton(pos+v2, "OPTIONS", 9f, 10, false);
	}	

	public void DrawOptions()
	{
		Vector2 pos = position;
		Vector2 v2 = Vector2.up * AppearRev() * RGame.DOWNSCREEN;

		DrawMenuFrame(pos+v2);
		
		pos.y -= 450-67.5f;
		DrawSimpleLabel(pos+v2, "OPTIONS", 4.5f);
		
		pos.y += 1.0f*UIGRID_SZ;
		SelectAndDrawTextButton(pos+v2, "HOW TO PLAY", 9f, 0, false);
		
		pos.y += 2.25f*UIGRID_SZ;
		// Options and pause share the same audio and color-scheme block; here the sound rows are
		// placed 2.25 and then 3 units apart.
		DrawBasicOption(pos+v2, "SOUND FX", game.VolumeName(game.opt_sfx_volume), RUI.RELEASE_SFX, false);
		
		pos.y += 3f*UIGRID_SZ;
		DrawBasicOption(pos+v2, "MUSIC", game.VolumeName(game.opt_music_volume), RUI.RELEASE_MUSIC, true);
		
		pos.y += 1.5f*UIGRID_SZ;
		// The mini buttons sit 1.6 units either side of the row and show a selection bar when
		// their track or background is active.
		SelectAndDrawMiniButton(pos+v2 - Vector2.right*1.6f*UIGRID_SZ, "FIRE", RUI.RELEASE_MUSIC_1, game.opt_music_track == 1);
		SelectAndDrawMiniButton(pos+v2 + Vector2.right*1.6f*UIGRID_SZ, "ICE", RUI.RELEASE_MUSIC_2, game.opt_music_track == 2);
		
		pos.y += 3.5f*UIGRID_SZ;
		DrawBlock(pos+v2, 6f, 3.5f);
		DrawSimpleLabel(pos+v2 - Vector2.up*1.75f*UIGRID_SZ, "COLOR SCHEME", 3f);

		// Color buttons form two rows of three. GMGRID_SZ*(1-i) and GMGRID_SZ*(4-i) both give -90,
		// 0 and 90, and the second row is 1.125 units further along y.
		pos.y -= 0.875f*UIGRID_SZ;
		for (int i = 0; i < 3; i++)
		{
			SelectAndDraw2ColorButton(pos+v2 - Vector2.right*GMGRID_SZ*(1-i), i);
		}
		
		pos.y += 1.125f*UIGRID_SZ;
		for (int i = 3; i < 6; i++)
		{
			SelectAndDraw2ColorButton(pos+v2 - Vector2.right*GMGRID_SZ*(4-i), i);
		}

		pos.y += 1.25f*UIGRID_SZ;
		SelectAndDrawMiniButton(pos+v2 - Vector2.right*1.6f*UIGRID_SZ, "LIGHT", RUI.RELEASE_BG_LIGHT, !game.opt_dark_bg);
		SelectAndDrawMiniButton(pos+v2 + Vector2.right*1.6f*UIGRID_SZ, "DARK", RUI.RELEASE_BG_DARK, game.opt_dark_bg);
		
		pos.y = position.y + 14f*UIGRID_SZH;
		SelectAndDrawTextButton(pos+v2, "MAIN MENU", 9f, RUI.RELEASE_MAIN_MENU, false);
		pos.y -= 1.25f*UIGRID_SZ;
		// ADVANCED sits 1.25 units before MAIN MENU and reports id 20.
		SelectAndDrawTextButton(pos+v2, "ADVANCED", 9f, 20, false);
	}	
	
	public void DrawAchievements()
	{
		Vector2 pos = position;
		Vector2 v2 = Vector2.up * AppearRev() * RGame.DOWNSCREEN;

		DrawMenuFrame(pos+v2);
		
		pos.y -= 450-67.5f;
		DrawSimpleLabel(pos+v2, "STATS", 4.5f);
		
		pos.y += 0.75f*UIGRID_SZ;
		
		// Exactly ten entries are read from the achievement arrays, matching the "/10" shown on
		// the main menu.
		for (int i = 0; i < 10; i++)
		{
			// Completed goals show the name and value in the base color. Open goals put the target
			// to the right of the name and the current value on a plain line after it.
			if (game.achievements.achieve_complete[i])
			{
				DrawSimpleLabelColor(pos+v2, 
					game.achievements.achieve_names[i], 
					4.5f);
				
				pos.y += 0.89f*UIGRID_SZH;
					DrawSimpleLabelPlainColor2(pos+v2, string.Empty, 
						game.achievements.achieve_value[i].ToString(), 4.5f);
			}
			else
			{
				DrawSimpleLabelColor2(pos+v2, 
					game.achievements.achieve_names[i], 
					game.achievements.achieve_goal[i].ToString(), 
					4.5f);
				
				pos.y += 0.89f*UIGRID_SZH;
					DrawSimpleLabelPlain2(pos+v2, string.Empty, 
						game.achievements.achieve_value[i].ToString(), 4.5f);
			}
			
			// Each entry advances 0.89 + 1.61 = 2.5 half-units, 56.25 in all.
			pos.y += 1.61f*UIGRID_SZH;
		}
		
		pos.y = position.y + 14f*UIGRID_SZH;
		SelectAndDrawTextButton(pos+v2, "MAIN MENU", 9f, 10, false);
		
		pos.y -= 1.25f*UIGRID_SZ;
		if (GameServices.ShowServiceButtons())
		{
			// The service button is drawn faded, and so not hit-tested, while game services are
			// inactive. Names longer than 10 characters shrink to 0.85 scale.
			SelectAndDrawTextButton(pos+v2, GameServices.ServiceName(), 9f, 0, 
				!GameServices.GameServicesActive(), false, GameServices.ServiceName().Length <= 10? 1f:0.85f);
		}
		
		pos.y -= 1.0f*UIGRID_SZ;
		// Color schemes unlock by completed goal count, as SelectAndDraw2ColorButton checks. The
		// hint text changes once 4 or more goals are done.
		DrawSimpleLabelFade(pos+v2, game.achievements.GetAchievementCount()< 4?
			"GOALS UNLOCK COLORS" : "COLORS UNLOCKED", 4.5f);
	}
				
	public void DrawHighScores()
	{
		Vector2 pos = position;
		Vector2 v2 = Vector2.up * AppearRev() * RGame.DOWNSCREEN;

		DrawMenuFrame(pos+v2);
		
		pos.y -= 450-67.5f;
		DrawSimpleLabel(pos+v2, "BEST SCORES", 4.5f);
		
		pos.y += 0.75f*UIGRID_SZ;
		for (int i = 0; i < RGame.NUM_SCORES; i++)
		{
			// The top score always uses the colored style. Later slots are gray when
			// HighScoreNonZero reports a score and faded otherwise.
			if (i == 0)
			{
				DrawSimpleLabelColor2(pos+v2, string.Empty, game.HighScoreName(i), 4.5f);
			}
			else if (game.HighScoreNonZero(i))
			{
				DrawSimpleLabelGray2(pos+v2, string.Empty, game.HighScoreName(i), 4.5f);
			}
			else
			{
				DrawSimpleLabelFade2(pos+v2, string.Empty, game.HighScoreName(i), 4.5f);
			}
			
			pos.y += 0.6f*UIGRID_SZ;
		}
		
		pos.y += 0.25f*UIGRID_SZ;
		DrawSimpleLabel(pos+v2, "BEST SWYPES", 4.5f);
		
		pos.y += 0.75f*UIGRID_SZ;
		for (int i = 0; i < RGame.NUM_MOVES; i++)
		{
			if (game.HighMoveNonZero(i))
			{
				DrawSimpleLabelGray2(pos+v2, string.Empty, game.HighMoveName(i), 4.5f);
			}
			else
			{
				DrawSimpleLabelFade2(pos+v2, string.Empty, game.HighMoveName(i), 4.5f);
			}
			
			pos.y += 0.6f*UIGRID_SZ;
		}
		
		pos.y = position.y + 14f*UIGRID_SZH;
		SelectAndDrawTextButton(pos+v2, "MAIN MENU", 9f, 10, false);
		
		pos.y -= 1.25f*UIGRID_SZ;
		if (GameServices.ShowServiceButtons())
		{
			SelectAndDrawTextButton(pos+v2, GameServices.ServiceName(), 9f, 0, 
				!GameServices.GameServicesActive(), false, GameServices.ServiceName().Length <= 10? 1f:0.85f);
		}
	}
	
	public void DrawPopupBonus()
	{
		Vector2 pos = position;
		Vector2 v2 = Vector2.right * Appear() * 600f;
		
		// Any counter1 value other than the bomb reward is shown as the cross block.
		bool bomb = counter1 == (int)CELL_REWARD.BOMB;
		DrawBlock(pos+v2, 8.5f, 5f);
		DrawSimpleLabel(pos+v2 - Vector2.up*2.5f*UIGRID_SZ, "NEW BLOCK TYPE", 4.25f);
		DrawSimpleLabelColor(pos+v2 - Vector2.up*GMGRID_SZ, !bomb ? "4-WAY BLAST" : "COLOR BOMB", 4.25f);
			
		pos.y -= UIGRID_SZH;
		// A throwaway Cell is built only to feed the block preview; c_idx 1 picks the gray colors.
		Cell c = new Cell(game, 0, 0);
		c.type = !bomb ? CellType.CROSS : CellType.BOMB;
		c.c_idx = 1; //	Gray
		game.DrawSoloBlock2(pos+v2, c);

		pos.y += 1.5f*UIGRID_SZ;
		DrawSimpleLabelPlainColor(pos+v2, "MATCH TO DESTROY", 4.25f);
		DrawSimpleLabelPlainColor(pos+v2+Vector2.up*UIGRID_SZH, !bomb ?"ADJACENT BLOCKS" : "SAME COLOR BLOCKS", 4.25f);
		
		pos.y += 1.5f*UIGRID_SZ;
		DrawSimpleLabelFade(pos+v2, "TAP TO CONTINUE", 4.25f);
	}

	public void DrawHowToPlay()
	{
		Vector2 pos = position;
		Vector2 v2 = Vector2.up * AppearRev() * RGame.DOWNSCREEN;

		DrawMenuFrame(pos+v2);
		
		pos.y -= 450-67.5f;
		DrawSimpleLabel(pos+v2, "HOW TO PLAY", 4.5f);
		
		pos.y += 3.0f*UIGRID_SZ;
		DrawBlock(pos+v2, 8.5f, 4f);
		DrawMiniGrid(pos+v2+Vector2.up*0.375f*UIGRID_SZ, false);
		// Two 60-unit squares over the mini grid, a dark copy offset by 2 and a colored one, mark
		// the swipe demo.
		game.DrawQuadUI(pos+v2+Vector2.up*(0.375f*UIGRID_SZ + 2f), 60f, 60f, game.C_black, 0.4f, 68, EdgeFade.NONE);
		game.DrawQuadUI(pos+v2+Vector2.up*0.375f*UIGRID_SZ, 60f, 60f, game.BaseColor2(0), 1f, 68, EdgeFade.NONE);
		
		DrawSimpleLabelGray(pos+v2 - Vector2.up*GMGRID_SZ, "SWYPE TO A SIDE", 4.25f);
		
		pos.y += 4.5f*UIGRID_SZ;
		DrawBlock(pos+v2, 8.5f, 2f);
		DrawSimpleLabelGray(pos+v2 - Vector2.up*UIGRID_SZ, "MATCH 3", 4.25f);
		pos.y += 0.25f*UIGRID_SZ;

		Vector2 posb = Vector2.zero;
		// One Cell is reused for every preview below, with its type and special changed before
		// each draw.
		Cell c = new Cell(game, 0, 0);
		c.type = CellType.NORMAL;
		c.c_idx = 1; //	Gray
		
		for (int i = 0; i < 3; i++)
		{
			posb.x = GMGRID_SZ*(i-1);
			game.DrawSoloBlock2(pos+v2 + posb, c);
		}
		
		pos.y += 4.25f*UIGRID_SZ;
		DrawBlock(pos+v2, 8.5f, 4f);
		DrawSimpleLabelGray(pos+v2 - Vector2.up*GMGRID_SZ, "SPECIAL BLOCKS", 4.25f);
		
		pos.y -= 0.75f*UIGRID_SZ;
		c.special = RUI.SPAWN_FOUR_BLOCK;
		posb.x = GMGRID_SZ*-1f;
		game.DrawSoloBlock2(pos+v2 + posb, c);
		posb.x = 0f;
		game.DrawQuadUI(pos+v2 + posb, 25f, 25f, game.C_ui_bg0, 1f, 49, EdgeFade.NONE);
		game.DrawQuadUI(pos+v2 + posb, 25f, 25f, game.C_ui_bg1, 1f, 67, EdgeFade.NONE);
		// special is reset after each numbered preview so the block drawn next does not carry it.
		c.special = RUI.SPAWN_NORMAL;
		
		c.type = CellType.CROSS;
		posb.x = GMGRID_SZ*1;
		game.DrawSoloBlock2(pos+v2 + posb, c);
		
		pos.y += GMGRID_SZ;
		c.type = CellType.NORMAL;
		c.special = RUI.SPAWN_FIVE_BLOCK;
		posb.x = GMGRID_SZ*-1f;
		game.DrawSoloBlock2(pos+v2 + posb, c);
		posb.x = 0f;
		game.DrawQuadUI(pos+v2 + posb, 25f, 25f, game.C_ui_bg0, 1f, 49, EdgeFade.NONE);
		game.DrawQuadUI(pos+v2 + posb, 25f, 25f, game.C_ui_bg1, 1f, 67, EdgeFade.NONE);
		c.special = RUI.SPAWN_NORMAL;
		
		c.type = CellType.BOMB;
		posb.x = GMGRID_SZ*1;
		game.DrawSoloBlock2(pos+v2 + posb, c);
		
		pos.y = position.y + 14f*UIGRID_SZH;
		// Both labels share button id 10; only the text depends on game.howto_gameplay.
		SelectAndDrawTextButton(pos+v2, !game.howto_gameplay? "OPTIONS" : "READY", 9f, 10, false);
	}

	public void DrawRateGame()
	{
		Vector2 pos = position;
		Vector2 v2 = Vector2.up * AppearRev() * RGame.DOWNSCREEN;

		DrawMenuFrame(pos+v2);
		
		pos.y -= 450-67.5f;
		DrawSimpleLabel(pos+v2, "RATE THE GAME?", 4.5f);
		
		pos.y = position.y;
		DrawBlock(pos+v2, 8.5f, 4f);
		// The two choices report ids 0 and 1 and sit 1.5 units either side of center.
		SelectAndDrawTextButton(pos+v2 - Vector2.up*UIGRID_SZ*1.5f, "RATE IT!", 9f, 0, false);
		SelectAndDrawTextButton(pos+v2 + Vector2.up*UIGRID_SZ*1.5f, "NO THANKS", 9f, 1, false);
	}
	
	public void DrawPurchaseGame()
	{
		Vector2 pos = position;
		Vector2 v2 = Vector2.up * AppearRev() * RGame.DOWNSCREEN;

		DrawMenuFrame(pos+v2);
		
		pos.y -= 450-67.5f;
		DrawSimpleLabel(pos+v2, "TRIAL MODE", 4.5f);
		
		pos.y += 1.5f*UIGRID_SZ;
		DrawSimpleLabelGray(pos+v2, "PURCHASE THE GAME", 4.5f);
		
		pos.y += 1.0f*UIGRID_SZ;
		DrawSimpleLabelGray(pos+v2, "TO KEEP PLAYING", 4.5f);
		
		pos.y = position.y;
		DrawBlock(pos+v2, 8.5f, 4f);
		SelectAndDrawTextButton(pos+v2 - Vector2.up*UIGRID_SZ*1.5f, "PURCHASE", 9f, 0, false);
		SelectAndDrawTextButton(pos+v2 + Vector2.up*UIGRID_SZ*1.5f, "QUIT", 9f, 1, false);
	}

	public void DrawMoreGames()
	{
		Vector2 pos = position;
		Vector2 v2 = Vector2.up * AppearRev() * RGame.DOWNSCREEN;

		DrawMenuFrame(pos+v2);
		
		pos.y -= 450-67.5f;
		DrawSimpleLabel(pos+v2, "MORE RALVELIA", 4.5f);
		
		pos.y += 1.75f*UIGRID_SZ;
		string s;
		// Five entries are listed, 2.5 units (112.5) apart. Coming-soon games are passed as faded,
		// which greys them and skips their hit test.
		for (int i = 0; i < 5; i++)
		{
			DrawBlock(pos+v2, 8.5f, 1.25f);
			s = MoreGames.GetGameName(i).ToUpper();
			// Names of up to 12 characters use text scale 0.85; longer ones use 0.7.
			SelectAndDrawTextButton(pos+v2 - Vector2.up*0.75f*UIGRID_SZH, s, 9f, i, MoreGames.GetIsComingSoon(i), false, s.Length <= 12? 0.85f:0.7f);
			DrawSimpleLabelGray(pos+v2 + Vector2.up*UIGRID_SZH, MoreGames.GetGameGenre(i).ToUpper(), 4.25f);
			
			if (MoreGames.GetGameIsNew(i))
			{
				DrawNewFlash(pos+v2-Vector2.up*0.75f*UIGRID_SZH);
			}
			
			pos.y += 2.5f*UIGRID_SZ;
		}
		
		pos.y = position.y + 14f*UIGRID_SZH;
		SelectAndDrawTextButton(pos+v2, "MAIN MENU", 9f, 10, false);
		pos.y -= 1.75f*UIGRID_SZ;
		SelectAndDrawTextButton(pos+v2, "ALL GAMES", 9f, 9, false);
	}
	
	public void DrawNewFlash(Vector2 pos)
	{
		// The badge sits 22 units from the given point, and its color and glow pulse with
		// game.pulse_out.
		pos.y -= 22f;
		Color c = Color.Lerp(game.BaseColor0(0), game.BaseColor1(0), game.pulse_out);
		DrawWideBox(pos, 0.6f, 0.2f, c, 1f, 50);
		DrawWideBox(pos, 0.6f, 0.3f, game.BaseColor4(0), 0.3f+game.pulse_out*0.1f, 54);
		DrawStringSmall("NEW!", pos, 0.65f, StringOffset.CENTER, game.C_ui_bg0b);
	}
	
	public void DrawPause()
	{
		Vector2 pos = position;
		Vector2 v2 = Vector2.up * AppearRev() * RGame.DOWNSCREEN;

		DrawMenuFrame(pos+v2);
		
		pos.y -= 7.25f*UIGRID_SZ;
		// This is a large button: width 4.25 becomes an 8-unit block behind it, and the button
		// quads are drawn at double scale.
		SelectAndDrawTextButton(pos+v2, "PLAY", 4.25f, RUI.RELEASE_CONTINUE, false, true);

		pos.y += 3f*UIGRID_SZ;
		DrawBasicOption(pos+v2, "SOUND FX", game.VolumeName(game.opt_sfx_volume), RUI.RELEASE_SFX, false);
		
		pos.y += 3f*UIGRID_SZ;
		DrawBasicOption(pos+v2, "MUSIC", game.VolumeName(game.opt_music_volume), RUI.RELEASE_MUSIC, true);
		
		pos.y += 1.5f*UIGRID_SZ;
		SelectAndDrawMiniButton(pos+v2 - Vector2.right*1.6f*UIGRID_SZ, "FIRE", RUI.RELEASE_MUSIC_1, game.opt_music_track == 1);
		SelectAndDrawMiniButton(pos+v2 + Vector2.right*1.6f*UIGRID_SZ, "ICE", RUI.RELEASE_MUSIC_2, game.opt_music_track == 2);
		
		pos.y += 3.5f*UIGRID_SZ;
		DrawBlock(pos+v2, 6f, 3.5f);
		DrawSimpleLabel(pos+v2 - Vector2.up*1.75f*UIGRID_SZ, "COLOR SCHEME", 3f);

		pos.y -= 0.875f*UIGRID_SZ;
		for (int i = 0; i < 3; i++)
		{
			SelectAndDraw2ColorButton(pos+v2 - Vector2.right*GMGRID_SZ*(1-i), i);
		}
		
		pos.y += 1.125f*UIGRID_SZ;
		for (int i = 3; i < 6; i++)
		{
			SelectAndDraw2ColorButton(pos+v2 - Vector2.right*GMGRID_SZ*(4-i), i);
		}
		
		pos.y += 1.25f*UIGRID_SZ;
		SelectAndDrawMiniButton(pos+v2 - Vector2.right*1.6f*UIGRID_SZ, "LIGHT", RUI.RELEASE_BG_LIGHT, !game.opt_dark_bg);
		SelectAndDrawMiniButton(pos+v2 + Vector2.right*1.6f*UIGRID_SZ, "DARK", RUI.RELEASE_BG_DARK, game.opt_dark_bg);
		
		pos.y = position.y + 14f*UIGRID_SZH;
		SelectAndDrawTextButton(pos+v2, "MAIN MENU", 9f, RUI.RELEASE_MAIN_MENU, false);
	}	

	public void SelectAndDraw2ColorButton(Vector2 pos, int idx)
	{
		// A scheme is faded when idx-1 exceeds the completed goal count. Schemes 0 and 1 are
		// always open, scheme 2 needs 1 goal and scheme 5 needs 4; faded schemes draw at 0.3 alpha
		// and cannot be hovered.
		bool fade = (idx-1 > game.achievements.GetAchievementCount());
		
		// Ids are RUI.RELEASE_COLOR1 plus the index, so the six schemes report consecutive ids.
		SelectAndDrawTextButton(pos, string.Empty, 1.6f, RUI.RELEASE_COLOR1+idx, fade);
		
		if (idx == game.color_idx)
		{
			DrawWideBox(pos, 0.3f, 0.56f, game.BaseColor1(0), 1f, 48);
		}
		
		float alphabase = !fade ? 1f: 0.3f;
		// Each swatch is two quads built from the stored HSB values. One is darkened by 0.22 with
		// saturation times 0.98 on texture 50, the other darkened by 0.35 on texture 47; the left
		// swatch uses the first color set, the right the second.
		Color c = HSBColor.ConvertToColor(game.ch0[idx], game.cs0[idx]*0.98f, game.cb0[idx]-0.22f);
		game.DrawQuadUI(pos - Vector2.right*sz2, sz2, sz2, c, alphabase, 50, EdgeFade.NONE);
		c = HSBColor.ConvertToColor(game.ch0[idx], game.cs0[idx], game.cb0[idx]-0.35f);
		game.DrawQuadUI(pos - Vector2.right*sz2, sz2, sz2, c, alphabase, 47, EdgeFade.NONE);
		
		c = HSBColor.ConvertToColor(game.ch1[idx], game.cs1[idx]*0.98f, game.cb1[idx]-0.22f);
		game.DrawQuadUI(pos + Vector2.right*sz2, sz2, sz2, c, alphabase, 50, EdgeFade.NONE);
		c = HSBColor.ConvertToColor(game.ch1[idx], game.cs1[idx], game.cb1[idx]-0.35f);
		game.DrawQuadUI(pos + Vector2.right*sz2, sz2, sz2, c, alphabase, 47, EdgeFade.NONE);
	}
	
	public void SelectAndDrawMiniButton(Vector2 pos, string s, int idx, bool sel)
	{
		// Mini buttons are 3 wide with 0.7 text scale and are never faded.
		SelectAndDrawTextButton(pos, s, 3f, idx, false, false, 0.7f);
		
		if (sel)
		{
			DrawWideBox(pos, 1f, 0.56f, game.BaseColor1(0), 1f, 48);
		}	
	}

	public void DrawMenuFrame(Vector2 pos)
	{
		// The frame is drawn half a unit from pos, with 0.55-unit values in the slots
		// DrawOffsetFrame fills from its corner argument.
		game.DrawFrameEmptyCenter(pos - Vector2.up*UIGRID_SZH, 
			0.55f*UIGRID_SZ, 0.55f*UIGRID_SZ,
			9*UIGRID_SZ, 16*UIGRID_SZ, 
			game.C_ui_bg0, 49);
	}
	
	public void DrawBasicOption(Vector2 pos, string s, string s2, int sel, bool tall)
	{
		// A tall option shifts its block half a unit and makes it 2.5 high, leaving room for the
		// track buttons the caller places after it.
		if (tall)
		{
			DrawBlock(pos + Vector2.up*UIGRID_SZH, 6f, 2.5f);
		}
		else
		{
			DrawBlock(pos, 6f, 1.5f);
		}
		
		// The value bar sits half a unit along y from pos, and the selectable label one unit back
		// from there.
		pos.y += UIGRID_SZH;
		DrawWideBox(pos, 2.75f, 0.44f, game.C_ui_bg0, 1f, 48);
		DrawStringSmallShadow(s2, pos, 1f,
			StringOffset.CENTER, game.BaseColor1(0));
			
		pos.y -= UIGRID_SZ;
		SelectAndDrawTextButton(pos, s, 6.5f, sel, false);
	}
	
	//	New option drawing
	public void DrawBasicOption2(Vector2 pos, string s, string s2, int sel)
	{
		// Wider variant for longer names: an 8-unit block and an 8.5-wide button with smaller
		// text.
		DrawBlock(pos, 8f, 1.5f);
		
		pos.y += UIGRID_SZH;
		DrawWideBox(pos, 3.75f, 0.44f, game.C_ui_bg0, 1f, 48);
		DrawStringSmallShadow(s2, pos, 1f,
			StringOffset.CENTER, game.BaseColor1(0));
			
		pos.y -= UIGRID_SZ;
		SelectAndDrawTextButton(pos, s, 8.5f, sel, false, false, 0.8f);
	}
	
	//	A simple label
	public void DrawSimpleLabel(Vector2 pos, string s, float w = 4f)
	{
		DrawWideBox(pos, w, 0.25f, game.BaseColor0(0), 1f, 50);
		DrawStringSmall(s, pos, 1f,
			StringOffset.CENTER, game.C_ui_bg0b);
	}
	
	//	A simple label -- two-string version
	public void DrawSimpleLabel2(Vector2 pos, string s1, string s2, float w = 4f)
	{
		DrawWideBox(pos, w, 0.25f, game.BaseColor0(0), 1f, 50);
		// The strings are anchored w units either side of pos, the ends of the bar, since
		// DrawWideBox is given a total width of 2 * w units.
		DrawStringSmall(s1, pos - Vector2.right*w*UIGRID_SZ, 1f,
			StringOffset.LEFT, game.C_ui_bg0b);
		DrawStringSmall(s2, pos + Vector2.right*w*UIGRID_SZ, 1f,
			StringOffset.RIGHT, game.C_ui_bg0b);
	}
	
	//	A simple label -- two-string version
	public void DrawSimpleLabelPlain2(Vector2 pos, string s1, string s2, float w = 4f)
	{
		DrawStringSmall(s1, pos - Vector2.right*w*UIGRID_SZ, 1f,
			StringOffset.LEFT, game.C_ui_bg2);
		DrawStringSmall(s2, pos + Vector2.right*w*UIGRID_SZ, 1f,
			StringOffset.RIGHT, game.C_ui_bg2);
	}	
	
	//	A simple label -- two-string version
	public void DrawSimpleLabelPlainColor2(Vector2 pos, string s1, string s2, float w = 4f)
	{
		DrawStringSmall(s1, pos - Vector2.right*w*UIGRID_SZ, 1f,
			StringOffset.LEFT, game.BaseColor0(0));
		DrawStringSmall(s2, pos + Vector2.right*w*UIGRID_SZ, 1f,
			StringOffset.RIGHT, game.BaseColor0(0));
	}

	//	A simple label
	public void DrawSimpleLabelPlainColor(Vector2 pos, string s1, float w = 4f)
	{
		DrawStringSmall(s1, pos, 1f, StringOffset.CENTER, game.BaseColor0(0));
	}

	//	A simple label
	public void DrawSimpleLabelGray(Vector2 pos, string s, float w = 4f)
	{
		DrawWideBox(pos, w, 0.25f, game.C_ui_bg0a, 1f, 50);
		DrawWideBox(pos, w, 0.25f, game.C_ui_bg1, 1f, 48);
		DrawStringSmall(s, pos, 1f,
			StringOffset.CENTER, game.BaseColor1(0));
	}

	//	A simple label
	public void DrawSimpleLabelGray2(Vector2 pos, string s1, string s2, float w = 4f)
	{
		DrawWideBox(pos, w, 0.25f, game.C_ui_bg0a, 1f, 50);
		DrawWideBox(pos, w, 0.25f, game.C_ui_bg1, 1f, 48);
		DrawStringSmall(s1, pos - Vector2.right*w*UIGRID_SZ, 1f,
			StringOffset.LEFT, game.BaseColor1(0));
		DrawStringSmall(s2, pos + Vector2.right*w*UIGRID_SZ, 1f,
			StringOffset.RIGHT, game.BaseColor1(0));
	}
	
	//	A simple label
	public void DrawSimpleLabelColor(Vector2 pos, string s, float w = 4f)
	{
		DrawWideBox(pos, w, 0.25f, game.BaseColor0(0), 1f, 48);
		DrawStringSmall(s, pos, 1f,
			StringOffset.CENTER, game.BaseColor0(0));
	}

	//	A simple label -- two-string version; rainbow bg
	public void DrawSimpleLabelColor2(Vector2 pos, string s1, string s2, float w = 4f)
	{
		DrawWideBox(pos, w, 0.25f, game.BaseColor0(0), 1f, 48);
		DrawStringSmall(s1, pos - Vector2.right*w*UIGRID_SZ, 1f,
			StringOffset.LEFT, game.BaseColor0(0));
		DrawStringSmall(s2, pos + Vector2.right*w*UIGRID_SZ, 1f,
			StringOffset.RIGHT, game.BaseColor0(0));
	}

	//	Faded label
	public void DrawSimpleLabelFade2(Vector2 pos, string s1, string s2, float w = 4f)
	{
		DrawWideBox(pos, w, 0.25f, game.C_ui_bg0, 1f, 48);
		DrawStringSmall(s1, pos - Vector2.right*w*UIGRID_SZ, 1f,
			StringOffset.LEFT, game.C_ui_bg1);
		DrawStringSmall(s2, pos + Vector2.right*w*UIGRID_SZ, 1f,
			StringOffset.RIGHT, game.C_ui_bg1);
	}

	//	Faded label
	public void DrawSimpleLabelFade(Vector2 pos, string s, float w = 4f)
	{
		DrawWideBox(pos, w, 0.25f, game.C_ui_bg0, 1f, 48);
		DrawStringSmall(s, pos, 1f,
			StringOffset.CENTER, game.C_ui_bg1);
	}

	public void DrawMainMenu()
	{
		Vector2 pos = position;
		Vector2 v2 = Vector2.up * AppearRev() * RGame.DOWNSCREEN;
		DrawMenuFrame(pos+v2);

		// PLAY sits 7.25 units from center, and its frame is drawn 2.37 units further along y.
		pos.y -= UIGRID_SZ*7.25f;
		DrawOffsetFrame(pos+v2, 2.37f, 9f, 7.2f, 0.28f);
		SelectAndDrawTextButton(pos+v2, "PLAY", 4.25f, 0, false, true);

		pos.y += UIGRID_SZ*1.75f;
		// new_game picks between a plain label and one showing the saved game's score from
		// game.gss.
		if (game.new_game)
		{
			DrawSimpleLabelGray(pos+v2, "NEW GAME", 4.25f);
		}
		else
		{
			DrawSimpleLabelGray2(pos+v2, "CONTINUE", game.gss.score.ToString(), 4.25f);
		}

		pos.y = position.y - UIGRID_SZ*3.15f;
		DrawMiniGrid(pos+v2, true);

		pos.y = position.y;
		DrawOffsetFrame(pos+v2, 0.4f, 9f, 1.7f, 0.28f);
		SelectAndDrawTextButton(pos+v2, "BEST SCORES", 9f, 1, false);

		pos.y += 1f*UIGRID_SZ;
		DrawSimpleLabelFade2(pos+v2, "BEST", game.HighScoreName(0), 4.25f);

		pos.y += 1.5f*UIGRID_SZ;
		DrawOffsetFrame(pos+v2, 0.4f, 9f, 1.7f, 0.28f);
		SelectAndDrawTextButton(pos+v2, "STATS", 9f, 2, false);

		pos.y += 1f*UIGRID_SZ;
		// The goal total of 10 is fixed here, matching the ten entries DrawAchievements loops
		// over.
		DrawSimpleLabelFade2(pos+v2, "GOALS", game.achievements.GetAchievementCount() + "/" + 10, 4.25f);

		pos.y += 1.5f*UIGRID_SZ;
		SelectAndDrawTextButton(pos+v2, "OPTIONS", 9f, 3, false);

		pos.y = position.y + 14f*UIGRID_SZH;
		SelectAndDrawTextButton(pos+v2, "MORE GAMES", 9f, 4, false);

		// The argument 5 equals the number of entries DrawMoreGames lists.
		if (MoreGames.NewGameExists(5))
		{
			DrawNewFlash(pos+v2);
		}
	}

	public void DrawMiniGrid(Vector2 pos, bool draw_cells = true)
	{
		DrawOffsetFrame(pos, 0, 3.15f, 3.15f, 0.28f);
		
		Vector2 v2;
		// Cells are 32 apart, and x-2 and 2-y put column 2, row 2 at pos. With five columns the
		// grid spans -64 to 64, with row 0 at the larger y.
		float dist = 32f;
		for (int x = 0; x < Grid.MAX_COLUMNS; x++)
		{
			for (int y = 0; y < Grid.MAX_ROWS; y++)
			{
				v2.x = dist * (x-2);
				v2.y = dist * (2-y);
				game.DrawQuadUI(pos+v2, 15f, 15f, game.C_ui_bg1, 1f, 48, EdgeFade.NONE);

				// Every slot gets a background square; cells are drawn only when draw_cells is set
				// and the slot is not empty.
				if (game.grid.cells[x,y].type != CellType.EMPTY)
				{
					if (draw_cells)
						DrawCellSimple(pos+v2, game.grid.cells[x,y]);
				}
			}
		}
	}
	
	public void DrawCellSimple(Vector2 pos, Cell c)
	{
		game.DrawQuadUI(pos, 11f, 11f,
			game.BaseColor1(c.c_idx), 1f, 47, EdgeFade.NONE);
		
		// A positive special draws its number and takes precedence over the cross and bomb marks.
		if (c.special > 0)
		{
			DrawStringSmall(c.special.ToString(), pos,
				0.7f,
				StringOffset.CENTER, game.BaseColor0(c.c_idx));
		}
		else if (c.type == CellType.CROSS)
		{
			game.DrawQuadUI(pos, 7f, 7f,
				game.BaseColor3(c.c_idx), 1f, 46, EdgeFade.NONE);
		}
		else if (c.type == CellType.BOMB)
		{
			Vector2 v2 = Vector2.zero;
			for (int i = 0 ; i < 9; i++)
			{
				// Nine 2-unit dots in a 3x3 pattern, 5 apart. i%3 picks the column offset 5, 0 or
				// -5 and i/3 picks the row, so i = 4 lands at the center.
				v2.x = (1f - i%3) * 5f;
				v2.y = (1f - i/3) * 5f;
				game.DrawQuadUI(pos+v2, 2f, 2f, game.BaseColor3(c.c_idx), 1f, 50, EdgeFade.NONE);
			}
		}
	}

	//	block base
	public void DrawBlock(Vector2 pos, float w, float h)
	{
		Color c = game.C_black;
		c.a = 0.4f;
		// A 0.4-alpha shadow frame, offset 3 and 0.1 units larger, goes under a filled panel and
		// an outline. The 31.5, 22.5 and 20.25 values fill the slots DrawOffsetFrame uses for its
		// corner.
		game.DrawFrameEmptyCenter(pos + Vector2.up*3f, 31.5f, 31.5f, (w+0.1f)*UIGRID_SZ, (h+0.1f)*UIGRID_SZ, c, 54);

		c = game.C_ui_bg0b;
		game.DrawFrameFullCenter(pos, UIGRID_SZH, UIGRID_SZH, w*UIGRID_SZ, h*UIGRID_SZ, c, 50);
		
		c = game.C_ui_bg2;
		game.DrawFrameEmptyCenter(pos, 20.25f, 20.25f, w*UIGRID_SZ, h*UIGRID_SZ, c, 48);
	}
	
	public void DrawOffsetFrame(Vector2 pos, float offset, float w, float h, float corner)
	{
		// offset, w, h and corner are all in UIGRID_SZ units, and only the y position is shifted.
		game.DrawFrameEmptyCenter(pos + Vector2.up*(offset*UIGRID_SZ), corner*UIGRID_SZ, corner*UIGRID_SZ, 
			w*UIGRID_SZ, h*UIGRID_SZ, game.C_ui_bg0, 48);
	}

	public void DrawGridQuad(Vector2 pos, float gridw, float gridh, Color c, float a, int tex)
	{
		// Sizes are in grid units, so 0.45 gives a 20.25 quad.
		game.DrawQuadUI(pos, gridw*UIGRID_SZ, gridh*UIGRID_SZ, c, a, tex, EdgeFade.NONE);
	}
	
	public void DrawWideBox(Vector2 pos, float gridw, float gridh, Color c, float a, int tex)
	{
		// Color is a struct, so setting alpha here affects only this call.
		c.a = a;
		// gridh sizes both the second and third arguments, and the width passed is 2 * gridw
		// units, so gridw 4 gives 360.
		game.DrawQuadBarHorizontal(pos, gridh*UIGRID_SZ, gridh*UIGRID_SZ, gridw*UIGRID_SZ*2, c, tex);
	}

	public void SelectAndDrawTextButton(Vector2 pos, string s, float w, int sel, bool fade, 
		bool large = false, float text_scale = 1f)
	{
		// Faded buttons, and any button on an element that is fading out, skip hit-testing and
		// cannot take the selection.
		if (!fade_die && !fade)
		TestMouseInRect(pos, UIGRID_SZH*w*(!large?1:2), UIGRID_SZH*(!large?1:2), sel);
		
		if (large)
		{
			DrawBlock(pos, w*2-0.5f, 1.5f);
		}
		
		// The quad index is read after the large block is drawn, so only the button's own quads
		// are handed to PreviousQuadsScale with factor 2 around pos.
		int init_idx = game.quadIndex;
		
		DrawTextButton(pos, s, w, game.menu_selection == sel, fade, large, text_scale);
		
		if (large) game.PreviousQuadsScale(init_idx, pos, 2f);
	}
	
	public void DrawTextButton(Vector2 pos, string s, float w, bool highlight, bool fade, 
		bool large, float text_scale)
	{
		// half_w turns the button width into DrawWideBox's gridw; w 9 gives 4, a 360-wide bar.
		float half_w = 0.5f * (w-1);
		
		DrawWideBox(pos + Vector2.up*(!large?3f:1.75f), half_w, !large?0.75f:0.7f, game.C_black, 0.45f, 54);
		
		Color c;
		// Large buttons use text 1.2 and box 0.47 before their 2x scaling; normal ones use 1.5 and
		// 0.5*0.88 = 0.44.
		float textsz = (!large?1.5f:1.2f)*text_scale;
		float halfh = !large? 0.5f*0.88f : 0.47f;
		
		// fade is checked first, so a faded button never lights up even when its id is selected.
		if (fade)
		{
			DrawWideBox(pos, half_w, 0.5f, game.C_ui_bg0, 1f, 50);
			DrawWideBox(pos, half_w, halfh, game.C_ui_bg2, 1f, !large?48:49);
			DrawStringSmall(s, pos, textsz, StringOffset.CENTER, game.C_ui_bg2);
		}
		else if (highlight)
		{
			c = game.BaseColor0(0);
			DrawWideBox(pos, half_w, 0.5f, c, 1f, 50);
			// The glow alpha is 0.4 plus a tenth of game.pulse_out, so it pulses with the game.
			DrawWideBox(pos, half_w, 0.7f, game.BaseColor4(0), 0.4f+game.pulse_out*0.1f, 54);
			DrawWideBox(pos, half_w, halfh, game.C_ui_bg0b, 1f, !large?48:49);
			DrawStringSmallShadow(s, pos, textsz, StringOffset.CENTER, game.C_ui_bg0b);
		}
		else
		{
			c = game.BaseColor1(0);
			DrawWideBox(pos, half_w, 0.5f, game.C_ui_bg0b, 1f, 50);
			DrawWideBox(pos, half_w, halfh, c, 1f, !large?48:49);
			DrawStringSmallShadow(s, pos, textsz, StringOffset.CENTER, c);
		}
	}

	public void TestMouseInRect(Vector2 pos, float x, float y, int selection)
	{
		// 10 units of padding go on each side; with half sizes 202.5 and 22.5 the rect is 425 by
		// 65.
		x += 10f;
		y += 10f;
		
		Rect r = new Rect(pos.x - x, pos.y - y, x*2, y*2);

		// The selection is only written here, never cleared, so when rectangles overlap, the one
		// tested last in the frame wins.
		if (r.Contains(game.mouse_position))
		{
			game.mouse_menu_selection = selection;
		}
	}

	public void TestMouseInRectPure(Vector2 pos, float x, float y, int selection)
	{
		// Same test and padding as TestMouseInRect.
		x += 10f;
		y += 10f;
		
		Rect r = new Rect(pos.x - x, pos.y - y, x*2, y*2);

		if (r.Contains(game.mouse_position))
		{
			game.mouse_menu_selection = selection;
		}
	}

	public void DrawStringLargeShadow(string s, Vector2 pos, float scale,
		StringOffset so, Color c1)
	{
		// The shadow is black at 0.4 alpha, drawn 2 units along y under the text; the small
		// variant offsets by 1.
		Color c = game.C_black;
		c.a = 0.4f;
		game.DrawMonoString(s, pos + Vector2.up*2f, LARGE_STRING*scale, c,
			so, false);
		game.DrawMonoString(s, pos, LARGE_STRING*scale, c1,
			so, false);
	}
	
	public void DrawStringLarge(string s, Vector2 pos, float scale,
		StringOffset so, Color c1, bool outline = false)
	{
		game.DrawMonoString(s, pos, LARGE_STRING*scale, c1,
			so, outline);
	}

	public void DrawStringLargeAlpha(string s, Vector2 pos, float scale,
		StringOffset so, Color c1, float a)
	{
		// Overrides the color's alpha for this draw only.
		c1.a = a;
		game.DrawMonoString(s, pos, LARGE_STRING*scale, c1,
			so, false);
	}
	
	public void DrawStringSmall(string s, Vector2 pos, float scale,
		StringOffset so, Color c1)
	{
		game.DrawMonoString(s, pos, SMALL_STRING*scale, c1,
			so, false);
	}
	
	public void DrawStringSmallAlpha(string s, Vector2 pos, float scale,
		StringOffset so, Color c1, float a)
	{
		c1.a = a;
		game.DrawMonoString(s, pos, SMALL_STRING*scale, c1,
			so, false);
	}
	
	public void DrawStringSmallShadow(string s, Vector2 pos, float scale,
		StringOffset so, Color c1)
	{
		Color c = game.C_black;
		c.a = 0.4f;
		game.DrawMonoString(s, pos + Vector2.up*1f, SMALL_STRING*scale, c,
			so, false);
		game.DrawMonoString(s, pos, SMALL_STRING*scale, c1,
			so, false);
	}
}
	
}
