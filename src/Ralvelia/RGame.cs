/*
 * Holds the shared constants, tuning tables, per-game state and drawing setup for the game object,
 * and issues the per-frame draw calls. The constructor wires in the manager's audio layer, creates
 * the grid, particle and ring managers, camera and three UI managers, and it also runs InitInput
 * and InitializeGlobals. InitDrawing must run before Draw, because Draw renders into url[0], which
 * InitDrawing fills. Each Draw call runs between StartDrawing and EndDrawing and adds quads in
 * back-to-front order. The quads for the grid and its effects are then moved as one group by
 * grid_center, while the UI layers drawn before and after them stay in place. InitAtlas0 fills the
 * pixel rectangles that sprite indexes refer to.
 */
using UnityEngine;

namespace Ralvelia
{
    public partial class RGame
    {
        /// <summary>
        /// Start value for grid_center, so the grid layer begins shifted 800 units downward when
        /// Draw applies the offset.
        /// </summary>
        public const float DOWNSCREEN = 800.0f;

        /* Defines for GRID measurements */
        public const float GMGRID_SZ = 90.0f;
        /// <summary>
        /// Base size used by DrawBonusScores for the bonus rings and their outlines.
        /// </summary>
        public const float GMGRID_SZD = 44.0f;  

		/// <summary>
		/// Equals half of GMGRID_SZ, the same 45-unit step Draw gets from GMGRID_SZ * 0.5 for its
		/// background lines.
		/// </summary>
		public const float UIGRID_SZ = 45.0f;

        /* Font defines */
        public const int NUM_TEXT_CHARS = 256;
        private const int NUM_FONTS = 1;
        private const int NUM_ATLASES = 1;
        private const float STRING_OFFSET = 0.41f;

        /* Rad (degrees based on shape of sprite) defines */
        public const int ARC360_SEGMENTS = 32;
        /// <summary>
        /// Radians per segment when a full circle is split into ARC360_SEGMENTS pieces: 2π / 32 ≈
        /// 0.19635.
        /// </summary>
        public const float DEGREES_ARC360 = 0.19634955f;
        
        public const int ARC360_SEGMENTS2 = 64;
        /// <summary>
        /// Radians per segment for the finer circle: 2π / 64 ≈ 0.09817, half of DEGREES_ARC360.
        /// </summary>
        public const float DEGREES_ARC3602 = 0.09817477f;
		 
        public const int ARC90_SEGMENTS = 8;
        /// <summary>
        /// A quarter turn split into ARC90_SEGMENTS pieces: (π/2) / 8, the same value as
        /// DEGREES_ARC360.
        /// </summary>
        public const float DEGREES_ARC90 = 0.19634955f;

        /// <summary>
        /// Static but not const, so code can reassign it while running. Const DEGREES_90 is
        /// declared further down, but the compiler resolves const values regardless of where they
        /// appear.
        /// </summary>
        public static float ARC_SEGMENT = DEGREES_ARC360;
        public static float ARC4_SEGMENT = DEGREES_90;

        /* Frametime defines */
        public const float FRAMETIME_MIN = 1.0f / 60.0f;
        /// <summary>
        /// Frame-time bounds in seconds: 1/60 at the low end and 0.05 (20 frames per second) at the
        /// high end.
        /// </summary>
        public const float FRAMETIME_MAX = 0.05f;

        /// <summary>
        /// Both start at zero and are shared by every RGame instance, because they are static.
        /// </summary>
        public static float FRAMETIME_RATIO = 0.0f;
        public static float FRAMETIME_ACTUAL = 0.0f;

        public static Vector2 SCREEN_CENTER = Vector2.zero;

        /* BASE COLORS */
        public static float BH0 = 0.3f;
        /// <summary>
        /// The C_ui_* instance colors read BH1 when an RGame is constructed. Changing BH1
        /// afterwards does not recolor colors that were already built.
        /// </summary>
        public static float BH1 = 0.5f;

        public static float BS0 = 0.0f;
        public static float BS1 = 0.0f;

        public static float BB0 = 0.95f;
        public static float BB1 = 0.95f;

        /// <summary>
        /// Static, so every instance shares one value.
        /// </summary>
        public static float SWIPE_DIST = 45.0f; 

        public static int GRID_SPAWNS = 3;

        /* Angle defines */
        public const float DEGREES_360 = 6.283185482f;
        /// <summary>
        /// Despite the DEGREES_ names, these angles are in radians: DEGREES_180 is π, DEGREES_90 is
        /// π/2, and DEGREES_1 is π/180.
        /// </summary>
        public const float DEGREES_270 = 4.712389f;
        public const float DEGREES_180 = 3.141592741f;
        public const float DEGREES_135 = 2.356194496f;
        public const float DEGREES_120 = 2.094395161f;
        public const float DEGREES_90 = 1.570796371f;
        public const float DEGREES_60 = 1.047197580f;
        public const float DEGREES_45 = 0.7853981853f;
        public const float DEGREES_30 = 0.5235987902f;
        public const float DEGREES_15 = 0.2617993951f;
        public const float DEGREES_1 = 0.01745329238f;
        public const float DEGREES_0 = 0.0f;   

        public const float FLASH_HI = 0.01f;
        public const float FLASH_MD = 0.02f;
        public const float FLASH_LO = 0.01f;

        public const float RG1 = 0.25f;
        public const float RG2 = 0.15f;

        public const float C_FADE = 0.95f;
        public const float C_GRAY_FADE = 0.98f;
        public const float C_INVERT = 0.050000012f;

