/*
 * Writes quads into RGame's shared vertex, colour and UV arrays, four entries per quad starting at
 * quadIndex*4. Each Draw method first checks that there is room below numTotalQuads, then writes
 * one or more quads and advances quadIndex; if the room is short it returns without drawing.
 * Positions are given with y growing downward and stored with y negated, and every vertex gets
 * z_offset as its depth. Arcs and rings are built from quads whose corners sit on an inner and an
 * outer circle, at radius minus thickness and radius plus thickness. The PreviousQuads methods
 * change quads already written: a caller reads quadIndex before drawing, then passes it as
 * old_index to move, rotate, scale, recolour or fade every quad from there to the current end.
 */
using UnityEngine;

namespace Ralvelia
{
public partial class RGame
{
	/// <summary>
	/// Draws a dashed ring. The circle is cut into ARC360_SEGMENTS steps of DEGREES_ARC360 radians,
	/// starting at rot_offset, and only the even steps get a quad. It uses about half that many
	/// quads, yet the room check asks for the full count. Angles put sin on x and cos on y, so
	/// angle 0 points straight up in the stored y-up coordinates and growing angles turn toward +x.
	/// </summary>
	public void DrawArc360Segments( Vector2 position, float radius, float thickness, float rot_offset, Color c, int tex_index)
	{
		float a1,a2,st,st2,ct,ct2;
				
		int v = 0;
		
		float r1 = radius - thickness;
		float r2 = radius + thickness;
		
		a2 = rot_offset;
		st2 = Mathf.Sin(a2);
		ct2 = Mathf.Cos(a2);
						
		// Needs more than ARC360_SEGMENTS free quads (quadIndex must be below numTotalQuads minus
		// that count); otherwise the whole ring is skipped rather than drawn in part.
		if (quadIndex >= numTotalQuads-ARC360_SEGMENTS)
		{
			return;
		}
		
		for (int i = 0; i < ARC360_SEGMENTS; i++) 
		{
			// The previous step's end angle becomes this step's start, so each sin and cos is
			// computed once and neighbouring quads share exact edge positions.
			a1 = a2;
			st = st2;
			ct = ct2;
			
			a2 = (i+1) * DEGREES_ARC360 + rot_offset;
			st2 = Mathf.Sin(a2);
			ct2 = Mathf.Cos(a2);
								
			if (i%2==0)
			{
				v = quadIndex*4;		
			
				// Corners: v+3 is outer and v+2 inner at the start angle; v+1 is inner and v outer
				// at the end angle. The quad spans the ring's width between the two angles.
				vertices[v+3].x = position.x + st*r2;
				vertices[v+3].y = -position.y + ct*r2;
				vertices[v+2].x = position.x + st*r1;
				vertices[v+2].y = -position.y + ct*r1;
				vertices[v+1].x = position.x + st2*r1;
				vertices[v+1].y = -position.y + ct2*r1;
				vertices[v].x = position.x + st2*r2;
				vertices[v].y = -position.y + ct2*r2;
				
				vertices[v+0].z = vertices[v+1].z = vertices[v+2].z = vertices[v+3].z = z_offset;
				
				colors[v+0] = colors[v+1] = colors[v+2] = colors[v+3] = c;
				
				// The sprite's left u goes to the end-angle corners and its right u to the
				// start-angle corners. Top v lies on the outer circle and bottom v on the inner,
				// so the sprite's height runs across the ring's thickness.
				UVs[v+0].x = cur_atlas.left_top[tex_index].x;
				UVs[v+1].x = cur_atlas.left_top[tex_index].x;
				UVs[v+2].x = cur_atlas.right_bottom[tex_index].x;
				UVs[v+3].x = cur_atlas.right_bottom[tex_index].x;

				UVs[v+0].y = cur_atlas.left_top[tex_index].y;
				UVs[v+1].y = cur_atlas.right_bottom[tex_index].y;
				UVs[v+2].y = cur_atlas.right_bottom[tex_index].y;
				UVs[v+3].y = cur_atlas.left_top[tex_index].y;
				
				quadIndex++;
			}
		}
	}

