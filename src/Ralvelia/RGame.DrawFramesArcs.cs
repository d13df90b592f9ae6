/*
 * Emits 2D shapes as quads straight into shared vertex, color and UV arrays. A quad occupies the
 * four slots starting at quadIndex*4, and quadIndex advances by one per quad up to numTotalQuads.
 * Each method checks the remaining room before writing and returns without drawing when it is
 * short. Input positions are y-down and are negated into the y-up vertex space, and every vertex
 * gets z_offset. Texture coordinates come from the cur_atlas rectangle at tex_index, often sampled
 * at its midpoint so that a single texel row or column stretches across a region.
 */
using UnityEngine;


namespace Ralvelia
{
	public partial class RGame
	{
		/// <summary>
		/// Draws a nine-slice frame centered on position. Corner cells are w by h, the middle cell
		/// is middle_w by middle_h, and edge cells stretch between them. The nine quads go row by
		/// row from the world top, left to right, each with corner order bottom-left, top-left,
		/// top-right, bottom-right. Example: position (100, 50), middle 40 by 20 and w = h = 8 give
		/// columns x 72–80, 80–120 and 120–128, and world rows y -40 to -32, -60 to -40 and -68 to
		/// -60.
		/// </summary>
		public void DrawFrameFullCenter(Vector2 position, float w, float h, float middle_w, float middle_h, Color c, int tex_index)
		{
			// Moves position to the top-left corner of the middle cell in y-down terms, so the
			// left column spans x - w to x and the top row sits above world y -position.y.
			position.x = position.x - middle_w * 0.5f;
			position.y = position.y - middle_h * 0.5f;

			// Nine quads are written, and the strict comparison leaves exactly enough room because
			// quadIndex can then be at most numTotalQuads - 9.
			if (quadIndex < numTotalQuads - 8)
			{
				int i = quadIndex*4;
				vertices[i].x = position.x - w; vertices[i+1].x = position.x - w; vertices[i+2].x = position.x; vertices[i+3].x = position.x;
				vertices[i].y = -position.y; vertices[i+1].y = -position.y + h; vertices[i+2].y = -position.y + h; vertices[i+3].y = -position.y;
				vertices[i].z = vertices[i+1].z = vertices[i+2].z = vertices[i+3].z = z_offset;
				colors[i] = colors[i+1] = colors[i+2] = colors[i+3] = c;
				// Corner cells map to one quarter of the atlas rectangle, split at its UV
				// midpoints. This top-left cell takes the left half in u and the half from
				// left_top.y to the midpoint in v.
				UVs[i].x = UVs[i+1].x = cur_atlas.left_top[tex_index].x;
				UVs[i+3].x = UVs[i+2].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
				UVs[i].y = UVs[i+3].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;
				UVs[i+1].y = UVs[i+2].y = cur_atlas.left_top[tex_index].y;
				quadIndex++;

				i = quadIndex*4;
				vertices[i].x = position.x; vertices[i+1].x = position.x; vertices[i+2].x = position.x + middle_w; vertices[i+3].x = position.x + middle_w;
				vertices[i].y = -position.y; vertices[i+1].y = -position.y + h; vertices[i+2].y = -position.y + h; vertices[i+3].y = -position.y;
				vertices[i].z = vertices[i+1].z = vertices[i+2].z = vertices[i+3].z = z_offset;
				colors[i] = colors[i+1] = colors[i+2] = colors[i+3] = c;
				// Every u of the top middle cell is the midpoint, so one texel column is stretched
				// across middle_w, while v still spans the top half as in the corner.
				UVs[i+3].x = UVs[i+2].x = UVs[i+1].x = UVs[i].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
				UVs[i].y = UVs[i+3].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;
				UVs[i+1].y = UVs[i+2].y = cur_atlas.left_top[tex_index].y;
				quadIndex++;

				i = quadIndex*4;
				vertices[i].x = position.x + middle_w; vertices[i+1].x = position.x + middle_w; vertices[i+2].x = position.x + middle_w + w; vertices[i+3].x = position.x + middle_w + w;
				vertices[i].y = -position.y; vertices[i+1].y = -position.y + h; vertices[i+2].y = -position.y + h; vertices[i+3].y = -position.y;
				vertices[i].z = vertices[i+1].z = vertices[i+2].z = vertices[i+3].z = z_offset;
				colors[i] = colors[i+1] = colors[i+2] = colors[i+3] = c;
				UVs[i+2].x = UVs[i+3].x = cur_atlas.right_bottom[tex_index].x;
				UVs[i].x = UVs[i+1].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
				UVs[i].y = UVs[i+3].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;
				UVs[i+1].y = UVs[i+2].y = cur_atlas.left_top[tex_index].y;
				quadIndex++;					

				// Middle row: each cell spans middle_h downward from world y -position.y.
				i = quadIndex*4;
				vertices[i].x = position.x - w; vertices[i+1].x = position.x - w; vertices[i+2].x = position.x; vertices[i+3].x = position.x;
				vertices[i].y = -position.y - middle_h; vertices[i+1].y = -position.y; vertices[i+2].y = -position.y; vertices[i+3].y = -position.y - middle_h;
				vertices[i].z = vertices[i+1].z = vertices[i+2].z = vertices[i+3].z = z_offset;
				colors[i] = colors[i+1] = colors[i+2] = colors[i+3] = c;
				UVs[i].x = UVs[i+1].x = cur_atlas.left_top[tex_index].x;
				UVs[i+3].x = UVs[i+2].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
				// All four v values are the midpoint, so a single texel row is stretched over
				// middle_h, while u still covers the left half.
				UVs[i].y = UVs[i+1].y = UVs[i+2].y = UVs[i+3].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;
				quadIndex++;

				i = quadIndex*4;
				vertices[i].x = position.x; vertices[i+1].x = position.x; vertices[i+2].x = position.x + middle_w; vertices[i+3].x = position.x + middle_w;
				vertices[i].y = -position.y - middle_h; vertices[i+1].y = -position.y; vertices[i+2].y = -position.y; vertices[i+3].y = -position.y - middle_h;
				vertices[i].z = vertices[i+1].z = vertices[i+2].z = vertices[i+3].z = z_offset;
				colors[i] = colors[i+1] = colors[i+2] = colors[i+3] = c;
				UVs[i+3].x = UVs[i+2].x = UVs[i+1].x = UVs[i].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
				// The center cell uses the midpoint in both u and v, so it is filled with one
				// texel's color.
				UVs[i].y = UVs[i+1].y = UVs[i+2].y = UVs[i+3].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;
				quadIndex++;

				i = quadIndex*4;
				vertices[i].x = position.x + middle_w; vertices[i+1].x = position.x + middle_w; vertices[i+2].x = position.x + middle_w + w; vertices[i+3].x = position.x + middle_w + w;
				vertices[i].y = -position.y - middle_h; vertices[i+1].y = -position.y; vertices[i+2].y = -position.y; vertices[i+3].y = -position.y - middle_h;
				vertices[i].z = vertices[i+1].z = vertices[i+2].z = vertices[i+3].z = z_offset;
				colors[i] = colors[i+1] = colors[i+2] = colors[i+3] = c;
				UVs[i+2].x = UVs[i+3].x = cur_atlas.right_bottom[tex_index].x;
				UVs[i].x = UVs[i+1].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
				UVs[i].y = UVs[i+1].y = UVs[i+2].y = UVs[i+3].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;
				quadIndex++;					

				// Bottom row, reaching from -position.y - middle_h down by h.
				i = quadIndex*4;
				vertices[i].x = position.x - w; vertices[i+1].x = position.x - w; vertices[i+2].x = position.x; vertices[i+3].x = position.x;
				vertices[i].y = -position.y - middle_h - h; vertices[i+1].y = -position.y - middle_h; vertices[i+2].y = -position.y - middle_h; vertices[i+3].y = -position.y - middle_h - h;
				vertices[i].z = vertices[i+1].z = vertices[i+2].z = vertices[i+3].z = z_offset;
				colors[i] = colors[i+1] = colors[i+2] = colors[i+3] = c;
				UVs[i].x = UVs[i+1].x = cur_atlas.left_top[tex_index].x;
				UVs[i+3].x = UVs[i+2].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
				UVs[i+1].y = UVs[i+2].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;
				// Bottom cells use the lower half of v: the outer edge takes right_bottom.y and
				// the inner edge the midpoint.
				UVs[i].y = UVs[i+3].y = cur_atlas.right_bottom[tex_index].y;
				quadIndex++;		

				i = quadIndex*4;
				vertices[i].x = position.x; vertices[i+1].x = position.x; vertices[i+2].x = position.x + middle_w; vertices[i+3].x = position.x + middle_w;
				vertices[i].y = -position.y - middle_h - h; vertices[i+1].y = -position.y - middle_h; vertices[i+2].y = -position.y - middle_h; vertices[i+3].y = -position.y - middle_h - h;
				vertices[i].z = vertices[i+1].z = vertices[i+2].z = vertices[i+3].z = z_offset;
				colors[i] = colors[i+1] = colors[i+2] = colors[i+3] = c;
				UVs[i+3].x = UVs[i+2].x = UVs[i+1].x = UVs[i].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
				UVs[i+1].y = UVs[i+2].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;
				UVs[i].y = UVs[i+3].y = cur_atlas.right_bottom[tex_index].y;
				quadIndex++;						

				i = quadIndex*4;
				vertices[i].x = position.x + middle_w; vertices[i+1].x = position.x + middle_w; vertices[i+2].x = position.x + middle_w + w; vertices[i+3].x = position.x + middle_w + w;
				vertices[i].y = -position.y - middle_h - h; vertices[i+1].y = -position.y - middle_h; vertices[i+2].y = -position.y - middle_h; vertices[i+3].y = -position.y - middle_h - h;
				vertices[i].z = vertices[i+1].z = vertices[i+2].z = vertices[i+3].z = z_offset;
				colors[i] = colors[i+1] = colors[i+2] = colors[i+3] = c;
				UVs[i+2].x = UVs[i+3].x = cur_atlas.right_bottom[tex_index].x;
				UVs[i].x = UVs[i+1].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
				UVs[i+1].y = UVs[i+2].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;
				UVs[i].y = UVs[i+3].y = cur_atlas.right_bottom[tex_index].y;
				quadIndex++;	
			}
		}

