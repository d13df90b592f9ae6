/*
 * Appends a hollow nine-slice frame to the shared vertex, color and UV buffers. Eight quads
 * surround a middle region of middle_w by middle_h, and that region gets no geometry. Each quad
 * fills four consecutive slots from quadIndex * 4 and advances quadIndex, so successive calls pack
 * their quads one after another. The atlas entry tex_index is split at its midpoint on both axes:
 * corner quads take the four quarters, and edge quads sample only the midline so they stretch.
 */
using UnityEngine;


namespace Ralvelia
{
	public partial class RGame
	{

	
	
	
	
		/// <summary>
		/// position is the center of the middle region, with y growing downward. w is the width of
		/// the left and right columns, and h is the height of the top and bottom rows. Every quad
		/// gets color c and depth z_offset.
		/// </summary>
		public void DrawFrameEmptyCenter(Vector2 position, float w, float h, float middle_w, float middle_h, Color c, int tex_index)
		{
	
			// Shifts position from the center to the top-left of the middle region. For example, a
			// center of (100, 50) with a 40 by 20 middle becomes (80, 40).
			position.x -= middle_w*.5f;
			position.y -= middle_h*.5f;
	
			// The check requires quadIndex + 7 to be a valid quad, so all eight quads fit.
			// Otherwise nothing is written and quadIndex stays unchanged.
			if(quadIndex < numTotalQuads-7)
			{
				int i = quadIndex * 4;
	
						
				// Top-left corner. Vertices run 0 lower-left, 1 upper-left, 2 upper-right and 3
				// lower-right in mesh space, and every quad below keeps that order.
				vertices[i + 0].x = position.x - w;
				vertices[i + 1].x = position.x - w;
				vertices[i + 2].x = position.x ;
				vertices[i + 3].x = position.x ;			
							
				// Negating y puts rows lower on screen at smaller mesh y. The top row spans
				// -position.y up to -position.y + h, which is -40 to -32 in the example with h =
				// 8.
				vertices[i + 0].y = -position.y;
				vertices[i + 1].y = -position.y + h;
				vertices[i + 2].y = -position.y + h;
				vertices[i + 3].y = -position.y;
	
	
				vertices[i + 0].z = vertices[i + 1].z = vertices[i + 2].z = vertices[i + 3].z = z_offset;
		                              
				colors[i + 0] = colors[i + 1] = colors[i + 2] = colors[i + 3] = c;	
			
				// Uses the left half of the texture in u. In v, vertices 1 and 2 take left_top.y
				// and vertices 0 and 3 take the vertical midpoint.
				UVs[i + 0].x = UVs[i + 1].x = cur_atlas.left_top[tex_index].x;
				UVs[i + 3].x = UVs[i + 2].x = (cur_atlas.left_top[tex_index].x+cur_atlas.right_bottom[tex_index].x)*.5f;
	
				UVs[i + 0].y = UVs[i + 3].y = (cur_atlas.left_top[tex_index].y+cur_atlas.right_bottom[tex_index].y)*.5f;;
				UVs[i + 1].y = UVs[i + 2].y = cur_atlas.left_top[tex_index].y;
				
				
				// Must advance before recomputing i, or the next quad would overwrite this one.
				++quadIndex;
	
				
				i = quadIndex * 4;
	
	
				// The top edge spans exactly the middle width, x 80 to 120 in the example.
				vertices[i + 0].x = position.x;
				vertices[i + 1].x = position.x;
				vertices[i + 2].x = position.x + middle_w;
				vertices[i + 3].x = position.x + middle_w;			
							
				vertices[i + 0].y = -position.y;
				vertices[i + 1].y = -position.y + h;
				vertices[i + 2].y = -position.y + h;
				vertices[i + 3].y = -position.y;
	
				vertices[i + 0].z = vertices[i + 1].z = vertices[i + 2].z = vertices[i + 3].z = z_offset;
		                              
				colors[i + 0] = colors[i + 1] = colors[i + 2] = colors[i + 3] = c;	
				
				// All four u values equal the horizontal midpoint, so one texel column is
				// stretched across middle_w.
				UVs[i + 3].x = UVs[i + 2].x = UVs[i + 1].x = UVs[i + 0].x = (cur_atlas.left_top[tex_index].x+cur_atlas.right_bottom[tex_index].x)*.5f;
	
				UVs[i + 0].y = UVs[i + 3].y = (cur_atlas.left_top[tex_index].y+cur_atlas.right_bottom[tex_index].y)*.5f;;
				UVs[i + 1].y = UVs[i + 2].y = cur_atlas.left_top[tex_index].y;
	
				++quadIndex;
				i = quadIndex * 4;
	
						
				// Top-right corner, which mirrors the top-left UVs using the right half in u.
				vertices[i + 0].x = position.x + middle_w;
				vertices[i + 1].x = position.x + middle_w;
				vertices[i + 2].x = position.x + middle_w + w;
				vertices[i + 3].x = position.x + middle_w + w ;			
							
				vertices[i + 0].y = -position.y;
				vertices[i + 1].y = -position.y + h;
				vertices[i + 2].y = -position.y + h;
				vertices[i + 3].y = -position.y;
	
	
				vertices[i + 0].z = vertices[i + 1].z = vertices[i + 2].z = vertices[i + 3].z = z_offset;
		                              
				
				colors[i + 0] = colors[i + 1] = colors[i + 2] = colors[i + 3] = c;	
	
				UVs[i + 2].x = UVs[i + 3].x = cur_atlas.right_bottom[tex_index].x;
				UVs[i + 0].x = UVs[i + 1].x = (cur_atlas.left_top[tex_index].x+cur_atlas.right_bottom[tex_index].x)*.5f;
	
				UVs[i + 3].y = UVs[i + 0].y = (cur_atlas.left_top[tex_index].y+cur_atlas.right_bottom[tex_index].y)*.5f;;
				UVs[i + 1].y = UVs[i + 2].y = cur_atlas.left_top[tex_index].y;
	
	
				++quadIndex;
	
				i = quadIndex * 4;
						
				// Left edge, level with the middle region: mesh y runs from -60 to -40 in the
				// example.
				vertices[i + 0].x = position.x - w;
				vertices[i + 1].x = position.x - w;
				vertices[i + 2].x = position.x ;
				vertices[i + 3].x = position.x ;			
							
				vertices[i + 0].y = -position.y -middle_h;
				vertices[i + 1].y = -position.y ;
				vertices[i + 2].y = -position.y ;
				vertices[i + 3].y = -position.y -middle_h;
	
	
				vertices[i + 0].z = vertices[i + 1].z = vertices[i + 2].z = vertices[i + 3].z = z_offset;
		                              
				colors[i + 0] = colors[i + 1] = colors[i + 2] = colors[i + 3] = c;	
	
				UVs[i + 0].x = UVs[i + 1].x = cur_atlas.left_top[tex_index].x;
				UVs[i + 3].x = UVs[i + 2].x = (cur_atlas.left_top[tex_index].x+cur_atlas.right_bottom[tex_index].x)*.5f;
	
				// All four v values equal the vertical midpoint, so one texel row is stretched
				// over middle_h.
				UVs[i + 0].y = UVs[i + 3].y = UVs[i + 1].y = UVs[i + 2].y = (cur_atlas.left_top[tex_index].y+cur_atlas.right_bottom[tex_index].y)*.5f;
				
				
				++quadIndex;
	
	
				i = quadIndex * 4;
	
	
				vertices[i + 0].x = position.x + middle_w;
				vertices[i + 1].x = position.x + middle_w;
				vertices[i + 2].x = position.x + middle_w + w;
				vertices[i + 3].x = position.x + middle_w + w;			
							
				vertices[i + 0].y = -position.y -middle_h;
				vertices[i + 1].y = -position.y ;
				vertices[i + 2].y = -position.y ;
				vertices[i + 3].y = -position.y -middle_h;
	
				vertices[i + 0].z = vertices[i + 1].z = vertices[i + 2].z = vertices[i + 3].z = z_offset;
		                              
				colors[i + 0] = colors[i + 1] = colors[i + 2] = colors[i + 3] = c;	
				
				UVs[i + 2].x = UVs[i + 3].x = cur_atlas.right_bottom[tex_index].x;
				UVs[i + 0].x = UVs[i + 1].x = (cur_atlas.left_top[tex_index].x+cur_atlas.right_bottom[tex_index].x)*.5f;
	
				UVs[i + 0].y = UVs[i + 3].y = UVs[i+1].y = UVs[i+2].y= (cur_atlas.left_top[tex_index].y+cur_atlas.right_bottom[tex_index].y)*.5f;;
				
				++quadIndex;
	
				i = quadIndex * 4;
						
				// Bottom-left corner, below the middle region: mesh y runs from -68 to -60 in the
				// example.
				vertices[i + 0].x = position.x - w;
				vertices[i + 1].x = position.x - w;
				vertices[i + 2].x = position.x ;
				vertices[i + 3].x = position.x ;			
							
				vertices[i + 0].y = -position.y - middle_h - h;
				vertices[i + 1].y = -position.y - middle_h;
				vertices[i + 2].y = -position.y - middle_h;
				vertices[i + 3].y = -position.y - middle_h - h;
	
	
				vertices[i + 0].z = vertices[i + 1].z = vertices[i + 2].z = vertices[i + 3].z = z_offset;
		                              
				colors[i + 0] = colors[i + 1] = colors[i + 2] = colors[i + 3] = c;	
	
				UVs[i + 0].x = UVs[i + 1].x = cur_atlas.left_top[tex_index].x;
				UVs[i + 3].x = UVs[i + 2].x = (cur_atlas.left_top[tex_index].x+cur_atlas.right_bottom[tex_index].x)*.5f;
	
				// The bottom row flips the vertical half. Upper vertices take the midpoint and
				// lower vertices take right_bottom.y.
				UVs[i + 1].y = UVs[i + 2].y = (cur_atlas.left_top[tex_index].y+cur_atlas.right_bottom[tex_index].y)*.5f;;
				UVs[i + 0].y = UVs[i + 3].y = cur_atlas.right_bottom[tex_index].y;
				
				
				++quadIndex;
	
				i = quadIndex * 4;
	
	
				vertices[i + 0].x = position.x ;
				vertices[i + 1].x = position.x ;
				vertices[i + 2].x = position.x + middle_w;
				vertices[i + 3].x = position.x + middle_w;			
							
				vertices[i + 0].y = -position.y - middle_h - h;
				vertices[i + 1].y = -position.y - middle_h;
				vertices[i + 2].y = -position.y - middle_h;
				vertices[i + 3].y = -position.y - middle_h - h;
	
				vertices[i + 0].z = vertices[i + 1].z = vertices[i + 2].z = vertices[i + 3].z = z_offset;
		                              
				colors[i + 0] = colors[i + 1] = colors[i + 2] = colors[i + 3] = c;	
				
				// Uses a constant u like the top edge, with the lower texture half in v.
				UVs[i + 0].x = UVs[i + 1].x = UVs[i + 2].x = UVs[i + 3].x = (cur_atlas.left_top[tex_index].x+cur_atlas.right_bottom[tex_index].x)*.5f;
	
				UVs[i + 1].y = UVs[i + 2].y = (cur_atlas.left_top[tex_index].y+cur_atlas.right_bottom[tex_index].y)*.5f;;
				UVs[i + 0].y = UVs[i + 3].y = cur_atlas.right_bottom[tex_index].y;
					
				++quadIndex;
	
				i = quadIndex * 4;
	
						
				// Last of the eight quads. It combines the right-half u of the top-right corner
				// with the lower-half v of the bottom row.
				vertices[i + 0].x = position.x + middle_w;
				vertices[i + 1].x = position.x + middle_w;
				vertices[i + 2].x = position.x + middle_w + w;
				vertices[i + 3].x = position.x + middle_w + w ;			
							
				vertices[i + 0].y = -position.y -middle_h- h;
				vertices[i + 1].y = -position.y-middle_h ;
				vertices[i + 2].y = -position.y-middle_h ;
				vertices[i + 3].y = -position.y-middle_h -h;
	
	
				vertices[i + 0].z = vertices[i + 1].z = vertices[i + 2].z = vertices[i + 3].z = z_offset;
		                              
				
				colors[i + 0] = colors[i + 1] = colors[i + 2] = colors[i + 3] = c;	
	
				UVs[i + 2].x = UVs[i + 3].x = cur_atlas.right_bottom[tex_index].x;
				UVs[i + 0].x = UVs[i + 1].x = (cur_atlas.left_top[tex_index].x+cur_atlas.right_bottom[tex_index].x)*.5f;
	
				UVs[i + 1].y = UVs[i + 2].y = (cur_atlas.left_top[tex_index].y+cur_atlas.right_bottom[tex_index].y)*.5f;;
				UVs[i + 0].y = UVs[i + 3].y = cur_atlas.right_bottom[tex_index].y;
				
				
				// quadIndex ends eight higher than on entry, and the middle region is left
				// uncovered by this call.
				++quadIndex;
	
	
	
			}
			
		}
	
	
	}
	
}