	/// <summary>
	/// Draws a full ring from angle 0 in ARC360_SEGMENTS2 steps of DEGREES_ARC3602, with a quad for
	/// every step.
	/// </summary>
	public void DrawArc360Inverted2( Vector2 position, float radius, float thickness, Color c, int tex_index)
	{
		float a1,a2,st,st2,ct,ct2;
				
		int v = 0;
		
		float r1 = radius - thickness;
		float r2 = radius + thickness;
		
		a2 = 0;
		st2 = Mathf.Sin(a2);
		ct2 = Mathf.Cos(a2);
						
		if (quadIndex >= numTotalQuads-ARC360_SEGMENTS2)
		{
			return;
		}
		
		// Every corner takes the same u, the middle column of the sprite. The texture therefore
		// never changes along the ring; only v, running across the thickness (top outer, bottom
		// inner), shades it.
		float x = (cur_atlas.left_top[tex_index].x+cur_atlas.right_bottom[tex_index].x)*0.5f;
		
		for (int i = 0; i < ARC360_SEGMENTS2; i++) 
		{
			a1 = a2;
			st = st2;
			ct = ct2;
			
			a2 = (i+1) * DEGREES_ARC3602;
			st2 = Mathf.Sin(a2);
			ct2 = Mathf.Cos(a2);
						
			v = quadIndex*4;
			
			vertices[v+3].x = position.x + st*r2;
			vertices[v+3].y = -position.y + ct*r2;
			vertices[v+2].x = position.x + st*r1;
			vertices[v+2].y = -position.y + ct*r1;
			vertices[v+1].x = position.x + st2*r1;
			vertices[v+1].y = -position.y + ct2*r1;
			vertices[v].x = position.x + st2*r2;
			vertices[v].y = -position.y + ct2*r2;
			
			vertices[v+0].z = vertices[v+1].z = vertices[v+2].z = vertices[v+3].z = z_offset;
			
			colors[v+0] = colors[v+1] = colors[v+2] = colors[v+3] = c;
			
			UVs[v+0].x = x;
			UVs[v+1].x = x;
			UVs[v+2].x = x;
			UVs[v+3].x = x;
			
			UVs[v+0].y = cur_atlas.left_top[tex_index].y;
			UVs[v+1].y = cur_atlas.right_bottom[tex_index].y;
			UVs[v+2].y = cur_atlas.right_bottom[tex_index].y;
			UVs[v+3].y = cur_atlas.left_top[tex_index].y;
							
			quadIndex++;
		}
	}

	
	/// <summary>
	/// Draws an arc that starts at angle a1 and runs ARC90_SEGMENTS steps of DEGREES_ARC90, one
	/// quad per step, with the same corner order as the rings above.
	/// </summary>
	public void DrawArc90( Vector2 position, float radius, float a1, float thickness, Color c, int tex_index)
	{
		float a,a2,st,st2,ct,ct2;
				
		int v = 0;
		
		float r1 = radius - thickness;
		float r2 = radius + thickness;
		
		a2 = a1;
		st2 = Mathf.Sin(a2);
		ct2 = Mathf.Cos(a2);
						
		if (quadIndex >= numTotalQuads-ARC90_SEGMENTS)
		{
			return;
		}
		
		for (int i = 0; i < ARC90_SEGMENTS; i++) 
		{
			a = a2;
			st = st2;
			ct = ct2;
			
			a2 = a1 + (i+1) * DEGREES_ARC90;
			st2 = Mathf.Sin(a2);
			ct2 = Mathf.Cos(a2);
						
			v = quadIndex*4;
			
			vertices[v+3].x = position.x + st*r2;
			vertices[v+3].y = -position.y + ct*r2;
			vertices[v+2].x = position.x + st*r1;
			vertices[v+2].y = -position.y + ct*r1;
			vertices[v+1].x = position.x + st2*r1;
			vertices[v+1].y = -position.y + ct2*r1;
			vertices[v].x = position.x + st2*r2;
			vertices[v].y = -position.y + ct2*r2;
			
			vertices[v+0].z = vertices[v+1].z = vertices[v+2].z = vertices[v+3].z = z_offset;
			
			colors[v+0] = colors[v+1] = colors[v+2] = colors[v+3] = c;
			
			UVs[v+0].x = cur_atlas.left_top[tex_index].x;
			UVs[v+1].x = cur_atlas.left_top[tex_index].x;
			UVs[v+2].x = cur_atlas.right_bottom[tex_index].x;
			UVs[v+3].x = cur_atlas.right_bottom[tex_index].x;
			
			// Unlike DrawArc360Segments, v is turned round: the outer corners (v, v+3) take the
			// sprite's bottom v and the inner corners take its top v.
			UVs[v+2].y = cur_atlas.left_top[tex_index].y;
			UVs[v+3].y = cur_atlas.right_bottom[tex_index].y;
			UVs[v+0].y = cur_atlas.right_bottom[tex_index].y;
			UVs[v+1].y = cur_atlas.left_top[tex_index].y;
			
			quadIndex++;
		}
	}
	

