/*
 * Plain data for one pooled particle, written by ParticleManager's Create methods and advanced by
 * its Update; Initialize only clears position, vectors, shadow scale, colour progress and the
 * alive flag.
 */
using UnityEngine;

namespace Ralvelia {
	public struct ParticleStruct {
		public Vector2 position;
		public float shadow_scale;
		public Vector2 direction;
		public float speed;
		public float friction;
		public Color color;
		public Color c1;
		public Color c2;
		public float c_delta;
		public float c_amt;
		public Vector2 scale;
		public Vector2 growth;
		public float alpha;
		public float decay;
		public float a_amt;
		public int tex_index;
		public int tex_index2;
		public bool alive;

		public void Initialize() {
			alive = false;
			position = Vector2.zero;
			direction = Vector2.zero;
			growth = Vector2.zero;
			scale = Vector2.zero;
			shadow_scale = 0;
			c_amt = 0;
		}

		public void Destroy() {
			alive = false;
		}
	}
}