		/// <summary>
		/// Draws a band 2*thickness wide, centered on a circle of the given radius around position,
		/// from angle a1 to a2 in radians, as one quad per ARC_SEGMENT step. Angle 0 points to
		/// world +y, which is screen up, and increasing angles turn toward +x, since x uses the
		/// sine and y the cosine.
		/// </summary>
		public void DrawArc(Vector2 position, float radius, float a1, float a2, float thickness, Color c, int tex_index)
		{
			float seg_a1;
			float seg_a2;
			float st, st2;
			float ct, ct2;
			bool completed = false;
			int v;
			float r1 = radius - thickness;
			float r2 = radius + thickness;
			
			seg_a2 = a1;
			st2 = Mathf.Sin(seg_a2);
			ct2 = Mathf.Cos(seg_a2);

			// Returns without drawing when 20 or fewer quad slots remain.
			if (quadIndex >= numTotalQuads - 20) { return; }

			// The do-while emits at least one quad, and the last step is clamped to a2. If a2 is
			// not above a1 + ARC_SEGMENT, the single quad runs straight from a1 to a2. With a step
			// of 0.25 and a span from 0 to 0.6, the segments are 0–0.25, 0.25–0.5 and 0.5–0.6, and
			// completed then ends the loop.
			do
			{
				seg_a1 = seg_a2;
				seg_a2 = seg_a1 + ARC_SEGMENT;
				if (seg_a2 >= a2)
				{
					seg_a2 = a2;
					completed = true;
				}
				// The previous step's end sine and cosine become this step's start, so each
				// boundary is computed once and adjacent quads share exact edge positions.
				st = st2;
				ct = ct2;
				st2 = Mathf.Sin(seg_a2);
				ct2 = Mathf.Cos(seg_a2);
				v = quadIndex*4;
				// Vertices 3 and 2 are the outer and inner points at the start angle, and vertices
				// 1 and 0 are the inner and outer points at the end angle.
				vertices[v + 3].x = position.x + st * r2;    vertices[v + 3].y = -position.y + ct * r2;
				vertices[v + 2].x = position.x + st * r1;    vertices[v + 2].y = -position.y + ct * r1;
				vertices[v + 1].x = position.x + st2 * r1;    vertices[v + 1].y = -position.y + ct2 * r1;
				vertices[v + 0].x = position.x + st2 * r2;    vertices[v + 0].y = -position.y + ct2 * r2;
				vertices[v].z = vertices[v+1].z = vertices[v+2].z = vertices[v+3].z = z_offset;
				colors[v] = colors[v+1] = colors[v+2] = colors[v+3] = c;
				// u runs along the arc, with right_bottom.x at the start edge and left_top.x at
				// the end. v runs across the band, with left_top.y on the inner radius and
				// right_bottom.y on the outer one.
				UVs[v + 0].x = cur_atlas.left_top[tex_index].x;
				UVs[v + 1].x = cur_atlas.left_top[tex_index].x;
				UVs[v + 2].x = cur_atlas.right_bottom[tex_index].x;
				UVs[v + 3].x = cur_atlas.right_bottom[tex_index].x;
				UVs[v + 2].y = cur_atlas.left_top[tex_index].y;
				UVs[v + 3].y = cur_atlas.right_bottom[tex_index].y;
				UVs[v + 0].y = cur_atlas.right_bottom[tex_index].y;
				UVs[v + 1].y = cur_atlas.left_top[tex_index].y;
				quadIndex++;
			} while (!completed);
		}

