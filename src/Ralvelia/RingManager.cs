/*
 * Runs a fixed pool of RingStruct values as a ring buffer: each Create call fills the slot at
 * next_ring via RingStruct.Create and advances the index modulo MAX_RINGS, overwriting the oldest
 * slot. Update recolours, spins and grows live rings and kills any whose size or thickness reaches
 * 0.
 */
using UnityEngine;

namespace Ralvelia {
	public class RingManager {
		public int next_ring;
		public RGame game;
		public RingStruct[] ring;
		public int MAX_RINGS = 100;

		public RingManager (RGame g, int max_rings=100) {
			game = g;
			MAX_RINGS = max_rings;
			ring = new RingStruct[MAX_RINGS];
			for ( int i=0; i<MAX_RINGS; i++ ) ring[i].Initialize();
		}

		/// <summary>
		/// Wraps early so the next ring never lands in the final slot: with 100 rings, next_ring 99
		/// becomes 0.
		/// </summary>
		public void NotLastRing() {
			if ( next_ring > MAX_RINGS-2 ) next_ring = 0;
		}

		public void CreateRingSimple( int tx, int tx2, Vector2 pos, float s_scl, float sz, float grw, float thck, float grw_thck, Color c1, Color c2, float c_dlt ) {
			ring[next_ring].Create( tx, tx2, pos, s_scl, 0, 0, sz, sz, grw, grw, thck, grw_thck, c1, c2, c_dlt );

			next_ring = ( next_ring + 1 ) % MAX_RINGS;
		}

		public void CreateRing( int tx, int tx2, Vector2 pos, float s_scl, float szx, float szy, float grwx, float grwy, float thck, float grw_thck, Color c1, Color c2, float c_dlt ) {
			ring[next_ring].Create( tx, tx2, pos, s_scl, 0, 0, szx, szy, grwx, grwy, thck, grw_thck, c1, c2, c_dlt );

			next_ring = ( next_ring + 1 ) % MAX_RINGS;
		}

		public void CreateRingRotated( int tx, int tx2, Vector2 pos, float s_scl, float rot, float rot_spd, float sz, float grw, float thck, float grw_thck, Color c1, Color c2, float c_dlt ) {
			ring[next_ring].Create( tx, tx2, pos, s_scl, rot, rot_spd, sz, sz, grw, grw, thck, grw_thck, c1, c2, c_dlt );

			next_ring = ( next_ring + 1 ) % MAX_RINGS;
		}

		public void Update() {
			for ( int i=0; i<MAX_RINGS; i++ ) {
				if ( ring[i].alive ) {
					if ( ring[i].c_delta > 0 ) {
						ring[i].c_amt = Mathf.Min( 1, ring[i].c_amt + ring[i].c_delta * RGame.FRAMETIME_ACTUAL );
						ring[i].color = Color.Lerp( ring[i].clr1, ring[i].clr2, ring[i].c_amt );
					}
					// Rotation is kept within one turn by wrapping at RGlobal.TAU.
					if ( ring[i].rot_speed != 0 ) ring[i].rotation = ( ring[i].rotation + ring[i].rot_speed * RGame.FRAMETIME_RATIO ) % RGlobal.TAU;
					ring[i].sz_x += ring[i].grow_x * RGame.FRAMETIME_RATIO;
					ring[i].sz_y += ring[i].grow_y * RGame.FRAMETIME_RATIO;
					ring[i].thickness += ring[i].grow_thick * RGame.FRAMETIME_RATIO;

					// Uses at or below 0, so a ring shrinking to exactly 0 dies, unlike particles.
					if ( ring[i].sz_x <= 0 || ring[i].sz_y <= 0 || ring[i].thickness <= 0 ) ring[i].Destroy();
				}
			}
		}

		/// <summary>
		/// Resetting next_ring means new rings fill from slot 0 again.
		/// </summary>
		public void DestroyAll() {
			for ( int i=0; i<MAX_RINGS; i++ ) {
				ring[i].alive = false;
			}
			next_ring = 0;
		}
	}
}