        /// <summary>
        /// Lengths of the high_scores and high_moves arrays below.
        /// </summary>
        public const int NUM_SCORES = 15;
        public const int NUM_MOVES = 5;

        public const float PREVIEW_DROP = 0.7f;
        public const float FADE_TIME = 0.5f;

        public const float FONT_SCALE = 21.6f;
        public const float FONT_SPACING = 45.0f;

        public const int NUM_LEADERBOARDS = 1;


        /// <summary>
        /// Render layers filled by InitDrawing. Draw only uses index 0.
        /// </summary>
        public UnityRenderLayer[] url;
        public bool debug_draw;

        public bool rot_90;
        public bool rot_180;

        public FontInfo[] font;
        public FontInfo cur_font;

        public GameAtlas[] atlas;
        public GameAtlas cur_atlas;

        public Vector3[] vertices;
        public Vector2[] UVs;
        public Color[] colors;

        /// <summary>
        /// quadIndex is read by Draw as the current quad position, so it can mark where the grid
        /// layer's quads begin.
        /// </summary>
        public int numTotalQuads;
        public int quadIndex;
        public float z_offset;

        private UnityRenderLayer url_drawing;
        /// <summary>
        /// Quad index captured in Draw just after the UI background. It marks the first quad that
        /// PreviousQuadsOffset shifts.
        /// </summary>
        private int start_index;

        public int color_idx;

        public string debug_text1 = string.Empty;
        public string debug_text2 = string.Empty;
        public string debug_text3 = string.Empty;

        /// <summary>
        /// Vertical offset for the grid layer. Draw passes it negated to PreviousQuadsOffset, so a
        /// value of 800 moves those quads 800 units down, and 0 leaves them unmoved.
        /// </summary>
        public float grid_center = DOWNSCREEN;
        /// <summary>
        /// One value per grid cell, sized by the grid's column and row limits, so they index as
        /// [column, row] like grid.cells.
        /// </summary>
        public float[,] grid_wobble = new float[Grid.MAX_COLUMNS, Grid.MAX_ROWS];
        public float[,] grid_expand = new float[Grid.MAX_COLUMNS, Grid.MAX_ROWS];
        /// <summary>
        /// Four corner offsets of a square with half-width 19.8, in the order (+,+), (+,−), (−,−),
        /// (−,+). Each corner is the previous one turned a quarter turn, so the points go around
        /// the square in sequence.
        /// </summary>
        public Vector2[] box_pos = { new Vector2(19.8f, 19.8f), new Vector2(19.8f, -19.8f), new Vector2(-19.8f, -19.8f), new Vector2(-19.8f, 19.8f) };

        /// <summary>
        /// Six-entry parallel tables, so the same index picks one value from each of ch0, ch1, cs0,
        /// cs1, cb0 and cb1.
        /// </summary>
        public float[] ch0 = { 0.02f, 0.06f, 0.18f, 0.10f, 0.00f, 0.27f };
        public float[] ch1 = { 0.65f, 0.22f, 0.10f, 0.01f, 0.10f, 0.77f };

        public float[] cs0 = { 0.95f, 0.90f, 0.80f, 0.75f, 0.45f, 0.85f };
        public float[] cs1 = { 0.90f, 0.90f, 0.15f, 0.85f, 0.55f, 0.85f };

        public float[] cb0 = { 0.80f, 0.85f, 0.70f, 0.90f, 0.85f, 0.80f };
        public float[] cb1 = { 0.70f, 0.80f, 0.60f, 0.70f, 0.55f, 0.70f };

        public Color C_white = new Color(1, 1, 1);
        public Color C_black = new Color(0, 0, 0);
        public Color C_red = new Color(1, 0, 0);
        public Color C_blue = new Color(0, 0, 1);
        public Color C_green = new Color(0, 1, 0);

        /// <summary>
        /// UI background shades share hue BH1 and saturation 0.05. Brightness rises from bg3 (0.70)
        /// through bg0b (0.96).
        /// </summary>
        public Color C_ui_bg3 = HSBColor.ConvertToColor(BH1, 0.05f, 0.70f);
        public Color C_ui_bg2 = HSBColor.ConvertToColor(BH1, 0.05f, 0.75f);
        public Color C_ui_bg1 = HSBColor.ConvertToColor(BH1, 0.05f, 0.81f);
        public Color C_ui_bg0 = HSBColor.ConvertToColor(BH1, 0.05f, 0.88f);
        public Color C_ui_bg0a = HSBColor.ConvertToColor(BH1, 0.05f, 0.90f);
        public Color C_ui_bg0b = HSBColor.ConvertToColor(BH1, 0.05f, 0.96f);

        /// <summary>
        /// All five hi colors are built from identical inputs, so they are equal when constructed.
        /// </summary>
        public Color C_ui_hi4 = HSBColor.ConvertToColor(BH1, 1.00f, 1.00f);
        public Color C_ui_hi3 = HSBColor.ConvertToColor(BH1, 1.00f, 1.00f);
        public Color C_ui_hi2 = HSBColor.ConvertToColor(BH1, 1.00f, 1.00f);
        public Color C_ui_hi1 = HSBColor.ConvertToColor(BH1, 1.00f, 1.00f);
        public Color C_ui_hi0 = HSBColor.ConvertToColor(BH1, 1.00f, 1.00f);