		/// <summary>
		/// Draws a rectangular outline centered on position with half-extents w and h, as four
		/// trapezoids (top, right, bottom, left). Their inner corners are inset by thickness, so
		/// neighbors meet on the diagonals. Example: position (0, 0), w 10, h 5 and thickness 2
		/// give an outer box of x ±10, y ±5 and an inner box of x ±8, y ±3.
		/// </summary>
		public void DrawRingBox(Vector2 position, float w, float h, float thickness, Color c, float a, int tex_index = 50)
		{
			// The alpha argument replaces c's own alpha; c is a struct copy, so the caller's color
			// is unchanged.
			c.a = a;
			// Outlines of thickness 0.001 or less emit nothing, and the quad check leaves room for
			// the four quads written.
			if (quadIndex < numTotalQuads - 4 && thickness > 0.001f)
			{
				int i= quadIndex*4;
				// Each trapezoid lists outer corner, inner corner, inner corner, outer corner, so
				// vertices 0 and 3 lie on the outer edge and 1 and 2 on the inner edge.
				vertices[i].x = position.x + w;	vertices[1 + i].x = position.x + w - thickness;	vertices[2 + i].x = position.x - w + thickness;	vertices[3 + i].x = position.x - w;
				vertices[i].y = -position.y + h; vertices[1 + i].y = -position.y + h - thickness;	vertices[2 + i].y = -position.y + h - thickness;	vertices[3 + i].y = -position.y + h;
				vertices[i].z = vertices[i+1].z = vertices[i+2].z = vertices[i+3].z = z_offset;
				colors[i] = colors[1+i] = colors[2+i] = colors[3+i] = c;
				// Only the middle u column of the atlas rectangle is sampled, with v running from
				// right_bottom.y on the outer edge to left_top.y on the inner edge. All four sides
				// therefore share the same cross-section.
				UVs[i].x = UVs[1+i].x = UVs[3+i].x = UVs[2+i].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
				UVs[i].y = UVs[3+i].y = cur_atlas.right_bottom[tex_index].y;
				UVs[1+i].y = UVs[2+i].y = cur_atlas.left_top[tex_index].y;
				quadIndex++;

				i = quadIndex*4;
				vertices[i].x = position.x + w;	vertices[1 + i].x = position.x + w - thickness;	vertices[2 + i].x = position.x + w - thickness;	vertices[3 + i].x = position.x + w;
				vertices[i].y = -position.y - h;	vertices[1 + i].y = -position.y - h + thickness;	vertices[2 + i].y = -position.y + h - thickness;	vertices[3 + i].y = -position.y + h;
				vertices[i].z = vertices[i+1].z = vertices[i+2].z = vertices[i+3].z = z_offset;
				colors[i] = colors[1+i] = colors[2+i] = colors[3+i] = c;
				UVs[i].x = UVs[1+i].x = UVs[3+i].x = UVs[2+i].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
				UVs[i].y = UVs[3+i].y = cur_atlas.right_bottom[tex_index].y;
				UVs[1+i].y = UVs[2+i].y = cur_atlas.left_top[tex_index].y;
				quadIndex++;

				i = quadIndex*4;
				vertices[i].x = position.x - w;	vertices[1 + i].x = position.x - w + thickness;	vertices[2 + i].x = position.x + w - thickness;	vertices[3 + i].x = position.x + w;
				vertices[i].y = -position.y - h;	vertices[1 + i].y = -position.y - h + thickness;	vertices[2 + i].y = -position.y - h + thickness;	vertices[3 + i].y = -position.y - h;
				vertices[i].z = vertices[i+1].z = vertices[i+2].z = vertices[i+3].z = z_offset;
				colors[i] = colors[1+i] = colors[2+i] = colors[3+i] = c;
				UVs[i].x = UVs[1+i].x = UVs[3+i].x = UVs[2+i].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
				UVs[i].y = UVs[3+i].y = cur_atlas.right_bottom[tex_index].y;
				UVs[1+i].y = UVs[2+i].y = cur_atlas.left_top[tex_index].y;
				quadIndex++;	

				i = quadIndex*4;
				vertices[i].x = position.x - w;	vertices[1 + i].x = position.x - w + thickness;	vertices[2 + i].x = position.x - w + thickness;	vertices[3 + i].x = position.x - w;
				vertices[i].y = -position.y + h; 	vertices[1 + i].y = -position.y + h - thickness;	vertices[2 + i].y = -position.y - h + thickness;	vertices[3 + i].y = -position.y - h;
				vertices[i].z = vertices[i+1].z = vertices[i+2].z = vertices[i+3].z = z_offset;
				colors[i] = colors[1+i] = colors[2+i] = colors[3+i] = c;
				UVs[i].x = UVs[1+i].x = UVs[3+i].x = UVs[2+i].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
				UVs[i].y = UVs[3+i].y = cur_atlas.right_bottom[tex_index].y;
				UVs[1+i].y = UVs[2+i].y = cur_atlas.left_top[tex_index].y;
				quadIndex++;					
			}
		}

