/*
 * Plain data for one pooled ring. Create sets every animated field, starts color at c1 with c_amt
 * 0 and marks the ring alive, while RingManager.Update advances it; Initialize only clears alive.
 */
using UnityEngine;

namespace Ralvelia {
	public struct RingStruct {
		public Vector2 position;
		public float shadow_scale;
		public float rotation;
		public float rot_speed;
		public float sz_x;
		public float sz_y;
		public float grow_x;
		public float grow_y;
		public float thickness;
		public float grow_thick;
		public int tex_index;
		public int tex_index2;
		public Color clr1;
		public Color clr2;
		public Color color;
		public float c_delta;
		public float c_amt;
		public bool alive;
		public RGame game;

		public void Initialize() {
			alive = false;
		}

		public void Create ( int tx_idx, int tx_idx2, Vector2 pos, float s_scl, float rot, float rot_spd, float szx, float szy, float grwx, float grwy, float thck, float grw_thck, Color c1, Color c2, float c_dlt ) {
			tex_index = tx_idx;
			tex_index2 = tx_idx2;
			position = pos;
			shadow_scale = s_scl;
			rotation = rot;
			rot_speed = rot_spd;
			thickness = thck;
			sz_x = szx;
			sz_y = szy;
			grow_x = grwx;
			grow_y = grwy;
			grow_thick = grw_thck;
			clr1 = c1;
			clr2 = c2;
			color = c1;
			c_delta = c_dlt;
			c_amt = 0;
			alive = true;
		}

		public void Destroy() {
			alive = false;
		}
	}
}