        /// <summary>
        /// Full saturation, with brightness stepping down by 0.1 from fg4 (1.00) to fg0 (0.60).
        /// </summary>
        public Color C_ui_fg4 = HSBColor.ConvertToColor(BH1, 1.00f, 1.00f);
        public Color C_ui_fg3 = HSBColor.ConvertToColor(BH1, 1.00f, 0.90f);
        public Color C_ui_fg2 = HSBColor.ConvertToColor(BH1, 1.00f, 0.80f);
        public Color C_ui_fg1 = HSBColor.ConvertToColor(BH1, 1.00f, 0.70f);
        public Color C_ui_fg0 = HSBColor.ConvertToColor(BH1, 1.00f, 0.60f);


        /// <summary>
        /// Particle and ring managers come in separate background and foreground sets, so Draw can
        /// put the grid between them.
        /// </summary>
        public UIManager[] ui_manager;
        public ParticleManager particle_bg;
		public ParticleManager particle_fg;
        public RingManager ring_bg;
        public RingManager ring_fg;
        public Grid grid;

        /// <summary>
        /// Option values start as 1, 3, 3 and off for every toggle except mouse_controls. The
        /// volume options fall inside the five levels of volumes_sfx and volumes_music.
        /// </summary>
        public int opt_music_track = 1;
        public int opt_music_volume = 3;
        public int opt_sfx_volume = 3;
        public bool opt_dark_bg = false;
        public bool mouse_controls = true;
        public bool opt_reduce_shake = false;
        public bool opt_fast_anim = false;
        public bool opt_power_save = false;

        public Achievements achievements;

        public Vector2 mouse_position;
        public RaycastHit raycast_hit;

        /// <summary>
        /// Both selections start at −1, which is not a valid array index.
        /// </summary>
        public int menu_selection = -1;
        public int mouse_menu_selection = -1;
        /// <summary>
        /// Fixed-size tables of NUM_SCORES longs and NUM_MOVES ints, zero-filled when created.
        /// </summary>
        public long[] high_scores = new long[RGame.NUM_SCORES];
        public int[] high_moves = new int[RGame.NUM_MOVES];
        
        public int cont_score = 0;
        public int difficulty = 0;
        public int sound_destroy = 0;

        public float music_fade_amt = 0.0f;
        public bool music_fade_out = false;

        public GridSaveState gss = new GridSaveState();

        public float achieve_timer = 0.0f;
        public bool rate_the_game_done;

        public Vector2 mouse_pos;
        public int mouse_frames;
        public bool mouse_up;
        public bool mouse_pressed = false;

        public Vector2 raw_touch_pos;
        public int touch_frames;
        public bool touch_up;

        public int count_select;
        public bool select_up;

        public Vector2 touch_down_pos;
        public bool swiped;
        public int swipe_dir;
        public bool allow_swipe = true;

        public int preview_dir = 0;
        public Vector2 preview_offset = Vector2.zero;

        public Vector2 screen_size;
        public GameCamera camera;

        public bool alternate_frame = true;

        public bool paused;
        public bool new_game = true;
        public bool loading = true;

        public GameState next_game_state;
        public GameState game_state;
        public int sub_state;
        public int old_sub_state;
        public float state_timer;
        public float old_state_timer;

        public UnityAudioLayer audio;
        /// <summary>
        /// −1 for both tracks at start, so no real track number matches them until one is set.
        /// </summary>
        public int music_cur_track = -1;
        public int music_next_track = -1;

        /// <summary>
        /// Seven pitch offsets, the first four being zero, and a separate four-entry table of
        /// inversion offsets.
        /// </summary>
        public float[] pitch_offsets = { 0.0f, 0.0f, 0.0f, 0.0f, 0.05945f, 0.1224f, 0.1892f };
        public float[] pitch_inverts = { 0.0f, 0.05611998f, 0.109099984f, 0.1591f };
        /// <summary>
        /// Five volume levels each. Level 0 is silent in both tables, and music tops out at 0.9
        /// while effects reach 1.0.
        /// </summary>
        public float[] volumes_sfx = { 0.0f, 0.2f, 0.5f, 0.75f, 1.0f };
        public float[] volumes_music = { 0.0f, 0.2f, 0.45f, 0.7f, 0.9f };

        public UnityManager game_manager;

        public float game_over_filter = 0.0f;

        public int mm_count = 0;
        public int TRIAL_MAX_MOVES = 75;
        public bool trial_complete = false;
        public bool howto_gameplay = false;

        public int pick_col;
        public int pick_row;
        public int gs_row;
        public int gs_col;

        public int drop_frames;
        public int drop_dir;
        public bool drop_do;
        public int match_frames;
        public int spawn_frames;
        public float match_glow;
        public int destroy_n;
        public int spawn4;
        public int spawn5;

        public long score;
        public int move_score;
        public int blocks_destroyed;
        public int blocks_bonus;
        public int best_move_score;
        public int moves;
        public float next_timer;
        public int sound_swype;
        public bool maybe_close_call;

        public int tutorial_show;
        public int tutorial_bomb;
        public int tutorial_cross;
        public int combos;

        public int pause_state;
        public float pause_timer;
        public float flash_score;

        public float pulse;
        public float pulse_out;
        public float pulse2;
        public float pulse_out2;
        public float pulse3;
        public float pulse_out3;
        public bool force_gray;

        /// <summary>
        /// Six slots each for next_size and next_color, zero-filled at creation.
        /// </summary>
        public float[] next_size = new float[6];
        public int[] next_color = new int[6];
        public int reward_next = 6;