		/// <summary>
		/// Draws a ring band of ARC360_SEGMENTS quads covering angles from 0 to ARC360_SEGMENTS
		/// times DEGREES_ARC360, in the radians taken by Mathf.Sin. It uses the same radius,
		/// thickness, angle direction and vertex order as DrawArc.
		/// </summary>
		public void DrawArc360Inverted(Vector2 position, float radius, float thickness, Color c, int tex_index)
		{
			float a1;
			float a2;
			float st, st2;
			float ct, ct2;
			int v;
			float r1 = radius - thickness;
			float r2 = radius + thickness;
			
			a2 = 0.0f;
			st2 = Mathf.Sin(a2);
			ct2 = Mathf.Cos(a2);
			
			// Returns without drawing unless more than ARC360_SEGMENTS quad slots remain.
			if (quadIndex >= numTotalQuads - ARC360_SEGMENTS) { return; }

			// Every quad samples the middle u column of the atlas rectangle, so the texture does
			// not vary along the ring.
			float ux = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;

			for (int k = 0; k < ARC360_SEGMENTS; k++)
			{
				a1 = a2;
				st = st2;
				ct = ct2;
				// Each end angle is computed from k rather than by adding the step repeatedly, so
				// rounding does not build up around the ring.
				a2 = (k+1) * DEGREES_ARC360;
				st2 = Mathf.Sin(a2);
				ct2 = Mathf.Cos(a2);
				v = quadIndex*4;
				vertices[v + 3].x = position.x + st * r2;    vertices[v + 3].y = -position.y + ct * r2;
				vertices[v + 2].x = position.x + st * r1;    vertices[v + 2].y = -position.y + ct * r1;
				vertices[v + 1].x = position.x + st2 * r1;    vertices[v + 1].y = -position.y + ct2 * r1;
				vertices[v + 0].x = position.x + st2 * r2;    vertices[v + 0].y = -position.y + ct2 * r2;
				vertices[v].z = vertices[v+1].z = vertices[v+2].z = vertices[v+3].z = z_offset;
				colors[v] = colors[v+1] = colors[v+2] = colors[v+3] = c;
				UVs[v].x = UVs[v + 1].x = UVs[v + 2].x = UVs[v + 3].x = ux;
				// v is reversed relative to DrawArc: the outer radius (vertices 0 and 3) takes
				// left_top.y and the inner radius (vertices 1 and 2) takes right_bottom.y.
				UVs[v].y = cur_atlas.left_top[tex_index].y;
				UVs[v + 1].y = UVs[v + 2 ].y = cur_atlas.right_bottom[tex_index].y;
				UVs[v + 3].y = cur_atlas.left_top[tex_index].y;
				quadIndex++;				
			}
		}
	}
}
