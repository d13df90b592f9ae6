/*
 * Appends textured, tinted quads to a shared vertex batch. Each call writes four positions,
 * colours and UVs into the vertices, colors and UVs arrays starting at quadIndex*4, then advances
 * quadIndex; if too few slots remain below numTotalQuads, it writes nothing. UVs come from the
 * current atlas's left_top and right_bottom entries for tex_index, and every vertex takes the
 * shared z_offset, so cur_atlas and z_offset must be set before a call. Sprite variants multiply
 * scale by the atlas sprite_size, Quad variants use scale as the final half-extent, UI variants
 * replace the colour's alpha, and Rotated variants turn the corners about position. Input y is
 * negated on output, and the two bar methods emit three quads each.
 */
using UnityEngine;
namespace Ralvelia {
public partial class RGame
{	
	#region draw
	/// <summary>
	/// Writes one rotated quad sized by the sprite's atlas size, with optional horizontal mirroring
	/// and a fade on one edge. Corner order is the same in every method here: v0 lower-left, v1
	/// upper-left, v2 upper-right, v3 lower-right, in the y-up output space before rotation.
	/// </summary>
	public void DrawSpriteRotated(Vector2 position, Vector2 scale, float rotation, Color c, int tex_index, bool flip = false, EdgeFade ef = EdgeFade.NONE)
	{
		// The sprite size is applied before the capacity check, so tex_index is read even when the
		// quad is then dropped. scale is a half-extent: the quad spans 2*scale.x by 2*scale.y.
		scale.x *= cur_atlas.sprite_size[tex_index].x;
		scale.y *= cur_atlas.sprite_size[tex_index].y;
		// A full batch silently drops the quad and leaves quadIndex unchanged; no other slot is
		// overwritten.
		if(quadIndex < numTotalQuads)
		{
			// Mathf works in radians.
			float s = Mathf.Sin(rotation);
			float cos = Mathf.Cos(rotation);
			
			// Each quad owns four consecutive vertex slots, so slot 3 starts at element 12.
			int v = quadIndex*4;
			// Each local corner (±scale.x, ±scale.y) is turned by -rotation in the y-up output
			// space. For example, rotation = π/2 gives s = 1 and cos = 0; with scale (2,1) and
			// position (0,0), v0 moves from (-2,-1) to (-1, 2).
			vertices[v  ].x = position.x - cos*scale.x - s*scale.y;
			vertices[v+1].x = position.x - cos*scale.x + s*scale.y;
			vertices[v+2].x = position.x + cos*scale.x + s*scale.y;
			vertices[v+3].x = position.x + cos*scale.x - s*scale.y;
			
			// The input y grows downward, so position.y is negated. The rotation terms are added
			// after the flip, which fixes the sense of rotation in output space.
			vertices[v  ].y = -position.y - cos*scale.y + s*scale.x;            
			vertices[v+1].y = -position.y + cos*scale.y + s*scale.x;            
			vertices[v+2].y = -position.y + cos*scale.y - s*scale.x;            
			vertices[v+3].y = -position.y - cos*scale.y - s*scale.x;	
			// All four corners share one depth, so quads in the same call sit on one plane.
			vertices[v  ].z = vertices[v+1].z = vertices[v+2].z = vertices[v+3].z = z_offset;
			
			// Color is a struct, so each element gets its own copy and the fade below can change
			// one corner's alpha without touching the others.
			colors[v  ] = colors[v+1] = colors[v+2] = colors[v+3] = c;
			
			// Fades set alpha to zero on two corners only, so the vertex colour blends from c to
			// transparent across the quad. UP clears v1 and v2, the upper edge in output space.
			// Any other value, including NONE, leaves all four corners opaque.
			switch(ef)
			{
				case EdgeFade.UP: 		colors[v+1].a = 0f; colors[v+2].a = 0f; break;
				case EdgeFade.DOWN: 	colors[v+0].a = 0f; colors[v+3].a = 0f; break;
				case EdgeFade.LEFT: 	colors[v+0].a = 0f; colors[v+1].a = 0f; break;
				case EdgeFade.RIGHT: 	colors[v+2].a = 0f; colors[v+3].a = 0f; break;
			}
	
			// Mirroring swaps the U columns: the right edge samples left_top.x and the left edge
			// samples right_bottom.x. V is set the same way in both branches.
			if(flip)
			{
				UVs[v+2].x = UVs[v+3].x = cur_atlas.left_top[tex_index].x;
				UVs[v  ].x = UVs[v+1].x = cur_atlas.right_bottom[tex_index].x;
			}
			else
			{
				UVs[v  ].x = UVs[v+1].x = cur_atlas.left_top[tex_index].x;
				UVs[v+2].x = UVs[v+3].x = cur_atlas.right_bottom[tex_index].x;
			}
			// Upper corners v1 and v2 take left_top.y and lower corners v0 and v3 take
			// right_bottom.y, so the sprite's top sits on the quad's upper edge in output space.
			UVs[v+2].y = cur_atlas.left_top[tex_index].y;
			UVs[v+3].y = cur_atlas.right_bottom[tex_index].y;
			UVs[v+0].y = cur_atlas.right_bottom[tex_index].y;
			UVs[v+1].y = cur_atlas.left_top[tex_index].y;
			
			// quadIndex advances only after all three arrays are written for this slot.
			quadIndex++;
		}
	}
	/// <summary>
	/// Unrotated, unmirrored sprite quad. It is the axis-aligned case of DrawSpriteRotated, with
	/// rotation 0 and flip false.
	/// </summary>
	public void DrawSprite(Vector2 position, Vector2 scale, Color c, int tex_index, EdgeFade ef = EdgeFade.NONE)
	{
		scale.x *= cur_atlas.sprite_size[tex_index].x;
		scale.y *= cur_atlas.sprite_size[tex_index].y;
		if(quadIndex < numTotalQuads)
		{
			int v = quadIndex*4;
			// Example: position (10,5), scale (1,1) and sprite_size (8,4) give half-extents (8,4).
			// The corners are v0 (2,-9), v1 (2,-1), v2 (18,-1) and v3 (18,-9).
			vertices[v  ].x = position.x - scale.x;
			vertices[v+1].x = position.x - scale.x;
			vertices[v+2].x = position.x + scale.x;
			vertices[v+3].x = position.x + scale.x;
	
			vertices[v  ].y = -position.y - scale.y;            
			vertices[v+1].y = -position.y + scale.y;            
			vertices[v+2].y = -position.y + scale.y;            
			vertices[v+3].y = -position.y - scale.y;
			vertices[v  ].z = vertices[v+1].z = vertices[v+2].z = vertices[v+3].z = z_offset;
			
			colors[v  ] = colors[v+1] = colors[v+2] = colors[v+3] = c;
	
			switch(ef)
			{
				case EdgeFade.UP: 		colors[v+1].a = 0f; colors[v+2].a = 0f; break;
				case EdgeFade.DOWN: 	colors[v+0].a = 0f; colors[v+3].a = 0f; break;
				case EdgeFade.LEFT: 	colors[v+0].a = 0f; colors[v+1].a = 0f; break;
				case EdgeFade.RIGHT: 	colors[v+2].a = 0f; colors[v+3].a = 0f; break;
			}
	
			UVs[v  ].x = UVs[v+1].x = cur_atlas.left_top[tex_index].x;
			UVs[v+2].x = UVs[v+3].x = cur_atlas.right_bottom[tex_index].x;
			
			UVs[v+2].y = cur_atlas.left_top[tex_index].y;
			UVs[v+3].y = cur_atlas.right_bottom[tex_index].y;
			UVs[v+0].y = cur_atlas.right_bottom[tex_index].y;
			UVs[v+1].y = cur_atlas.left_top[tex_index].y;
			
			quadIndex++;
		}
	}
	