	/// <summary>
	/// Draws an arc of 2*segments quads centred on rotation, reaching segments steps of
	/// DEGREES_ARC360 to either side. It is coloured c1 on the outer circle and c2 on the inner.
	/// With pinch above zero, the alpha at each edge between quads is scaled so the arc fades
	/// toward its ends.
	/// </summary>
	public void DrawRingArc( Vector2 position, float rotation, float radius, float thickness, float pinch, int segments, Color c1, Color c2, int tex_index)
	{
		float a1, a2, c, pch, st, st2, ct, ct2;
				
		int v = 0;
		
		float r1 = radius - thickness;
		float r2 = radius + thickness;
		
		a2 = rotation - segments * DEGREES_ARC360;
		// pch is the alpha factor of the edge being written. This sets the first edge: 0 when
		// pinching an arc of under 16 segments, otherwise 1.
		if (segments < 16 && pinch > 0.0f)
			pch = 0.0f;
		else
			pch = 1.0f;
		st2 = Mathf.Sin(a2);
		ct2 = Mathf.Cos(a2);
		
		if (quadIndex >= numTotalQuads-segments*2)
		{
			return;
		}
		
		for (int i = -segments; i < segments; i++) 
		{
			// c keeps the start edge's factor, so the start corners (v+2, v+3) reuse what the
			// previous quad used on its end corners and no seam shows.
			c = pch;
			a1 = a2;
			st = st2;
			ct = ct2;
			
			// Worked example: segments 4 and pinch 0.5 give edge factors 0, 0.5, 1, 1, 1, 1, 1,
			// 0.5, 0 from start to end. The term 1-|i+1|/segments falls to 0 at the last edge, and
			// dividing by pinch lets the middle reach the cap of 1. With pinch 0 the factor stays
			// 1.
			if (pinch > 0.0f)
				pch = Mathf.Min(1.0f, (1.0f - Mathf.Abs((float)(i+1)/segments))/pinch);
			
			a2 = rotation + (i+1) * DEGREES_ARC360;
			st2 = Mathf.Sin(a2);
			ct2 = Mathf.Cos(a2);
						
			v = quadIndex*4;
			
			vertices[v+3].x = position.x + st*r2;
			vertices[v+3].y = -position.y + ct*r2;
			vertices[v+2].x = position.x + st*r1;
			vertices[v+2].y = -position.y + ct*r1;
			vertices[v+1].x = position.x + st2*r1;
			vertices[v+1].y = -position.y + ct2*r1;
			vertices[v].x = position.x + st2*r2;
			vertices[v].y = -position.y + ct2*r2;
			
			vertices[v+0].z = vertices[v+1].z = vertices[v+2].z = vertices[v+3].z = z_offset;
			
			colors[v+0] = colors[v+3] = c1;
			colors[v+1] = colors[v+2] = c2;
			// The factors multiply the alpha already in c1 and c2 rather than replacing it.
			colors[v+0].a *= pch;
			colors[v+1].a *= pch;
			colors[v+2].a *= c;
			colors[v+3].a *= c;
			
			UVs[v+0].x = cur_atlas.left_top[tex_index].x;
			UVs[v+1].x = cur_atlas.left_top[tex_index].x;
			UVs[v+2].x = cur_atlas.right_bottom[tex_index].x;
			UVs[v+3].x = cur_atlas.right_bottom[tex_index].x;
			
			UVs[v+2].y = cur_atlas.left_top[tex_index].y;
			UVs[v+3].y = cur_atlas.right_bottom[tex_index].y;
			UVs[v+0].y = cur_atlas.right_bottom[tex_index].y;
			UVs[v+1].y = cur_atlas.left_top[tex_index].y;
			
			quadIndex++;
		}
	}

