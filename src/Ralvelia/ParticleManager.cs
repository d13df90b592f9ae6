/*
 * Runs a fixed-size pool of ParticleStruct values as a ring buffer: each Create method fills the
 * slot at next_particle and advances it modulo MAX_PARTICLES, overwriting the oldest slot whether
 * or not it is still alive. Update moves, fades, grows and recolours live particles, marking them
 * dead when alpha runs out or a scale goes negative. Colour and alpha advance by
 * RGame.FRAMETIME_ACTUAL, while speed, position and growth advance by RGame.FRAMETIME_RATIO.
 */
using UnityEngine;

namespace Ralvelia {
	public class ParticleManager {
		public const int DEF_MAX_PARTICLES = 500;
		public int next_particle;
		public RGame game;
		/// <summary>
		/// An array of structs, so particle[i].field = value writes straight into the pooled
		/// element.
		/// </summary>
		public ParticleStruct[] particle;
		public int MAX_PARTICLES = DEF_MAX_PARTICLES;

		public ParticleManager (RGame g, int num=DEF_MAX_PARTICLES) {
			game = g;
			MAX_PARTICLES = num;
			particle = new ParticleStruct[MAX_PARTICLES];

			for ( int i=0; i<MAX_PARTICLES; i++ ) particle[i].Initialize();
		}


		/// <summary>
		/// A stationary particle. friction is not written and keeps the slot's previous value,
		/// which only matters through Update's speed term and is clamped there at 0. decay is drawn
		/// from [dcy1,dcy2].
		/// </summary>
		public void CreateSimple( Vector2 pos, int tx, int tx2, float s_scl, float scl, float grw, Color clr1, Color clr2, float c_dlt, float dcy1, float dcy2, float a ) {
			particle[next_particle].position.x = pos.x;
			particle[next_particle].position.y = pos.y;
			particle[next_particle].direction.x = 0;
			particle[next_particle].direction.y = 0;
			particle[next_particle].speed = 0;
			particle[next_particle].scale.x = scl;
			particle[next_particle].scale.y = scl;
			particle[next_particle].growth.x = grw;
			particle[next_particle].growth.y = grw;
			particle[next_particle].alpha = a;
			particle[next_particle].decay = Random.Range(dcy1,dcy2);
			particle[next_particle].c1 = clr1;
			particle[next_particle].c2 = clr2;
			particle[next_particle].c_delta = c_dlt;
			particle[next_particle].alive = true;
			particle[next_particle].tex_index = tx;
			particle[next_particle].tex_index2 = tx2;
			particle[next_particle].shadow_scale = s_scl;
			particle[next_particle].c_amt = 0;
			particle[next_particle].color = clr1;

			// With 500 slots, index 499 wraps to 0.
			next_particle = ( next_particle + 1 ) % MAX_PARTICLES;
		}

		/// <summary>
		/// Like CreateSimple but with separate x and y scale and growth and a fixed decay.
		/// </summary>
		public void CreateSimpleXY( Vector2 pos, int tx, int tx2, float s_scl, float sclx, float scly, float grwx, float grwy, Color clr1, Color clr2, float c_dlt, float dcy, float a ) {
			particle[next_particle].position.x = pos.x;
			particle[next_particle].position.y = pos.y;
			particle[next_particle].direction.x = 0;
			particle[next_particle].direction.y = 0;
			particle[next_particle].speed = 0;
			particle[next_particle].scale.x = sclx;
			particle[next_particle].scale.y = scly;
			particle[next_particle].growth.x = grwx;
			particle[next_particle].growth.y = grwy;
			particle[next_particle].alpha = a;
			particle[next_particle].decay = dcy;
			particle[next_particle].c1 = clr1;
			particle[next_particle].c2 = clr2;
			particle[next_particle].c_delta = c_dlt;
			particle[next_particle].alive = true;
			particle[next_particle].tex_index = tx;
			particle[next_particle].tex_index2 = tx2;
			particle[next_particle].shadow_scale = s_scl;
			particle[next_particle].c_amt = 0;
			particle[next_particle].color = clr1;

			next_particle = ( next_particle + 1 ) % MAX_PARTICLES;
		}