	/// <summary>
	/// Sprite quad given as separate half-width w and half-height h, with an alpha a that replaces
	/// c's own alpha.
	/// </summary>
	public void DrawSpriteUI(Vector2 position, float w, float h, Color c, float a, int tex_index, EdgeFade ef = EdgeFade.NONE)
	{
		w *= cur_atlas.sprite_size[tex_index].x;
		h *= cur_atlas.sprite_size[tex_index].y;
		if(quadIndex < numTotalQuads)
		{
			// c is a local copy of the struct, so the caller's colour is unchanged. The edge fade
			// below still zeroes two corners after this alpha is applied.
			c.a = a;
			
			int v = quadIndex*4;
			vertices[v  ].x = position.x - w;
			vertices[v+1].x = position.x - w;
			vertices[v+2].x = position.x + w;
			vertices[v+3].x = position.x + w;
	
			vertices[v  ].y = -position.y - h;            
			vertices[v+1].y = -position.y + h;            
			vertices[v+2].y = -position.y + h;            
			vertices[v+3].y = -position.y - h;	
			vertices[v  ].z = vertices[v+1].z = vertices[v+2].z = vertices[v+3].z = z_offset;
			
			colors[v  ] = colors[v+1] = colors[v+2] = colors[v+3] = c;
			
			switch(ef)
			{
				case EdgeFade.UP: 		colors[v+1].a = 0f; colors[v+2].a = 0f; break;
				case EdgeFade.DOWN: 	colors[v+0].a = 0f; colors[v+3].a = 0f; break;
				case EdgeFade.LEFT: 	colors[v+0].a = 0f; colors[v+1].a = 0f; break;
				case EdgeFade.RIGHT: 	colors[v+2].a = 0f; colors[v+3].a = 0f; break;
			}
			
			UVs[v  ].x = UVs[v+1].x = cur_atlas.left_top[tex_index].x;
			UVs[v+2].x = UVs[v+3].x = cur_atlas.right_bottom[tex_index].x;
			UVs[v+2].y = cur_atlas.left_top[tex_index].y;
			UVs[v+3].y = cur_atlas.right_bottom[tex_index].y;
			UVs[v+0].y = cur_atlas.right_bottom[tex_index].y;
			UVs[v+1].y = cur_atlas.left_top[tex_index].y;
			
			quadIndex++;
		}
	}
	/// <summary>
	/// Rotated form of DrawSpriteUI. It uses the same corner rotation as DrawSpriteRotated, with w
	/// and h as the half-extents, but has no mirroring.
	/// </summary>
	public void DrawSpriteUIRotated(Vector2 position, float w, float h, float rotation, Color c, float a, int tex_index, EdgeFade ef = EdgeFade.NONE)
	{
		w *= cur_atlas.sprite_size[tex_index].x;
		h *= cur_atlas.sprite_size[tex_index].y;
		if(quadIndex < numTotalQuads)
		{
			c.a = a;
			
			float s = Mathf.Sin(rotation);
			float cos = Mathf.Cos(rotation);
			
			int v = quadIndex*4;
			vertices[v  ].x = position.x - cos*w - s*h;
			vertices[v+1].x = position.x - cos*w + s*h;
			vertices[v+2].x = position.x + cos*w + s*h;
			vertices[v+3].x = position.x + cos*w - s*h;
			
			vertices[v  ].y = -position.y - cos*h + s*w;            
			vertices[v+1].y = -position.y + cos*h + s*w;            
			vertices[v+2].y = -position.y + cos*h - s*w;            
			vertices[v+3].y = -position.y - cos*h - s*w;
			vertices[v  ].z = vertices[v+1].z = vertices[v+2].z = vertices[v+3].z = z_offset;
			
			colors[v  ] = colors[v+1] = colors[v+2] = colors[v+3] = c;
				
			switch(ef)
			{
				case EdgeFade.UP: 		colors[v+1].a = 0f; colors[v+2].a = 0f; break;
				case EdgeFade.DOWN: 	colors[v+0].a = 0f; colors[v+3].a = 0f; break;
				case EdgeFade.LEFT: 	colors[v+0].a = 0f; colors[v+1].a = 0f; break;
				case EdgeFade.RIGHT: 	colors[v+2].a = 0f; colors[v+3].a = 0f; break;
			}
			
			UVs[v  ].x = UVs[v+1].x = cur_atlas.left_top[tex_index].x;
			UVs[v+2].x = UVs[v+3].x = cur_atlas.right_bottom[tex_index].x;
			UVs[v+2].y = cur_atlas.left_top[tex_index].y;
			UVs[v+3].y = cur_atlas.right_bottom[tex_index].y;
			UVs[v+0].y = cur_atlas.right_bottom[tex_index].y;
			UVs[v+1].y = cur_atlas.left_top[tex_index].y;
			
			quadIndex++;
		}
	}
	