	/// <summary>
	/// Draws a quad hanging from position, which is the middle of one edge 2*scale.x wide. At
	/// rotation 0 the quad reaches 2*scale.y downward in the given y-down coordinates, and the
	/// whole quad turns by rotation about position.
	/// </summary>
	public void DrawQuadRotatedOffset( Vector2 position, Vector2 scale, float rotation, Color c, int tex_index)
	{
		if (quadIndex >= numTotalQuads)
		{
			return;
		}
		
		// Doubling makes scale.y the full length from the anchored edge, while scale.x stays a
		// half width.
		scale.y = scale.y*2;
		float st = Mathf.Sin(rotation);
		float ct = Mathf.Cos(rotation);
		
		int v = quadIndex*4;
		
		vertices[v+0].x = position.x - ct*scale.x - st*scale.y;
		vertices[v+1].x = position.x - ct*scale.x;
		vertices[v+2].x = position.x + ct*scale.x;
		vertices[v+3].x = position.x + ct*scale.x - st*scale.y;
		
		vertices[v+0].y = -position.y - ct*scale.y + st*scale.x;
		vertices[v+1].y = -position.y + st*scale.x;
		vertices[v+2].y = -position.y - st*scale.x;
		vertices[v+3].y = -position.y - ct*scale.y - st*scale.x;
		
		vertices[v+0].z = vertices[v+1].z = vertices[v+2].z = vertices[v+3].z = z_offset;
		
		colors[v+0] = colors[v+1] = colors[v+2] = colors[v+3] = c;
		
		UVs[v+0].x = cur_atlas.left_top[tex_index].x;
		UVs[v+1].x = cur_atlas.left_top[tex_index].x;
		UVs[v+2].x = cur_atlas.right_bottom[tex_index].x;
		UVs[v+3].x = cur_atlas.right_bottom[tex_index].x;
		
		UVs[v+2].y = cur_atlas.left_top[tex_index].y;
		UVs[v+3].y = cur_atlas.right_bottom[tex_index].y;
		UVs[v+0].y = cur_atlas.right_bottom[tex_index].y;
		UVs[v+1].y = cur_atlas.left_top[tex_index].y;
		
		quadIndex++;
	}

	/// <summary>
	/// Draws a band from position to position2, 2*thickness wide. The sprite's u runs along the
	/// line, with left u at position and right u at position2.
	/// </summary>
	public void DrawQuadLine( Vector2 position, Vector2 position2, float thickness, Color c, int tex_index)
	{
		if (quadIndex >= numTotalQuads)
		{
			return;
		}
		Vector2 s = position2 - position;
		// If the two points coincide, Unity's Normalize leaves a zero vector, so o is zero and the
		// quad collapses to no area.
		s.Normalize();
		// o is the direction turned a quarter turn and stretched to thickness: a line along +x
		// gives s = (1,0) and o = (0, thickness).
		Vector2 o = new Vector2(-s.y*thickness, s.x*thickness);
		
		int v = quadIndex*4;
		
		vertices[v+1].x = position.x - o.x;
		vertices[v+0].x = position.x + o.x;
		vertices[v+3].x = position2.x + o.x;
		vertices[v+2].x = position2.x - o.x;
		
		vertices[v+1].y = -position.y + o.y;
		vertices[v+0].y = -position.y - o.y;
		vertices[v+3].y = -position2.y - o.y;
		vertices[v+2].y = -position2.y + o.y;
		
		vertices[v+0].z = vertices[v+1].z = vertices[v+2].z = vertices[v+3].z = z_offset;
		
		colors[v+0] = colors[v+1] = colors[v+2] = colors[v+3] = c;
		
		UVs[v+0].x = cur_atlas.left_top[tex_index].x;
		UVs[v+1].x = cur_atlas.left_top[tex_index].x;
		UVs[v+2].x = cur_atlas.right_bottom[tex_index].x;
		UVs[v+3].x = cur_atlas.right_bottom[tex_index].x;
		
		UVs[v+2].y = cur_atlas.left_top[tex_index].y;
		UVs[v+3].y = cur_atlas.right_bottom[tex_index].y;
		UVs[v+0].y = cur_atlas.right_bottom[tex_index].y;
		UVs[v+1].y = cur_atlas.left_top[tex_index].y;
		
		quadIndex++;
	}
	
