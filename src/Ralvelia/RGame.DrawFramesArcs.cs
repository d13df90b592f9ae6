using UnityEngine;


namespace Ralvelia
{
	public partial class RGame
	{
		public void DrawFrameFullCenter(Vector2 position, float w, float h, float middle_w, float middle_h, Color c, int tex_index)
		{
			position.x = position.x - middle_w * 0.5f;
			position.y = position.y - middle_h * 0.5f;

			if (quadIndex < numTotalQuads - 8)
			{
				int i = quadIndex*4;
				vertices[i].x = position.x - w; vertices[i+1].x = position.x - w; vertices[i+2].x = position.x; vertices[i+3].x = position.x;
				vertices[i].y = -position.y; vertices[i+1].y = -position.y + h; vertices[i+2].y = -position.y + h; vertices[i+3].y = -position.y;
				vertices[i].z = vertices[i+1].z = vertices[i+2].z = vertices[i+3].z = z_offset;
				colors[i] = colors[i+1] = colors[i+2] = colors[i+3] = c;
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

				i = quadIndex*4;
				vertices[i].x = position.x - w; vertices[i+1].x = position.x - w; vertices[i+2].x = position.x; vertices[i+3].x = position.x;
				vertices[i].y = -position.y - middle_h; vertices[i+1].y = -position.y; vertices[i+2].y = -position.y; vertices[i+3].y = -position.y - middle_h;
				vertices[i].z = vertices[i+1].z = vertices[i+2].z = vertices[i+3].z = z_offset;
				colors[i] = colors[i+1] = colors[i+2] = colors[i+3] = c;
				UVs[i].x = UVs[i+1].x = cur_atlas.left_top[tex_index].x;
				UVs[i+3].x = UVs[i+2].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
				UVs[i].y = UVs[i+1].y = UVs[i+2].y = UVs[i+3].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;
				quadIndex++;

				i = quadIndex*4;
				vertices[i].x = position.x; vertices[i+1].x = position.x; vertices[i+2].x = position.x + middle_w; vertices[i+3].x = position.x + middle_w;
				vertices[i].y = -position.y - middle_h; vertices[i+1].y = -position.y; vertices[i+2].y = -position.y; vertices[i+3].y = -position.y - middle_h;
				vertices[i].z = vertices[i+1].z = vertices[i+2].z = vertices[i+3].z = z_offset;
				colors[i] = colors[i+1] = colors[i+2] = colors[i+3] = c;
				UVs[i+3].x = UVs[i+2].x = UVs[i+1].x = UVs[i].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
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

				i = quadIndex*4;
				vertices[i].x = position.x - w; vertices[i+1].x = position.x - w; vertices[i+2].x = position.x; vertices[i+3].x = position.x;
				vertices[i].y = -position.y - middle_h - h; vertices[i+1].y = -position.y - middle_h; vertices[i+2].y = -position.y - middle_h; vertices[i+3].y = -position.y - middle_h - h;
				vertices[i].z = vertices[i+1].z = vertices[i+2].z = vertices[i+3].z = z_offset;
				colors[i] = colors[i+1] = colors[i+2] = colors[i+3] = c;
				UVs[i].x = UVs[i+1].x = cur_atlas.left_top[tex_index].x;
				UVs[i+3].x = UVs[i+2].x = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;
				UVs[i+1].y = UVs[i+2].y = (cur_atlas.left_top[tex_index].y + cur_atlas.right_bottom[tex_index].y) * 0.5f;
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

		public void DrawArc(Vector2 position, float radius, float a1, float a2, float thickness, Color c, int tex_index)
		{
			float a;
			float b;
			float f, g;
			float h, i;
			bool Completed = false;
			int j;
			float m = radius - thickness;
			float q = radius + thickness;
			
			b = a1;
			g = Mathf.Sin(b);
			i = Mathf.Cos(b);

			if (quadIndex >= numTotalQuads - 20) { return; }

			do
			{
				a = b;
				b = a + ARC_SEGMENT;
				if (b >= a2)
				{
					b = a2;
					Completed = true;
				}
				f = g;
				h = i;
				g = Mathf.Sin(b);
				i = Mathf.Cos(b);
				j = quadIndex*4;
				vertices[j + 3].x = position.x + f * q;    vertices[j + 3].y = -position.y + h * q;
				vertices[j + 2].x = position.x + f * m;    vertices[j + 2].y = -position.y + h * m;
				vertices[j + 1].x = position.x + g * m;    vertices[j + 1].y = -position.y + i * m;
				vertices[j + 0].x = position.x + g * q;    vertices[j + 0].y = -position.y + i * q;
				vertices[j].z = vertices[j+1].z = vertices[j+2].z = vertices[j+3].z = z_offset;
				colors[j] = colors[j+1] = colors[j+2] = colors[j+3] = c;
				UVs[j + 0].x = cur_atlas.left_top[tex_index].x;
				UVs[j + 1].x = cur_atlas.left_top[tex_index].x;
				UVs[j + 2].x = cur_atlas.right_bottom[tex_index].x;
				UVs[j + 3].x = cur_atlas.right_bottom[tex_index].x;
				UVs[j + 2].y = cur_atlas.left_top[tex_index].y;
				UVs[j + 3].y = cur_atlas.right_bottom[tex_index].y;
				UVs[j + 0].y = cur_atlas.right_bottom[tex_index].y;
				UVs[j + 1].y = cur_atlas.left_top[tex_index].y;
				quadIndex++;
			} while (!Completed);
		}

		public void DrawRingBox(Vector2 position, float w, float h, float thickness, Color c, float a, int tex_index = 50)
		{
			c.a = a;
			if (quadIndex < numTotalQuads - 4 && thickness > 0.001f)
			{
				int i= quadIndex*4;
				vertices[i].x = position.x + w;	vertices[1 + i].x = position.x + w - thickness;	vertices[2 + i].x = position.x - w + thickness;	vertices[3 + i].x = position.x - w;
				vertices[i].y = -position.y + h; vertices[1 + i].y = -position.y + h - thickness;	vertices[2 + i].y = -position.y + h - thickness;	vertices[3 + i].y = -position.y + h;
				vertices[i].z = vertices[i+1].z = vertices[i+2].z = vertices[i+3].z = z_offset;
				colors[i] = colors[1+i] = colors[2+i] = colors[3+i] = c;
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

		public void DrawArc360Inverted(Vector2 position, float radius, float thickness, Color c, int tex_index)
		{
			float a;
			float b;
			float f, g;
			float h, i;
			int j;
			float m = radius - thickness;
			float q = radius + thickness;
			
			b = 0.0f;
			g = Mathf.Sin(b);
			i = Mathf.Cos(b);
			
			if (quadIndex >= numTotalQuads - ARC360_SEGMENTS) { return; }

			float ux = (cur_atlas.left_top[tex_index].x + cur_atlas.right_bottom[tex_index].x) * 0.5f;

			for (int k = 0; k < ARC360_SEGMENTS; k++)
			{
				a = b;
				f = g;
				h = i;
				b = (k+1) * (Mathf.PI / 16.0f);
				g = Mathf.Sin(b);
				i = Mathf.Cos(b);
				j = quadIndex*4;
				vertices[j + 3].x = position.x + f * q;    vertices[j + 3].y = -position.y + h * q;
				vertices[j + 2].x = position.x + f * m;    vertices[j + 2].y = -position.y + h * m;
				vertices[j + 1].x = position.x + g * m;    vertices[j + 1].y = -position.y + i * m;
				vertices[j + 0].x = position.x + g * q;    vertices[j + 0].y = -position.y + i * q;
				vertices[j].z = vertices[j+1].z = vertices[j+2].z = vertices[j+3].z = z_offset;
				colors[j] = colors[j+1] = colors[j+2] = colors[j+3] = c;
				UVs[j].x = UVs[j + 1].x = UVs[j + 2].x = UVs[j + 3].x = ux;
				UVs[j].y = cur_atlas.left_top[tex_index].y;
				UVs[j + 1].y = UVs[j + 2 ].y = cur_atlas.right_bottom[tex_index].y;
				UVs[j + 3].y = cur_atlas.left_top[tex_index].y;
				quadIndex++;				
			}
		}
	}
}