	/// <summary>
	/// Like DrawSpriteRotated, but scale is used as given, with no sprite_size factor; the atlas is
	/// read only for UVs.
	/// </summary>
	public void DrawQuadRotated(Vector2 position, Vector2 scale, float rotation, Color c, int tex_index, bool flip = false, EdgeFade ef = EdgeFade.NONE)
	{	
		if(quadIndex < numTotalQuads)
		{
			float s = Mathf.Sin(rotation);
			float cos = Mathf.Cos(rotation);
			
			int v = quadIndex*4;
			vertices[v  ].x = position.x - cos*scale.x - s*scale.y;
			vertices[v+1].x = position.x - cos*scale.x + s*scale.y;
			vertices[v+2].x = position.x + cos*scale.x + s*scale.y;
			vertices[v+3].x = position.x + cos*scale.x - s*scale.y;
			
			vertices[v  ].y = -position.y - cos*scale.y + s*scale.x;            
			vertices[v+1].y = -position.y + cos*scale.y + s*scale.x;            
			vertices[v+2].y = -position.y + cos*scale.y - s*scale.x;            
			vertices[v+3].y = -position.y - cos*scale.y - s*scale.x;
			vertices[v  ].z = vertices[v+1].z = vertices[v+2].z = vertices[v+3].z = z_offset;
			
			colors[v  ] = colors[v+1] = colors[v+2] = colors[v+3] = c;
			
			switch(ef)
			{
				case EdgeFade.UP: 		colors[v+1].a = 0f; colors[v+2].a = 0f; break;
				case EdgeFade.DOWN: 	colors[v+0].a = 0f; colors[v+3].a = 0f; break;
				case EdgeFade.LEFT: 	colors[v+0].a = 0f; colors[v+1].a = 0f; break;
				case EdgeFade.RIGHT: 	colors[v+2].a = 0f; colors[v+3].a = 0f; break;
			}
	
			// The two branches differ only in which U column goes to which side; the V assignments
			// are identical.
			if(!flip)
			{
				UVs[v  ].x = UVs[v+1].x = cur_atlas.left_top[tex_index].x;
				UVs[v+2].x = UVs[v+3].x = cur_atlas.right_bottom[tex_index].x;
				
				UVs[v+2].y = cur_atlas.left_top[tex_index].y;
				UVs[v+3].y = cur_atlas.right_bottom[tex_index].y;
				UVs[v+0].y = cur_atlas.right_bottom[tex_index].y;
				UVs[v+1].y = cur_atlas.left_top[tex_index].y;
			}
			else
			{
				UVs[v+2].x = UVs[v+3].x = cur_atlas.left_top[tex_index].x;
				UVs[v  ].x = UVs[v+1].x = cur_atlas.right_bottom[tex_index].x;
				
				UVs[v+2].y = cur_atlas.left_top[tex_index].y;
				UVs[v+3].y = cur_atlas.right_bottom[tex_index].y;
				UVs[v+0].y = cur_atlas.right_bottom[tex_index].y;
				UVs[v+1].y = cur_atlas.left_top[tex_index].y;
			}
				
			quadIndex++;
		}
	}
	/// <summary>
	/// Axis-aligned quad with scale as the final half-extent. tex_index only picks the UV
	/// rectangle.
	/// </summary>
	public void DrawQuad(Vector2 position, Vector2 scale, Color c, int tex_index, EdgeFade ef = EdgeFade.NONE)
	{
		if(quadIndex < numTotalQuads)
		{
			int v = quadIndex*4;
			vertices[v  ].x = position.x - scale.x;
			vertices[v+1].x = position.x - scale.x;
			vertices[v+2].x = position.x + scale.x;
			vertices[v+3].x = position.x + scale.x;
	
			vertices[v  ].y = -position.y - scale.y;            
			vertices[v+1].y = -position.y + scale.y;            
			vertices[v+2].y = -position.y + scale.y;            
			vertices[v+3].y = -position.y - scale.y;
			vertices[v  ].z = vertices[v+1].z = vertices[v+2].z = vertices[v+3].z = z_offset;
			
			colors[v  ] = colors[v+1] = colors[v+2] = colors[v+3] = c;
			
			switch(ef)
			{
				case EdgeFade.UP: 		colors[v+1].a = 0f; colors[v+2].a = 0f; break;
				case EdgeFade.DOWN: 	colors[v+0].a = 0f; colors[v+3].a = 0f; break;
				case EdgeFade.LEFT: 	colors[v+0].a = 0f; colors[v+1].a = 0f; break;
				case EdgeFade.RIGHT: 	colors[v+2].a = 0f; colors[v+3].a = 0f; break;
			}
	
			UVs[v  ].x = UVs[v+1].x = cur_atlas.left_top[tex_index].x;
			UVs[v+2].x = UVs[v+3].x = cur_atlas.right_bottom[tex_index].x;
			
			UVs[v+2].y = cur_atlas.left_top[tex_index].y;
			UVs[v+3].y = cur_atlas.right_bottom[tex_index].y;
			UVs[v+0].y = cur_atlas.right_bottom[tex_index].y;
			UVs[v+1].y = cur_atlas.left_top[tex_index].y;
			
			quadIndex++;
		}
	}
	/// <summary>
	/// UI quad that replaces alpha with a and uses scale as given. When tex_index is omitted it
	/// defaults to atlas entry 50.
	/// </summary>
	public void DrawQuadUI(Vector2 position, float w, float h, Color c, float a, int tex_index = 50, EdgeFade ef = EdgeFade.NONE)
	{
		if(quadIndex < numTotalQuads)
		{
			c.a = a;
			
			int v = quadIndex*4;
			vertices[v  ].x = position.x - w;
			vertices[v+1].x = position.x - w;
			vertices[v+2].x = position.x + w;
			vertices[v+3].x = position.x + w;
	
			vertices[v  ].y = -position.y - h;            
			vertices[v+1].y = -position.y + h;            
			vertices[v+2].y = -position.y + h;            
			vertices[v+3].y = -position.y - h;	
			vertices[v  ].z = vertices[v+1].z = vertices[v+2].z = vertices[v+3].z = z_offset;
			
			colors[v  ] = colors[v+1] = colors[v+2] = colors[v+3] = c;
			
			switch(ef)
			{
				case EdgeFade.UP: 		colors[v+1].a = 0f; colors[v+2].a = 0f; break;
				case EdgeFade.DOWN: 	colors[v+0].a = 0f; colors[v+3].a = 0f; break;
				case EdgeFade.LEFT: 	colors[v+0].a = 0f; colors[v+1].a = 0f; break;
				case EdgeFade.RIGHT: 	colors[v+2].a = 0f; colors[v+3].a = 0f; break;
			}
			
			UVs[v  ].x = UVs[v+1].x = cur_atlas.left_top[tex_index].x;
			UVs[v+2].x = UVs[v+3].x = cur_atlas.right_bottom[tex_index].x;
			UVs[v+2].y = cur_atlas.left_top[tex_index].y;
			UVs[v+3].y = cur_atlas.right_bottom[tex_index].y;
			UVs[v+0].y = cur_atlas.right_bottom[tex_index].y;
			UVs[v+1].y = cur_atlas.left_top[tex_index].y;
			
			quadIndex++;
		}
	}
	/// <summary>
	/// Rotated UI quad with no sprite_size factor. The alpha is replaced before the colour is
	/// copied to the corners.
	/// </summary>
	public void DrawQuadUIRotated(Vector2 position, float w, float h, float rotation, Color c, float a, int tex_index, EdgeFade ef = EdgeFade.NONE)
	{
		if(quadIndex < numTotalQuads)
		{
			float s = Mathf.Sin(rotation);
			float cos = Mathf.Cos(rotation);
			c.a = a;
			
			int v = quadIndex*4;
			vertices[v  ].x = position.x - cos*w - s*h;
			vertices[v+1].x = position.x - cos*w + s*h;
			vertices[v+2].x = position.x + cos*w + s*h;
			vertices[v+3].x = position.x + cos*w - s*h;
			
			vertices[v  ].y = -position.y - cos*h + s*w;            
			vertices[v+1].y = -position.y + cos*h + s*w;            
			vertices[v+2].y = -position.y + cos*h - s*w;            
			vertices[v+3].y = -position.y - cos*h - s*w;
			vertices[v  ].z = vertices[v+1].z = vertices[v+2].z = vertices[v+3].z = z_offset;
			
			colors[v  ] = colors[v+1] = colors[v+2] = colors[v+3] = c;
			
			switch(ef)
			{
				case EdgeFade.UP: 		colors[v+1].a = 0f; colors[v+2].a = 0f; break;
				case EdgeFade.DOWN: 	colors[v+0].a = 0f; colors[v+3].a = 0f; break;
				case EdgeFade.LEFT: 	colors[v+0].a = 0f; colors[v+1].a = 0f; break;
				case EdgeFade.RIGHT: 	colors[v+2].a = 0f; colors[v+3].a = 0f; break;
			}
			
			UVs[v  ].x = UVs[v+1].x = cur_atlas.left_top[tex_index].x;
			UVs[v+2].x = UVs[v+3].x = cur_atlas.right_bottom[tex_index].x;
			UVs[v+2].y = cur_atlas.left_top[tex_index].y;
			UVs[v+3].y = cur_atlas.right_bottom[tex_index].y;
			UVs[v+0].y = cur_atlas.right_bottom[tex_index].y;
			UVs[v+1].y = cur_atlas.left_top[tex_index].y;
			
			quadIndex++;
		}
	}
	/// <summary>
	/// Draws a vertical bar as three stacked quads of half-width scale.x: a bottom cap scale.y tall
	/// below position, a middle section height tall above it, and a top cap scale.y tall. Example:
	/// position (0,10), scale (2,3) and height 20 give y ranges -13..-10, -10..10 and 10..13 in
	/// output space.
	/// </summary>
	public void DrawBarVertical(Vector2 position, Vector2 scale, float height, Color c, int tex_index)
	{
		// Three slots are needed, so the check requires quadIndex+2 to be a valid slot. With fewer
		// free, nothing at all is drawn, never a partial bar.
		if(quadIndex < numTotalQuads-2)
		{
			int v = quadIndex*4;
			vertices[v  ].x = position.x - scale.x;
			vertices[v+1].x = position.x - scale.x;
			vertices[v+2].x = position.x + scale.x;
			vertices[v+3].x = position.x + scale.x;
	
			// The bottom cap ends at the bar's origin, -position.y, rather than being centred on
			// it.
			vertices[v  ].y = -position.y - scale.y;            
			vertices[v+1].y = -position.y;            
			vertices[v+2].y = -position.y;            
			vertices[v+3].y = -position.y - scale.y;
			vertices[v  ].z = vertices[v+1].z = vertices[v+2].z = vertices[v+3].z = z_offset;
			
			colors[v  ] = colors[v+1] = colors[v+2] = colors[v+3] = c;
	
			UVs[v  ].x = UVs[v+1].x = cur_atlas.left_top[tex_index].x;
			UVs[v+2].x = UVs[v+3].x = cur_atlas.right_bottom[tex_index].x;
			
			// The bottom cap samples only the lower half of the sprite, from right_bottom.y up to
			// the midpoint row.
			UVs[v+2].y = (cur_atlas.left_top[tex_index].y+cur_atlas.right_bottom[tex_index].y)*0.5f;
			UVs[v+3].y = cur_atlas.right_bottom[tex_index].y;
			UVs[v+0].y = cur_atlas.right_bottom[tex_index].y;
			UVs[v+1].y = UVs[v+2].y;
			
			quadIndex++;
	
			v = quadIndex*4;
			vertices[v  ].x = position.x - scale.x;
			vertices[v+1].x = position.x - scale.x;
			vertices[v+2].x = position.x + scale.x;
			vertices[v+3].x = position.x + scale.x;
	
			// The middle quad stretches height units between the two caps. A negative height would
			// place the top cap below the origin.
			vertices[v  ].y = -position.y;            
			vertices[v+1].y = -position.y + height;            
			vertices[v+2].y = -position.y + height;            
			vertices[v+3].y = -position.y;
			vertices[v  ].z = vertices[v+1].z = vertices[v+2].z = vertices[v+3].z = z_offset;
			
			colors[v  ] = colors[v+1] = colors[v+2] = colors[v+3] = c;
	
			UVs[v  ].x = UVs[v+1].x = cur_atlas.left_top[tex_index].x;
			UVs[v+2].x = UVs[v+3].x = cur_atlas.right_bottom[tex_index].x;
			
			// All four V values sit on the midpoint row, so the middle repeats that one row of the
			// sprite along its whole length without distortion.
			UVs[v+2].y = (cur_atlas.left_top[tex_index].y+cur_atlas.right_bottom[tex_index].y)*0.5f;
			UVs[v+3].y = UVs[v+2].y;
			UVs[v+0].y = UVs[v+2].y;
			UVs[v+1].y = UVs[v+2].y;
			
			quadIndex++;
	
			v = quadIndex*4;
			vertices[v  ].x = position.x - scale.x;
			vertices[v+1].x = position.x - scale.x;
			vertices[v+2].x = position.x + scale.x;
			vertices[v+3].x = position.x + scale.x;
	
			// The top cap starts where the middle ends and samples the upper half of the sprite,
			// from the midpoint to left_top.y.
			vertices[v  ].y = -position.y + height;            
			vertices[v+1].y = -position.y + height + scale.y;            
			vertices[v+2].y = -position.y + height + scale.y;            
			vertices[v+3].y = -position.y + height;
			vertices[v  ].z = vertices[v+1].z = vertices[v+2].z = vertices[v+3].z = z_offset;
			
			colors[v  ] = colors[v+1] = colors[v+2] = colors[v+3] = c;
	
			UVs[v  ].x = UVs[v+1].x = cur_atlas.left_top[tex_index].x;
			UVs[v+2].x = UVs[v+3].x = cur_atlas.right_bottom[tex_index].x;
			
			UVs[v+2].y = cur_atlas.left_top[tex_index].y;
			UVs[v+3].y = (cur_atlas.left_top[tex_index].y+cur_atlas.right_bottom[tex_index].y)*0.5f;
			UVs[v+0].y = UVs[v+3].y;
			UVs[v+1].y = cur_atlas.left_top[tex_index].y;
			
			quadIndex++;
		}
	}
	