	/// <summary>
	/// Moves every quad from old_index to the last one written by minus offset in the given y-down
	/// coordinates. offset.y is negated first because stored positions are. If old_index is not
	/// below quadIndex, nothing changes.
	/// </summary>
	public void PreviousQuadsOffset(int old_index, Vector2 offset)
	{
		offset.y *= -1;
		int v;
		for (int i = quadIndex-1; i >=old_index; i--)
		{
			v = i*4;
			for (int j = 0; j < 4; j++)
			{
				vertices[v+j].x -= offset.x;
				vertices[v+j].y -= offset.y;
			}
		}
	}

	/// <summary>
	/// Rotates the same quads about position by rotation radians. It uses the counterclockwise
	/// formula in stored y-up coordinates, which turns the opposite way to the angle the draw
	/// methods above feed into sin and cos.
	/// </summary>
	public void PreviousQuadsRotate(int old_index, Vector2 position, float rotation)
	{
		float x1,y1;
		float st = Mathf.Sin(rotation);
		float ct = Mathf.Cos(rotation);
		position.y *= -1;
		int v;
		for (int i = quadIndex-1; i >=old_index; i--)
		{
			v = i*4;
			for (int j = 0; j < 4; j++)
			{
				x1 = vertices[v+j].x - position.x;
				y1 = vertices[v+j].y - position.y;
				
				vertices[v+j].x = position.x + ct*x1 - st*y1;
				vertices[v+j].y = position.y + st*x1 + ct*y1;
			}
		}
	}

	/// <summary>
	/// Scales each corner's distance from position, keeping position fixed: scale 2 moves a corner
	/// 3 units right of position to 6 units right.
	/// </summary>
	public void PreviousQuadsScale(int old_index, Vector2 position, float scale)
	{
		float x1,y1;
		position.y *= -1;
		int v;
		for (int i = quadIndex-1; i >=old_index; i--)
		{
			v = i*4;
			for (int j = 0; j < 4; j++)
			{
				x1 = vertices[v+j].x - position.x;
				y1 = vertices[v+j].y - position.y;
				
				vertices[v+j].x = position.x + scale*x1;
				vertices[v+j].y = position.y + scale*y1;
			}
		}
	}
	
	/// <summary>
	/// Same as the overload above, but with separate factors for x and y.
	/// </summary>
	public void PreviousQuadsScale(int old_index, Vector2 position, float sx, float sy)
	{
		float x1,y1;
		position.y *= -1;
		int v;
		for (int i = quadIndex-1; i >=old_index; i--)
		{
			v = i*4;
			for (int j = 0; j < 4; j++)
			{
				x1 = vertices[v+j].x - position.x;
				y1 = vertices[v+j].y - position.y;
				
				vertices[v+j].x = position.x + sx*x1;
				vertices[v+j].y = position.y + sy*y1;
			}
		}
	}

	/// <summary>
	/// Each quad's four corners all get corner 0's alpha times the factor, so per-corner fades such
	/// as DrawRingArc's become one value per quad.
	/// </summary>
	public void PreviousQuadsAlpha(int old_index, float alpha)
	{
		int v;
		for (int i = quadIndex-1; i >=old_index; i--)
		{
			v = i*4;
			
			colors[v+0].a = colors[v+1].a = colors[v+2].a = colors[v+3].a = colors[v].a * alpha;
		}
	}

	/// <summary>
	/// Multiplies corner 0's colour by c, channel by channel, and copies the result to the other
	/// three corners, so quads drawn with per-corner colours (DrawRingArc, DrawTile4) end up one
	/// flat colour.
	/// </summary>
	public void PreviousQuadsColor(int old_index, Color c)
	{
		int v;
		for (int i = quadIndex-1; i >=old_index; i--)
		{
			v = i*4;
			
			colors[v+0].r *= c.r;
			colors[v+0].g *= c.g;
			colors[v+0].b *= c.b;
			colors[v+0].a *= c.a;
			colors[v+1] = colors[v+2] = colors[v+3] = colors[v+0];
		}
	}