        /// <summary>
        /// Needs a UnityManager whose audio_layer_script is already set, because audio is copied
        /// from it first.
        /// </summary>
        public RGame(UnityManager gm)
        {
            game_manager = gm;
            audio = game_manager.audio_layer_script;

            // Input is set up before the grid and globals are created.
            InitInput();

            // The grid is created before InitializeGlobals runs, so the grid field is already set
            // during that call.
            grid = new Grid(this);

            InitializeGlobals();

            // Capacities: 400 background particles, 1000 foreground particles and 100 rings per
            // layer. The Draw* particle loops scan every slot up to MAX_PARTICLES.
            particle_bg = new ParticleManager(this, 400);
            particle_fg = new ParticleManager(this, 1000);
            ring_bg = new RingManager(this, 100);
            ring_fg = new RingManager(this, 100);

            camera = new GameCamera(this);

            // Three UI managers are made, and the count 3 is written in both loops.
            ui_manager = new UIManager[3];
            for (int i = 0; i < 3; ++i)
                ui_manager[i] = new UIManager(this);
            // The second loop runs only after all three managers are built, so every slot of
            // ui_manager is already filled when any Initialize(i) runs. Each manager receives its
            // own index.
            for (int i = 0; i < 3; ++i)
                ui_manager[i].Initialize(i);
        }