	// The horizontal twin of DrawBarVertical, centred on position: end caps w wide around a middle
	// width long, all 2*h high; the caps take the sprite's outer halves, the middle its centre column.
	public void DrawQuadBarHorizontal(Vector2 position, float w, float h, float width, Color c, int tex_index)
	{
		// As with the vertical bar, all three quads must fit or none is written.
		if(quadIndex < numTotalQuads-2)
		{
			// mid is the U midpoint of the sprite. The caps sample left_top.x..mid and
			// mid..right_bottom.x, and the middle quad samples only the mid column.
			float mid = (cur_atlas.left_top[tex_index].x+cur_atlas.right_bottom[tex_index].x)*0.5f;
			// These are the four x edges of the three quads. Example: position.x 0, width 10 and w
			// 2 give {-7, -5, 5, 7}, so the bar is 14 wide in total.
			float[] x = { position.x - width*0.5f - w, position.x - width*0.5f, position.x + width*0.5f, position.x + width*0.5f + w };
			float[] u = { cur_atlas.left_top[tex_index].x, mid, mid, cur_atlas.right_bottom[tex_index].x };
			// Quad i spans x[i]..x[i+1] and samples u[i]..u[i+1]. quadIndex is incremented inside
			// the loop, so each pass writes the next slot.
			for(int i = 0; i < 3; i++)
			{
				int v = quadIndex*4;
				vertices[v  ].x = vertices[v+1].x = x[i];
				vertices[v+2].x = vertices[v+3].x = x[i+1];
				vertices[v  ].y = vertices[v+3].y = -position.y - h;
				vertices[v+1].y = vertices[v+2].y = -position.y + h;
				vertices[v  ].z = vertices[v+1].z = vertices[v+2].z = vertices[v+3].z = z_offset;
				
				colors[v  ] = colors[v+1] = colors[v+2] = colors[v+3] = c;
				
				UVs[v  ].x = UVs[v+1].x = u[i];
				UVs[v+2].x = UVs[v+3].x = u[i+1];
				// Upper corners take left_top.y and lower corners take right_bottom.y, matching
				// the single-quad methods.
				UVs[v+1].y = UVs[v+2].y = cur_atlas.left_top[tex_index].y;
				UVs[v  ].y = UVs[v+3].y = cur_atlas.right_bottom[tex_index].y;
				
				quadIndex++;
			}
		}
	}
	