	/// <summary>
	/// Rotates and scales about position in one pass, with scale folded into sin and cos, then
	/// fades like PreviousQuadsAlpha. Scale 2 at rotation 0 gives st 0 and ct 2, so a corner 1 unit
	/// right of position ends 2 units right.
	/// </summary>
	public void PreviousQuadsModify(int old_index, Vector2 position, float rotation, float scale, float alpha)
	{
		float x1,y1;
		float st = scale*Mathf.Sin(rotation);
		float ct = scale*Mathf.Cos(rotation);
		position.y *= -1;
		int v;
		for (int i = quadIndex-1; i >=old_index; i--)
		{
			v = i*4;
			for (int j = 0; j < 4; j++)
			{
				x1 = vertices[v+j].x - position.x;
				y1 = vertices[v+j].y - position.y;
				
				vertices[v+j].x = position.x + ct*x1 - st*y1;
				vertices[v+j].y = position.y + st*x1 + ct*y1;
			}
			colors[v+0].a = colors[v+1].a = colors[v+2].a = colors[v+3].a = colors[v].a * alpha;
		}
	}
	
	/// <summary>
	/// Draws a quad with half-extents w and h around position, rotated by rotation. Alpha a
	/// replaces c's alpha, and the UVs cover the whole texture (0..1) instead of an atlas sprite.
	/// </summary>
	public void DrawTileFullRotated(Vector2 position, float w, float h, float rotation, Color c, float a)
	{
		if (quadIndex >= numTotalQuads)
			return;
		
		c.a = a;
		
		float st = Mathf.Sin(rotation);
		float ct = Mathf.Cos(rotation);
		
		int index = quadIndex*4;
		vertices[index+0].x = position.x - ct*w - st*h;
		vertices[index+1].x = position.x - ct*w + st*h;
		vertices[index+2].x = position.x + ct*w + st*h;
		vertices[index+3].x = position.x + ct*w - st*h;

		vertices[index+0].y = -position.y - ct*h + st*w;
		vertices[index+1].y = -position.y + ct*h + st*w;
		vertices[index+2].y = -position.y + ct*h - st*w;
		vertices[index+3].y = -position.y - ct*h - st*w;
		
		vertices[index+0].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = z_offset;
		
		colors[index+0] = colors[index+1] = colors[index+2] = colors[index+3] = c;
		
		// At rotation 0 the corners are bottom-left, top-left, top-right and bottom-right in
		// stored coordinates, with UVs (0,0), (0,1), (1,1) and (1,0) to match.
		UVs[index+0].x = 0;
		UVs[index+1].x = 0;
		UVs[index+2].x = 1;
		UVs[index+3].x = 1;
		
		UVs[index+2].y = 1;
		UVs[index+3].y = 0;
		UVs[index+0].y = 0;
		UVs[index+1].y = 1;
		
		quadIndex++;
	}
	
	/// <summary>
	/// The unrotated form of DrawTileFullRotated, with the same corners and UVs.
	/// </summary>
	public void DrawTileFull(Vector2 position, float w, float h, Color c, float a)
	{
		if (quadIndex >= numTotalQuads)
			return;
		
		c.a = a;
		
		int o = quadIndex*4;
		vertices[o+0].x = position.x - w;
		vertices[o+1].x = position.x - w;
		vertices[o+2].x = position.x + w;
		vertices[o+3].x = position.x + w;

		vertices[o+0].y = -position.y - h;
		vertices[o+1].y = -position.y + h;
		vertices[o+2].y = -position.y + h;
		vertices[o+3].y = -position.y - h;
		
		vertices[o+0].z = vertices[o+1].z = vertices[o+2].z = vertices[o+3].z = z_offset;
		
		colors[o+0] = colors[o+1] = colors[o+2] = colors[o+3] = c;
		
		UVs[o+0].x = 0;
		UVs[o+1].x = 0;
		UVs[o+2].x = 1;
		UVs[o+3].x = 1;
		
		UVs[o+2].y = 1;
		UVs[o+3].y = 0;
		UVs[o+0].y = 0;
		UVs[o+1].y = 1;
		
		quadIndex++;
	}
	