        /// <summary>
        /// Describes a 2048 by 1024 pixel texture page as 73 rectangles in pixels (left, top,
        /// width, height). A sprite index used by the draw calls selects one of these entries.
        /// </summary>
        public void InitAtlas0(GameAtlas atlas)
        {
            atlas.width = 2048;
            atlas.height = 1024;
            // The array length fixes how many sprite indexes are valid. A new rectangle needs a
            // larger array here, or its assignment throws IndexOutOfRangeException.
            atlas.coordinates = new AtlasCoord[73];
            // Entries 0 to 44, plus 51 and 52, share a 134 by 124 size and differ only in
            // position.
            atlas.coordinates[0].left = 273;
            atlas.coordinates[0].top = 467;
            atlas.coordinates[0].width = 134;
            atlas.coordinates[0].height = 124;
            atlas.coordinates[1].left = 1816;
            atlas.coordinates[1].top = 631;
            atlas.coordinates[1].width = 134;
            atlas.coordinates[1].height = 124;
            atlas.coordinates[2].left = 1633;
            atlas.coordinates[2].top = 645;
            atlas.coordinates[2].width = 134;
            atlas.coordinates[2].height = 124;
            atlas.coordinates[3].left = 409;
            atlas.coordinates[3].top = 593;
            atlas.coordinates[3].width = 134;
            atlas.coordinates[3].height = 124;
            atlas.coordinates[4].left = 1497;
            atlas.coordinates[4].top = 616;
            atlas.coordinates[4].width = 134;
            atlas.coordinates[4].height = 124;
            atlas.coordinates[5].left = 817;
            atlas.coordinates[5].top = 650;
            atlas.coordinates[5].width = 134;
            atlas.coordinates[5].height = 124;
            atlas.coordinates[6].left = 953;
            atlas.coordinates[6].top = 650;
            atlas.coordinates[6].width = 134;
            atlas.coordinates[6].height = 124;
            atlas.coordinates[7].left = 545;
            atlas.coordinates[7].top = 650;
            atlas.coordinates[7].width = 134;
            atlas.coordinates[7].height = 124;
            atlas.coordinates[8].left = 681;
            atlas.coordinates[8].top = 650;
            atlas.coordinates[8].width = 134;
            atlas.coordinates[8].height = 124;
            atlas.coordinates[9].left = 1089;
            atlas.coordinates[9].top = 524;
            atlas.coordinates[9].width = 134;
            atlas.coordinates[9].height = 124;
            atlas.coordinates[10].left = 1225;
            atlas.coordinates[10].top = 524;
            atlas.coordinates[10].width = 134;
            atlas.coordinates[10].height = 124;
            atlas.coordinates[11].left = 817;
            atlas.coordinates[11].top = 524;
            atlas.coordinates[11].width = 134;
            atlas.coordinates[11].height = 124;
            atlas.coordinates[12].left = 953;
            atlas.coordinates[12].top = 524;
            atlas.coordinates[12].width = 134;
            atlas.coordinates[12].height = 124;
            atlas.coordinates[13].left = 137;
            atlas.coordinates[13].top = 593;
            atlas.coordinates[13].width = 134;
            atlas.coordinates[13].height = 124;
            atlas.coordinates[14].left = 273;
            atlas.coordinates[14].top = 593;
            atlas.coordinates[14].width = 134;
            atlas.coordinates[14].height = 124;
            atlas.coordinates[15].left = 1361;
            atlas.coordinates[15].top = 524;
            atlas.coordinates[15].width = 134;
            atlas.coordinates[15].height = 124;
            atlas.coordinates[16].left = 1;
            atlas.coordinates[16].top = 593;
            atlas.coordinates[16].width = 134;
            atlas.coordinates[16].height = 124;
            atlas.coordinates[17].left = 545;
            atlas.coordinates[17].top = 776;
            atlas.coordinates[17].width = 134;
            atlas.coordinates[17].height = 124;
            atlas.coordinates[18].left = 1633;
            atlas.coordinates[18].top = 771;
            atlas.coordinates[18].width = 134;
            atlas.coordinates[18].height = 124;
            atlas.coordinates[19].left = 1769;
            atlas.coordinates[19].top = 757;
            atlas.coordinates[19].width = 134;
            atlas.coordinates[19].height = 124;
            atlas.coordinates[20].left = 1905;
            atlas.coordinates[20].top = 757;
            atlas.coordinates[20].width = 134;
            atlas.coordinates[20].height = 124;
            atlas.coordinates[21].left = 1089;
            atlas.coordinates[21].top = 776;
            atlas.coordinates[21].width = 134;
            atlas.coordinates[21].height = 124;
            atlas.coordinates[22].left = 953;
            atlas.coordinates[22].top = 776;
            atlas.coordinates[22].width = 134;
            atlas.coordinates[22].height = 124;
            atlas.coordinates[23].left = 681;
            atlas.coordinates[23].top = 776;
            atlas.coordinates[23].width = 134;
            atlas.coordinates[23].height = 124;
            atlas.coordinates[24].left = 817;
            atlas.coordinates[24].top = 776;
            atlas.coordinates[24].width = 134;
            atlas.coordinates[24].height = 124;
            atlas.coordinates[25].left = 1361;
            atlas.coordinates[25].top = 650;
            atlas.coordinates[25].width = 134;
            atlas.coordinates[25].height = 124;
            atlas.coordinates[26].left = 1;
            atlas.coordinates[26].top = 719;
            atlas.coordinates[26].width = 134;
            atlas.coordinates[26].height = 124;
            atlas.coordinates[27].left = 1089;
            atlas.coordinates[27].top = 650;
            atlas.coordinates[27].width = 134;
            atlas.coordinates[27].height = 124;
            atlas.coordinates[28].left = 1225;
            atlas.coordinates[28].top = 650;
            atlas.coordinates[28].width = 134;
            atlas.coordinates[28].height = 124;
            atlas.coordinates[29].left = 409;
            atlas.coordinates[29].top = 719;
            atlas.coordinates[29].width = 134;
            atlas.coordinates[29].height = 124;
            atlas.coordinates[30].left = 1497;
            atlas.coordinates[30].top = 742;
            atlas.coordinates[30].width = 134;
            atlas.coordinates[30].height = 124;
            atlas.coordinates[31].left = 137;
            atlas.coordinates[31].top = 719;
            atlas.coordinates[31].width = 134;
            atlas.coordinates[31].height = 124;
            atlas.coordinates[32].left = 273;
            atlas.coordinates[32].top = 719;
            atlas.coordinates[32].width = 134;
            atlas.coordinates[32].height = 124;
            atlas.coordinates[33].left = 1892;
            atlas.coordinates[33].top = 379;
            atlas.coordinates[33].width = 134;
            atlas.coordinates[33].height = 124;
            atlas.coordinates[34].left = 1680;
            atlas.coordinates[34].top = 393;
            atlas.coordinates[34].width = 134;
            atlas.coordinates[34].height = 124;
            atlas.coordinates[35].left = 1;
            atlas.coordinates[35].top = 467;
            atlas.coordinates[35].width = 134;
            atlas.coordinates[35].height = 124;
            atlas.coordinates[36].left = 1544;
            atlas.coordinates[36].top = 364;
            atlas.coordinates[36].width = 134;
            atlas.coordinates[36].height = 124;
            atlas.coordinates[37].left = 1892;
            atlas.coordinates[37].top = 127;
            atlas.coordinates[37].width = 134;
            atlas.coordinates[37].height = 124;
            atlas.coordinates[38].left = 1892;
            atlas.coordinates[38].top = 253;
            atlas.coordinates[38].width = 134;
            atlas.coordinates[38].height = 124;
            atlas.coordinates[39].left = 1892;
            atlas.coordinates[39].top = 1;
            atlas.coordinates[39].width = 134;
            atlas.coordinates[39].height = 124;
            atlas.coordinates[40].left = 137;
            atlas.coordinates[40].top = 467;
            atlas.coordinates[40].width = 134;
            atlas.coordinates[40].height = 124;
            atlas.coordinates[41].left = 1680;
            atlas.coordinates[41].top = 519;
            atlas.coordinates[41].width = 134;
            atlas.coordinates[41].height = 124;
            atlas.coordinates[42].left = 545;
            atlas.coordinates[42].top = 524;
            atlas.coordinates[42].width = 134;
            atlas.coordinates[42].height = 124;
            atlas.coordinates[43].left = 681;
            atlas.coordinates[43].top = 524;
            atlas.coordinates[43].width = 134;
            atlas.coordinates[43].height = 124;
            atlas.coordinates[44].left = 1816;
            atlas.coordinates[44].top = 505;
            atlas.coordinates[44].width = 134;
            atlas.coordinates[44].height = 124;
            // Entries 45 to 50, 71 and 72 are 163 by 163 squares.
            atlas.coordinates[45].left = 1;
            atlas.coordinates[45].top = 302;
            atlas.coordinates[45].width = 163;
            atlas.coordinates[45].height = 163;
            atlas.coordinates[46].left = 1399;
            atlas.coordinates[46].top = 199;
            atlas.coordinates[46].width = 163;
            atlas.coordinates[46].height = 163;
            atlas.coordinates[47].left = 1234;
            atlas.coordinates[47].top = 199;
            atlas.coordinates[47].width = 163;
            atlas.coordinates[47].height = 163;
            atlas.coordinates[48].left = 166;
            atlas.coordinates[48].top = 302;
            atlas.coordinates[48].width = 163;
            atlas.coordinates[48].height = 163;
            atlas.coordinates[49].left = 1069;
            atlas.coordinates[49].top = 199;
            atlas.coordinates[49].width = 163;
            atlas.coordinates[49].height = 163;
            atlas.coordinates[50].left = 904;
            atlas.coordinates[50].top = 199;
            atlas.coordinates[50].width = 163;
            atlas.coordinates[50].height = 163;
            atlas.coordinates[51].left = 1544;
            atlas.coordinates[51].top = 490;
            atlas.coordinates[51].width = 134;
            atlas.coordinates[51].height = 124;
            atlas.coordinates[52].left = 409;
            atlas.coordinates[52].top = 467;
            atlas.coordinates[52].width = 134;
            atlas.coordinates[52].height = 124;
            // Entries 53 to 55 are the largest squares, 299 by 299, placed side by side along the
            // top row starting at x = 1.
            atlas.coordinates[53].left = 1;
            atlas.coordinates[53].top = 1;
            atlas.coordinates[53].width = 299;
            atlas.coordinates[53].height = 299;
            atlas.coordinates[54].left = 302;
            atlas.coordinates[54].top = 1;
            atlas.coordinates[54].width = 299;
            atlas.coordinates[54].height = 299;
            atlas.coordinates[55].left = 603;
            atlas.coordinates[55].top = 1;
            atlas.coordinates[55].width = 299;
            atlas.coordinates[55].height = 299;
            atlas.coordinates[56].left = 1102;
            atlas.coordinates[56].top = 1;
            atlas.coordinates[56].width = 196;
            atlas.coordinates[56].height = 196;
            atlas.coordinates[57].left = 1300;
            atlas.coordinates[57].top = 1;
            atlas.coordinates[57].width = 196;
            atlas.coordinates[57].height = 196;
            atlas.coordinates[58].left = 1696;
            atlas.coordinates[58].top = 1;
            atlas.coordinates[58].width = 194;
            atlas.coordinates[58].height = 194;
            atlas.coordinates[59].left = 904;
            atlas.coordinates[59].top = 1;
            atlas.coordinates[59].width = 196;
            atlas.coordinates[59].height = 196;
            atlas.coordinates[60].left = 1696;
            atlas.coordinates[60].top = 197;
            atlas.coordinates[60].width = 194;
            atlas.coordinates[60].height = 194;
            atlas.coordinates[61].left = 1498;
            atlas.coordinates[61].top = 1;
            atlas.coordinates[61].width = 196;
            atlas.coordinates[61].height = 196;
            // Entries 62 and 63 are wide strips (881 by 158 and 834 by 98). Entries 64 to 69 are
            // 103-pixel squares, and entry 70 is 112 pixels.
            atlas.coordinates[62].left = 661;
            atlas.coordinates[62].top = 364;
            atlas.coordinates[62].width = 881;
            atlas.coordinates[62].height = 158;
            atlas.coordinates[63].left = 421;
            atlas.coordinates[63].top = 902;
            atlas.coordinates[63].width = 834;
            atlas.coordinates[63].height = 98;
            atlas.coordinates[64].left = 1330;
            atlas.coordinates[64].top = 776;
            atlas.coordinates[64].width = 103;
            atlas.coordinates[64].height = 103;
            atlas.coordinates[65].left = 106;
            atlas.coordinates[65].top = 845;
            atlas.coordinates[65].width = 103;
            atlas.coordinates[65].height = 103;
            atlas.coordinates[66].left = 211;
            atlas.coordinates[66].top = 845;
            atlas.coordinates[66].width = 103;
            atlas.coordinates[66].height = 103;
            atlas.coordinates[67].left = 316;
            atlas.coordinates[67].top = 845;
            atlas.coordinates[67].width = 103;
            atlas.coordinates[67].height = 103;
            atlas.coordinates[68].left = 1;
            atlas.coordinates[68].top = 845;
            atlas.coordinates[68].width = 103;
            atlas.coordinates[68].height = 103;
            atlas.coordinates[69].left = 1225;
            atlas.coordinates[69].top = 776;
            atlas.coordinates[69].width = 103;
            atlas.coordinates[69].height = 103;
            atlas.coordinates[70].left = 1564;
            atlas.coordinates[70].top = 199;
            atlas.coordinates[70].width = 112;
            atlas.coordinates[70].height = 112;
            atlas.coordinates[71].left = 331;
            atlas.coordinates[71].top = 302;
            atlas.coordinates[71].width = 163;
            atlas.coordinates[71].height = 163;
            atlas.coordinates[72].left = 496;
            atlas.coordinates[72].top = 302;
            atlas.coordinates[72].width = 163;
            atlas.coordinates[72].height = 163;		
        }
		/// <summary>
		/// One name, matching NUM_LEADERBOARDS, with its purpose given in the trailing comment.
		/// </summary>
		public static string[] ios_lb_names = {
			"001" // Best Combo
		};
		