	/// <summary>
	/// Rotated quad with no sprite_size factor and no mirroring, whose faded edge is chosen by an
	/// integer dir instead of EdgeFade.
	/// </summary>
	public void DrawQuadRotatedFaded(Vector2 position, Vector2 scale, float rotation, Color c, int tex_index, int dir)
	{	
		if(quadIndex < numTotalQuads)
		{
			float s = Mathf.Sin(rotation);
			float cos = Mathf.Cos(rotation);
			
			int v = quadIndex*4;
			vertices[v  ].x = position.x - cos*scale.x - s*scale.y;
			vertices[v+1].x = position.x - cos*scale.x + s*scale.y;
			vertices[v+2].x = position.x + cos*scale.x + s*scale.y;
			vertices[v+3].x = position.x + cos*scale.x - s*scale.y;
			
			vertices[v  ].y = -position.y - cos*scale.y + s*scale.x;            
			vertices[v+1].y = -position.y + cos*scale.y + s*scale.x;            
			vertices[v+2].y = -position.y + cos*scale.y - s*scale.x;            
			vertices[v+3].y = -position.y - cos*scale.y - s*scale.x;
			vertices[v  ].z = vertices[v+1].z = vertices[v+2].z = vertices[v+3].z = z_offset;
			
			colors[v  ] = colors[v+1] = colors[v+2] = colors[v+3] = c;
			
			// dir picks the pair of corners made transparent: 0 is the left edge (v0, v1), 1 the
			// upper (v1, v2), 2 the right (v2, v3), and 3 the lower (v3, v0). Any other value
			// leaves the quad unfaded.
			switch(dir)
			{
				case 0: colors[v].a = colors[v+1].a = 0f; break;
				case 1: colors[v+1].a = colors[v+2].a = 0f; break;
				case 2: colors[v+2].a = colors[v+3].a = 0f; break;
				case 3: colors[v+3].a = colors[v+0].a = 0f; break;
			}
	
			UVs[v  ].x = UVs[v+1].x = cur_atlas.left_top[tex_index].x;
			UVs[v+2].x = UVs[v+3].x = cur_atlas.right_bottom[tex_index].x;
			
			UVs[v+2].y = cur_atlas.left_top[tex_index].y;
			UVs[v+3].y = cur_atlas.right_bottom[tex_index].y;
			UVs[v+0].y = cur_atlas.right_bottom[tex_index].y;
			UVs[v+1].y = cur_atlas.left_top[tex_index].y;
			
			quadIndex++;
		}
	}
	#endregion
}
}