	/// <summary>
	/// Axis-aligned like DrawTileFull, but the UVs come from uv, which must hold at least four
	/// entries.
	/// </summary>
	public void DrawTileUV(Vector2 position, float w, float h, Color c, float a, Vector2[] uv)
	{
		if (quadIndex >= numTotalQuads)
			return;
		
		c.a = a;
		
		int o = quadIndex*4;
		vertices[o+0].x = position.x - w;
		vertices[o+1].x = position.x - w;
		vertices[o+2].x = position.x + w;
		vertices[o+3].x = position.x + w;

		vertices[o+0].y = -position.y - h;
		vertices[o+1].y = -position.y + h;
		vertices[o+2].y = -position.y + h;
		vertices[o+3].y = -position.y - h;
		
		vertices[o+0].z = vertices[o+1].z = vertices[o+2].z = vertices[o+3].z = z_offset;
		
		colors[o+0] = colors[o+1] = colors[o+2] = colors[o+3] = c;
		
		// Each corner takes u from its own uv entry but v from the entry two places away: corner 0
		// from uv[2], 1 from uv[3], 2 from uv[0] and 3 from uv[1].
		UVs[o+0].x = uv[0].x;
		UVs[o+1].x = uv[1].x;
		UVs[o+2].x = uv[2].x;
		UVs[o+3].x = uv[3].x;
		
		UVs[o+2].y = uv[0].y;
		UVs[o+3].y = uv[1].y;
		UVs[o+0].y = uv[2].y;
		UVs[o+1].y = uv[3].y;
		
		quadIndex++;
	}
	
	
	/// <summary>
	/// Rotated like DrawTileFullRotated, but here each corner takes both u and v from its own uv
	/// entry, with v flipped to 1 - v. The same uv array therefore maps differently here than in
	/// DrawTileUV.
	/// </summary>
	public void DrawTileUVRotated(Vector2 position, float w, float h, float rotation, Color c, float a, Vector2[] uv)
	{
		if (quadIndex >= numTotalQuads)
			return;
		
		c.a = a;
		
		float st = Mathf.Sin(rotation);
		float ct = Mathf.Cos(rotation);
		
		int index = quadIndex*4;
		vertices[index+0].x = position.x - ct*w - st*h;
		vertices[index+1].x = position.x - ct*w + st*h;
		vertices[index+2].x = position.x + ct*w + st*h;
		vertices[index+3].x = position.x + ct*w - st*h;

		vertices[index+0].y = -position.y - ct*h + st*w;
		vertices[index+1].y = -position.y + ct*h + st*w;
		vertices[index+2].y = -position.y + ct*h - st*w;
		vertices[index+3].y = -position.y - ct*h - st*w;
		
		vertices[index+0].z = vertices[index+1].z = vertices[index+2].z = vertices[index+3].z = z_offset;
		
		colors[index+0] = colors[index+1] = colors[index+2] = colors[index+3] = c;
		
		UVs[index+0].x = uv[0].x;
		UVs[index+1].x = uv[1].x;
		UVs[index+2].x = uv[2].x;
		UVs[index+3].x = uv[3].x;
		
		UVs[index+0].y = 1-uv[0].y;
		UVs[index+1].y = 1-uv[1].y;
		UVs[index+2].y = 1-uv[2].y;
		UVs[index+3].y = 1-uv[3].y;
		
		quadIndex++;
	}
	