		/// <summary>
		/// Ten achievement names in a fixed order. Nine are tied to combo levels x3 to x11, and the
		/// last is listed separately.
		/// </summary>
		public static string[] google_ach_names = {
			"ACHIEVEMENT_ID_1", // x3: Well done!
			"ACHIEVEMENT_ID_2", // x4: Very good!
			"ACHIEVEMENT_ID_3", // x5: Impressive!
			"ACHIEVEMENT_ID_4", // x6: Amazing!
			"ACHIEVEMENT_ID_5", // x7: Wonderful!
			"ACHIEVEMENT_ID_6", // x8: Fantastic!
			"ACHIEVEMENT_ID_7", // x9: Extraordinary!
			"ACHIEVEMENT_ID_8", // x10: You are a god!
			"ACHIEVEMENT_ID_9", // x11: Whoa!
			
			"ACHIEVEMENT_ID_10"  // Attention Span
		};
		/// <summary>
		/// Single entry, again matching NUM_LEADERBOARDS.
		/// </summary>
		public static string[] google_lb_names = {
			"LEADERBOARD_ID_1" // Best Combo
		};		
		
        public float pause_fade = 1.0f;

        /// <summary>
        /// Copies render layer 0 from the manager, assigns the shared base material and sets its
        /// quad-growth values, then initializes it. The loop bound and url's length are both 1.
        /// </summary>
        public void InitDrawing()
        {
            url = new UnityRenderLayer[1];

            for (int i = 0; i < 1; ++i)
            {
                url[i] = game_manager.render_layer_script[i];
                url[i].material = game_manager.base_material;

                // The default is 8 steps, but the switch raises layer 0 to 24. All other settings
                // stay shared.
                url[i].X_QUADS_MIN = 128;
                url[i].X_QUADS_STEP = 128;
                url[i].X_STEPS = 8;
                switch (i)
                {
                    case 0:
                        url[i].X_STEPS = 24;
                        break;
                }

                // Called last, so InitRenderLayer sees the final X_QUADS and X_STEPS values.
                url[i].InitRenderLayer(i);
            }
        }