		/// <summary>
		/// Each particle starts already offset from pos along its random unit direction by its own
		/// speed: a speed of 5 places it 5 units out. A cnt larger than MAX_PARTICLES overwrites
		/// particles from this same call.
		/// </summary>
		public void CreateExplosion( Vector2 pos, int cnt, int tx, int tx2, float s_scl, float spd1, float spd2, float frc, float scl, float grw, Color clr1, Color clr2, float c_dlt, float dcy1, float dcy2, float a ) {
			for ( int i=0; i<cnt; i++ ) {
				particle[next_particle].speed = Random.Range(spd1,spd2);
				particle[next_particle].direction = RGlobal.RandomUnitVector();

				particle[next_particle].position.x = pos.x + particle[next_particle].direction.x * particle[next_particle].speed;
				particle[next_particle].position.y = pos.y + particle[next_particle].direction.y * particle[next_particle].speed;
				particle[next_particle].friction = frc;
				particle[next_particle].scale.x = scl;
				particle[next_particle].scale.y = scl;
				particle[next_particle].growth.x = grw;
				particle[next_particle].growth.y = grw;
				particle[next_particle].alpha = a;
				particle[next_particle].decay = Random.Range(dcy1,dcy2);
				particle[next_particle].c1 = clr1;
				particle[next_particle].c2 = clr2;
				particle[next_particle].c_delta = c_dlt;
				particle[next_particle].alive = true;
				particle[next_particle].tex_index = tx;
				particle[next_particle].tex_index2 = tx2;
				particle[next_particle].shadow_scale = s_scl;
				particle[next_particle].c_amt = 0;
				particle[next_particle].color = clr1;

				next_particle = ( next_particle + 1 ) % MAX_PARTICLES;
			}
		}

		/// <summary>
		/// Lays out a cnt by cnt square centred on pos, spc apart. For cnt 4, off is 1.5 and the
		/// column term i%cnt gives offsets 1.5, 0.5, -0.5, -1.5 times spc; the row uses i/cnt. Each
		/// piece flies in a random cardinal direction.
		/// </summary>
		public void CreateBoxBlast( Vector2 pos, int tx, int tx2, float s_scl, int cnt, float spc, float spd1, float spd2, float frc, float scl, float grw, Color clr1, Color clr2, float c_dlt, float dcy1, float dcy2, float a ) {
			// e.g. box of 4x4
			float off = 0.5f * ( cnt-1 );
			for ( int i=0; i<cnt*cnt; i++ ) {
				particle[next_particle].position.x = pos.x + ( off-(i%cnt) ) * spc;
				particle[next_particle].position.y = pos.y + ( off-(i/cnt) ) * spc;
				particle[next_particle].direction = RGlobal.RandomCardinalVector();
				particle[next_particle].speed = Random.Range(spd1,spd2);
				particle[next_particle].friction = frc;
				particle[next_particle].scale.x = scl;
				particle[next_particle].scale.y = scl;
				particle[next_particle].growth.x = grw;
				particle[next_particle].growth.y = grw;
				particle[next_particle].alpha = a;
				particle[next_particle].decay = Random.Range(dcy1,dcy2);
				particle[next_particle].c1 = clr1;
				particle[next_particle].c2 = clr2;
				particle[next_particle].c_delta = c_dlt;
				particle[next_particle].alive = true;
				particle[next_particle].tex_index = tx;
				particle[next_particle].tex_index2 = tx2;
				particle[next_particle].shadow_scale = s_scl;
				particle[next_particle].c_amt = 0;
				particle[next_particle].color = clr1;

				next_particle = ( next_particle + 1 ) % MAX_PARTICLES;
			}
		}

		public void Update() {
			for ( int i=0; i<MAX_PARTICLES; i++ ) {
				if ( particle[i].alive ) {
					if ( particle[i].c_delta > 0 ) {
						// c_amt is capped at 1 so the lerp stops at c2; particles with c_delta of
						// 0 keep their colour.
						particle[i].c_amt = Mathf.Min( 1, particle[i].c_amt + particle[i].c_delta*RGame.FRAMETIME_ACTUAL );
						particle[i].color = Color.Lerp( particle[i].c1, particle[i].c2, particle[i].c_amt );
					}

					particle[i].alpha -= particle[i].decay*RGame.FRAMETIME_ACTUAL;
					// An ease-out of alpha: alpha 0.5 gives a_amt 0.75.
					particle[i].a_amt = 1.0f - ( 1.0f - particle[i].alpha ) * ( 1.0f - particle[i].alpha );
					// Drag grows with speed: friction 0.1 at speed 9 removes 1.0 per unit of
					// FRAMETIME_RATIO, and the result never drops below 0.
					particle[i].speed = Mathf.Max( 0, particle[i].speed - (particle[i].friction + particle[i].friction*particle[i].speed) * RGame.FRAMETIME_RATIO );

					particle[i].position.x += particle[i].direction.x * particle[i].speed * RGame.FRAMETIME_RATIO;
					particle[i].position.y += particle[i].direction.y * particle[i].speed * RGame.FRAMETIME_RATIO;
					particle[i].scale.x += particle[i].growth.x * RGame.FRAMETIME_RATIO;
					particle[i].scale.y += particle[i].growth.y * RGame.FRAMETIME_RATIO;

					// A scale of exactly 0 keeps the particle alive; only a negative scale or
					// alpha at or below 0 kills it.
					if ( particle[i].alpha <= 0 || particle[i].scale.x < 0 || particle[i].scale.y < 0 ) particle[i].alive = false;
				}
			}
		}
	}
}