	/// <summary>
	/// Draws an atlas sprite with half-extents scale, rotated about position. pivot shifts the quad
	/// relative to position in units of those half-extents; (0,0) centres it.
	/// </summary>
	public void DrawQuadWithPivot( Vector2 position, Vector2 scale, Vector2 pivot, float rotation, 
			Color c, int tex_index, bool h_flip, bool v_flip)
	{
		if (quadIndex >= numTotalQuads)
		{
			return;
		}
		
		// Worked example: scale (10,5) with pivot (0.5,0) gives pivot.x 5, s1.x 5 and s2.x 15, so
		// the quad spans from 15 left of position to 5 right. A pivot.x of 1 puts position on the
		// right edge. In y, s2.y is the extent above position in stored coordinates and s1.y the
		// extent below.
		pivot.x *=scale.x;
		pivot.y *=scale.y;
		
		Vector2 s1 = scale;
		Vector2 s2 = scale;
		s1.x -= pivot.x;
		s1.y -= pivot.y;
		s2.x += pivot.x;
		s2.y += pivot.y;
		
		float st = Mathf.Sin(rotation);
		float ct = Mathf.Cos(rotation);
		
		int v = quadIndex*4;
		
		vertices[v+0].x = position.x - ct*s2.x - st*s1.y;
		vertices[v+1].x = position.x - ct*s2.x + st*s2.y;
		vertices[v+2].x = position.x + ct*s1.x + st*s2.y;
		vertices[v+3].x = position.x + ct*s1.x - st*s1.y;
		
		vertices[v+0].y = -position.y - ct*s1.y + st*s2.x;
		vertices[v+1].y = -position.y + ct*s2.y + st*s2.x;
		vertices[v+2].y = -position.y + ct*s2.y - st*s1.x;
		vertices[v+3].y = -position.y - ct*s1.y - st*s1.x;
		
		// h_flip swaps left and right u between the corner pairs, mirroring the sprite; v_flip
		// below does the same for top and bottom v.
		if (h_flip)
		{
			UVs[v+2].x = cur_atlas.left_top[tex_index].x;
			UVs[v+3].x = cur_atlas.left_top[tex_index].x;
			UVs[v+0].x = cur_atlas.right_bottom[tex_index].x;
			UVs[v+1].x = cur_atlas.right_bottom[tex_index].x;
		}
		else
		{
			UVs[v+0].x = cur_atlas.left_top[tex_index].x;
			UVs[v+1].x = cur_atlas.left_top[tex_index].x;
			UVs[v+2].x = cur_atlas.right_bottom[tex_index].x;
			UVs[v+3].x = cur_atlas.right_bottom[tex_index].x;
		}
		
		vertices[v+0].z = vertices[v+1].z = vertices[v+2].z = vertices[v+3].z = z_offset;
		
		colors[v+0] = colors[v+1] = colors[v+2] = colors[v+3] = c;
		
		if (v_flip)
		{
			UVs[v+0].y = cur_atlas.left_top[tex_index].y;
			UVs[v+1].y = cur_atlas.right_bottom[tex_index].y;
			UVs[v+2].y = cur_atlas.right_bottom[tex_index].y;
			UVs[v+3].y = cur_atlas.left_top[tex_index].y;
		}
		else
		{
			UVs[v+2].y = cur_atlas.left_top[tex_index].y;
			UVs[v+3].y = cur_atlas.right_bottom[tex_index].y;
			UVs[v+0].y = cur_atlas.right_bottom[tex_index].y;
			UVs[v+1].y = cur_atlas.left_top[tex_index].y;
		}
		
		quadIndex++;
	}
	
	/// <summary>
	/// Writes one quad from caller-given corners, colours and UVs, index for index. Only the y of
	/// each position is negated, the UVs are used unchanged, and each array needs at least four
	/// entries.
	/// </summary>
	public void DrawTile4(Vector2[] v, Color[] c, Vector2[] uv)
	{
		if (quadIndex >= numTotalQuads)
		{
			return;
		}
		
		int i = quadIndex*4;
		
		vertices[i+0].x = v[0].x;
		vertices[i+1].x = v[1].x;
		vertices[i+2].x = v[2].x;
		vertices[i+3].x = v[3].x;
		
		vertices[i+0].y = -v[0].y;
		vertices[i+1].y = -v[1].y;
		vertices[i+2].y = -v[2].y;
		vertices[i+3].y = -v[3].y;
		
		vertices[i+0].z = vertices[i+1].z = vertices[i+2].z = vertices[i+3].z = z_offset;
		
		colors[i+0] = c[0];
		colors[i+1] = c[1];
		colors[i+2] = c[2];
		colors[i+3] = c[3];
		
		UVs[i+0].x = uv[0].x;
		UVs[i+1].x = uv[1].x;
		UVs[i+2].x = uv[2].x;
		UVs[i+3].x = uv[3].x;
		
		UVs[i+0].y = uv[0].y;
		UVs[i+1].y = uv[1].y;
		UVs[i+2].y = uv[2].y;
		UVs[i+3].y = uv[3].y;
		
		quadIndex++;
	}
	
}
}