        /// <summary>
        /// Layer order: static guide lines and the UI background, then the grid frame and grid
        /// background, background rings and particles, the grid, foreground rings and particles,
        /// and bonus scores. The grid-group quads are then shifted, and the UI front and pause
        /// layers are drawn over them.
        /// </summary>
        public void Draw()
        {
            StartDrawing(url[0]);
            {
                // Thin vertical lines every GMGRID_SZ * 0.5 = 45 units. Here i runs from −16 to
                // −6, which places lines at x = −720 to −270, and the next loop mirrors them at
                // +270 to +720. The gap between the two sets keeps the centre clear.
                for (int i = -16; i <= -6; ++i)
                    DrawQuadUI(Vector2.right * (GMGRID_SZ * (i * 0.5f)), 1.0f, 900.0f, C_ui_bg0, 1.0f);
                for (int i = 6; i <= 16; ++i)
                    DrawQuadUI(Vector2.right * (GMGRID_SZ * (i * 0.5f)), 1.0f, 900.0f, C_ui_bg0, 1.0f);

                // Two lines at x = ±261 that differ from the others only in the 2.0 value passed
                // where the rest pass 1.0.
                DrawQuadUI(Vector2.right * 261.0f, 2.0f, 900.0f, C_ui_bg0, 1.0f);
                DrawQuadUI(Vector2.right * -261.0f, 2.0f, 900.0f, C_ui_bg0, 1.0f);

                // Horizontal strokes at x = ±450, spaced 45 units apart. Here i runs from −13 to
                // 11, so y spans −585 to 495.
                for (int i = -13; i <= 11; ++i)
                {
                    DrawQuadUI(Vector2.right * -450.0f + Vector2.up * (GMGRID_SZ * (i * 0.5f)), 180.0f, 1.0f, C_ui_bg0, 1.0f);
                    DrawQuadUI(Vector2.right * 450.0f + Vector2.up * (GMGRID_SZ * (i * 0.5f)), 180.0f, 1.0f, C_ui_bg0, 1.0f);
                }

                DrawUIBack();

                // Everything drawn from here until the PreviousQuadsOffset call belongs to the
                // grid group that the offset moves. The quads drawn before this point are not
                // moved.
                start_index = quadIndex;

                // Background rings and particles are drawn after the grid frame and background but
                // before the grid, and the foreground ones after it, so the grid is layered
                // between the two sets.
                DrawGridFrame();
                DrawGridBG();

                DrawParticlesRingBG();
                DrawParticlesBG();

                DrawGrid();

                DrawParticlesRingFG();
                DrawParticlesFG();

				DrawBonusScores();

				// Moves every quad added since start_index by −grid_center on y, which also moves
				// the particles and bonus scores along with the grid. When grid_center is 0, the
				// grid stays where it was drawn.
				PreviousQuadsOffset(start_index, Vector2.up * -grid_center);
                // Drawn after the offset, so the front UI and pause overlay keep their positions
                // and appear over the grid.
                DrawUIFront();
                DrawUIPause();

                if (debug_draw) DrawDebug();
            }
            // Ends the batch opened by StartDrawing(url[0]).
            EndDrawing();
        }

		/// <summary>
		/// For each grid cell with a positive bonus amount and remaining life, draws two rings and
		/// a "+amount" label. Their size, rise and fade are all derived from bonus_life.
		/// </summary>
		public void DrawBonusScores()
		{
			float scale, t, alpha, outer, thickness;
			Vector2 offset = Vector2.zero;
			Color col;
			Cell cell;
			// The loops index [column, row] to match grid.bonus_amt, bonus_life, bonus_cidx and
			// cells.
			for (int j = 0; j < Grid.MAX_COLUMNS; ++j)
			{
				for (int k = 0; k < Grid.MAX_ROWS; ++k)
				{
					// Both checks are needed: a cell with an amount of 0 or with life at or below
					// 0 draws nothing.
					if (grid.bonus_amt[j, k] > 0 && grid.bonus_life[j, k] > 0.0f)
					{
						// The rise grows by 10 units for every unit of life below 1.25. For
						// example, life 1.25 gives 0, life 1.0 gives 2.5 and life 0.25 gives 10.
						offset.y = (1.25f - grid.bonus_life[j, k]) * 10.0f;
						// Mathfx.Sinerp eases from 0 to 1 along a sine curve, and the result
						// scales both rings.
						t = Mathfx.Sinerp(0.0f, 1.0f, grid.bonus_life[j, k]);
						// The label is fully opaque below life 1.0. At or above 1.0 it fades as
						// (BONUS_LIFETIME − life) × 2, so it reaches 0 when life equals
						// BONUS_LIFETIME.
						alpha = (grid.bonus_life[j, k] >= 1.0f) ? (Grid.BONUS_LIFETIME - grid.bonus_life[j, k]) * 2.0f : 1.0f;
						// A tent shape that peaks at life 0.75, giving 0.75 × 44 = 33. It falls to
						// 0 at life 0 and at life 1.5, and goes negative beyond 1.5.
						thickness = (0.75f - Mathf.Abs(grid.bonus_life[j, k] - 0.75f)) * 1.0f;
						thickness = thickness * GMGRID_SZD;
						cell = grid.cells[j, k];
						// Amounts of 10 or more get a 1.35 factor instead of 0.9, so the ring is
						// 50% wider, presumably to fit more digits.
						scale = GMGRID_SZD * t * ((grid.bonus_amt[j,k] < 10) ? 0.9f : 1.35f);
						// For example, at t = 1 the ring uses scale 39.6 (or 59.4 for two digits)
						// and outer 19.8, which equals the box_pos half-width.
						outer = GMGRID_SZD * t * 0.45f;
						DrawRingBox(cell.pos + offset, scale, outer, thickness, BaseColor0(grid.bonus_cidx[j, k]), 1.0f);
						// The outline ring is 3 units larger on both measures and a fifth as
						// thick, drawn in BaseColor3 instead of BaseColor0.
						scale += 3.0f;
						outer += 3.0f;
						DrawRingBox(cell.pos + offset, scale, outer, thickness * 0.2f, BaseColor3(grid.bonus_cidx[j, k]), 1.0f);
						
						// Clamped to 0–1, then eased as 1 − (1 − t)³, a cubic ease-out. For
						// example, life 0.5 gives 1 − 0.125 = 0.875, so the text scale is 0.875 ×
						// PREVIEW_DROP ≈ 0.61.
						t = Mathf.Clamp01(grid.bonus_life[j, k]);
						t = 1.0f - (((1.0f - t) * (1.0f - t)) * (1.0f - t));

						col = BaseColor3(grid.bonus_cidx[j, k]);
						// Only the label takes the fading alpha. Both rings are passed a fixed 1.0
						// in their last argument.
						col.a = alpha;
						DrawMonoString("+" + grid.bonus_amt[j,k].ToString(), cell.pos + offset, t * PREVIEW_DROP, col);
					}
				}
			}
		}
		/// <summary>
		/// Two passes over every slot: first the shadow of each live particle with a second
		/// texture, then every live particle. This puts every shadow beneath all the particles, not
		/// just beneath its own.
		/// </summary>
		public void DrawParticlesBG()
		{
			ParticleManager pm = particle_bg;
			Color col = C_black;
			col.a = 0.4f;
			Vector2 offset = (Vector2.up * 2.0f);
			ParticleStruct part;
			// A tex_index2 of −1 or lower skips the shadow. The shadow is drawn 2 units up in
			// black at 40% alpha, scaled by scale × alpha × shadow_scale.
			for (int i = 0; i < pm.MAX_PARTICLES; ++i)
			{
				part = pm.particle[i];
				if (part.alive && part.tex_index2 > -1)
					DrawQuad(part.position + offset, part.scale * part.alpha * part.shadow_scale, col, part.tex_index2);
			}
			// Uses the same scale × alpha product as the shadow, without shadow_scale, so a
			// particle with alpha 0 is drawn at size zero.
			for (int i = 0; i < pm.MAX_PARTICLES; ++i)
			{
				part = pm.particle[i];
				if (part.alive)
					DrawQuad(part.position, part.scale * part.alpha, part.color, part.tex_index);
			}
		}
		/// <summary>
		/// Same two-pass shadow-then-particle order as DrawParticlesBG, but over particle_fg.
		/// </summary>
		public void DrawParticlesFG()
		{
			ParticleManager pm = particle_fg;
			Color col = C_black;
			col.a = 0.4f;
			Vector2 offset = (Vector2.up * 2.0f);
			ParticleStruct part;
			// Where the background pass multiplies by alpha, this pass multiplies both shadow and
			// particle scale by a_amt.
			for (int i = 0; i < pm.MAX_PARTICLES; ++i)
			{
				part = pm.particle[i];
				if (part.alive && part.tex_index2 > -1)
					DrawQuad(part.position + offset, part.scale * part.a_amt * part.shadow_scale, col, part.tex_index2);
			}
			// The second pass draws each live foreground particle with its own color and
			// tex_index, after all of the shadows.
			for (int i = 0; i < pm.MAX_PARTICLES; ++i)
			{
				part = pm.particle[i];
				if (part.alive)
					DrawQuad(part.position, part.scale * part.a_amt, part.color, part.tex_index);
			}
		}
    }
}
