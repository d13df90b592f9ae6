/*
 * Fills shared mesh buffers with quads, keeps an animated HSB palette, and handles score tables,
 * music switching, settings, touch and swipe input and startup for the game object. Every Draw
 * method writes four entries per quad into the vertices, colors and UVs arrays, starting at
 * quadIndex * 4. It negates y so that screen-down input coordinates become world y-up, and it
 * skips the shape when the quad budget numTotalQuads is too small. The palette values BH/BS/BB
 * (sets 0 and 1) are eased toward the targets at color_idx by FadeToColor, then read by the
 * BaseColor methods and UpdateBGColors. UpdateInput runs once per frame and turns mouse state into
 * a drag preview and a one-frame swipe_dir that the query methods below expose.
 */
namespace Ralvelia
{
    using UnityEngine;

    public partial class RGame
    {

        /// <summary>
        /// Writes one quad whose second and third vertices both sit at v[2], so it renders as the
        /// triangle v[1], v[2], v[0]; each of v, c and uv needs at least three entries. When the
        /// buffer is full the shape is dropped without any signal.
        /// </summary>
        public void DrawTile3(Vector2[] v, Color[] c, Vector2[] uv)
        {
            if (quadIndex < numTotalQuads)
            {
                int i = quadIndex * 4;
                vertices[i].x = v[1].x;
                vertices[i+1].x = v[2].x;
                vertices[i+2].x = v[2].x;
                vertices[i+3].x = v[0].x;

                vertices[i].y = -v[1].y;
                vertices[i+1].y = -v[2].y;
                vertices[i+2].y = -v[2].y;
                vertices[i+3].y = -v[0].y;

                // All four corners share z_offset, so every quad from these methods is drawn at
                // the current layer depth.
                vertices[i].z = vertices[i + 1].z =
                vertices[i + 2].z = vertices[i + 3].z = z_offset;

                colors[i] = c[1];
                colors[i + 1] = c[2];
                colors[i + 2] = c[2];
                colors[i + 3] = c[0];

                UVs[i].x = uv[1].x;
                UVs[i + 1].x = uv[2].x;
                UVs[i + 2].x = uv[2].x;
                UVs[i + 3].x = uv[0].x;

                UVs[i].y = uv[1].y;
                UVs[i + 1].y = uv[2].y;
                UVs[i + 2].y = uv[2].y;
                UVs[i + 3].y = uv[0].y;

                quadIndex++;
            }
        }

        /// <summary>
        /// Draws count-1 quads, one per segment from position[i] to position[i+1], as a band
        /// between the line and the line offset by -corner (in input coordinates, before the y
        /// flip). Vertices 0 and 3 lie on the line and 1 and 2 on the offset edge. Vertices 0 and 1
        /// take the end color c[i+1], and 2 and 3 take the start color c[i].
        /// </summary>
        public void DrawLineStripColorInner(int count, Vector2[] position, Vector2[] corner, Color[] c, Vector2 uv)
        {
            // The whole strip is skipped unless more than count quads remain; for example, with
            // numTotalQuads 100 and count 5, quadIndex must be below 95, so no partial strip is
            // written.
            if (quadIndex >= numTotalQuads - count)
            {
                return;
            }
            for (int i = 0; i < count - 1; i++)
            {
                int v = quadIndex * 4;
                vertices[v + 3].x = position[i].x;
                vertices[v + 3].y = -position[i].y;
                vertices[v + 2].x = position[i].x - corner[i].x;
                vertices[v + 2].y = -position[i].y + corner[i].y;
                vertices[v].x = position[i+1].x;
                vertices[v].y = -position[i+1].y;
                vertices[v + 1].x = position[i+1].x - corner[i+1].x;
                vertices[v + 1].y = -position[i+1].y + corner[i+1].y;

                vertices[v + 0].z =
                vertices[v + 1].z =
                vertices[v + 2].z =
                vertices[v + 3].z = z_offset;

                colors[v] = c[i+1];
                colors[v + 1] = c[i+1];
                colors[v + 2] = c[i];
                colors[v + 3] = c[i];

                // make the first color "dark"
                colors[v + 1].r *= 0.9f;
                // Only RGB is scaled, so alpha is kept; for example (1, 0.5, 0.2) becomes (0.9,
                // 0.45, 0.18). Vertices 1 and 2 are the offset edge, so the band darkens toward
                // that side.
                colors[v + 1].g *= 0.9f;
                colors[v + 1].b *= 0.9f;

                // make the first color "dark"
                colors[v + 2].r *= 0.9f;
                colors[v + 2].g *= 0.9f;
                colors[v + 2].b *= 0.9f;

                // The whole strip samples one UV point, so its look comes from vertex colors
                // alone.
                UVs[v].x = uv.x;
                UVs[v + 1].x = uv.x;
                UVs[v + 2].x = uv.x;
                UVs[v + 3].x = uv.x;

                UVs[v].y = uv.y;
                UVs[v + 1].y = uv.y;
                UVs[v + 2].y = uv.y;
                UVs[v + 3].y = uv.y;

                quadIndex++;
            }
        }
        /// <summary>
        /// Mirrors DrawLineStripColorInner on the other side: the band runs from the line out to
        /// position + corner, with no darkening. Calling both with the same corners gives a band
        /// centred on the line, where only the inner half is shaded.
        /// </summary>
        public void DrawLineStripColorOuter(int count, Vector2[] position, Vector2[] corner, Color[] c, Vector2 uv)
        {
            if (quadIndex >= numTotalQuads - count)
            {
                return;
            }
            for (int i = 0; i < count - 1; i++)
            {
                int v = quadIndex * 4;
                vertices[v + 3].x = position[i].x + corner[i].x;
                vertices[v + 3].y = -position[i].y - corner[i].y;
                vertices[v + 2].x = position[i].x;
                vertices[v + 2].y = -position[i].y;
                vertices[v].x = position[i + 1].x + corner[i + 1].x;
                vertices[v].y = -position[i + 1].y - corner[i + 1].y;
                vertices[v + 1].x = position[i + 1].x;
                vertices[v + 1].y = -position[i + 1].y;

                vertices[v + 0].z =
                vertices[v + 1].z =
                vertices[v + 2].z =
                vertices[v + 3].z = z_offset;

                colors[v] = c[i + 1];
                colors[v + 1] = c[i + 1];
                colors[v + 2] = c[i];
                colors[v + 3] = c[i];

                UVs[v].x = uv.x;
                UVs[v + 1].x = uv.x;
                UVs[v + 2].x = uv.x;
                UVs[v + 3].x = uv.x;

                UVs[v].y = uv.y;
                UVs[v + 1].y = uv.y;
                UVs[v + 2].y = uv.y;
                UVs[v + 3].y = uv.y;

                quadIndex++;
            }
        }

        /// <summary>
        /// Unlike the two-sided pair, this draws count quads (i runs to count-1) in a band from
        /// position - corner to position + corner with one flat color. It reads position[count] and
        /// corner[count], so those arrays need count+1 entries.
        /// </summary>
        public void DrawLineStrip1Color(int count, Vector2[] position, Vector2[] corner, Color c, Vector2 uv)
        {
            if (quadIndex >= numTotalQuads - count)
            {
                return;
            }
            for (int i = 0; i < count; i++)
            {
                int v = quadIndex * 4;
                vertices[v + 3].x = position[i].x + corner[i].x;
                vertices[v + 3].y = -position[i].y - corner[i].y;
                vertices[v + 2].x = position[i].x - corner[i].x;
                vertices[v + 2].y = -position[i].y + corner[i].y;
                vertices[v + 1].x = position[i + 1].x + corner[i + 1].x;
                vertices[v + 1].y = -position[i + 1].y - corner[i + 1].y;
                vertices[v].x = position[i + 1].x - corner[i + 1].x;
                vertices[v].y = -position[i + 1].y + corner[i + 1].y;

                vertices[v + 0].z =
                vertices[v + 1].z =
                vertices[v + 2].z =
                vertices[v + 3].z = z_offset;

                colors[v] = colors[v + 1] = colors[v + 2] = colors[v + 3] = c;
                UVs[v].x = uv.x;
                UVs[v + 1].x = uv.x;
                UVs[v + 2].x = uv.x;
                UVs[v + 3].x = uv.x;

                UVs[v].y = uv.y;
                UVs[v + 1].y = uv.y;
                UVs[v + 2].y = uv.y;
                UVs[v + 3].y = uv.y;

                quadIndex++;
            }
        }


        /// <summary>
        /// Band reaching the full corner on one side and only 20% of it on the other, textured from
        /// atlas entry tex_index. Each segment restarts at the entry's left edge: the end vertices
        /// (0, 1) use left_top.x and the start vertices (2, 3) are shifted by uv_tiles[i] entry
        /// widths. For example, left 0.25, right 0.5 and uv_tiles[i] 0.5 give a start u of 0.375
        /// and an end u of 0.25.
        /// </summary>
        public void DrawLineStripUV(int count, Vector2[] position, Vector2[] corner, float[] uv_tiles, Color[] c, int tex_index)
        {
            if (quadIndex >= numTotalQuads - count)
            {
                return;
            }
            // Entry width in atlas UV space, computed once per strip, since tex_index is fixed for
            // every segment.
            float tex_width = cur_atlas.right_bottom[tex_index].x - cur_atlas.left_top[tex_index].x;

            for (int i = 0; i < count - 1; i++)
            {
                int v = quadIndex * 4;

                vertices[v + 3].x = position[i].x + corner[i].x * 0.2f;
                vertices[v + 3].y = -position[i].y - corner[i].y * 0.2f;
                vertices[v + 2].x = position[i].x - corner[i].x;
                vertices[v + 2].y = -position[i].y + corner[i].y;
                vertices[v].x = position[i + 1].x + corner[i + 1].x * 0.2f;
                vertices[v].y = -position[i + 1].y - corner[i + 1].y * 0.2f;
                vertices[v + 1].x = position[i + 1].x - corner[i + 1].x;
                vertices[v + 1].y = -position[i + 1].y + corner[i + 1].y;

                vertices[v + 0].z =
                vertices[v + 1].z =
                vertices[v + 2].z =
                vertices[v + 3].z = z_offset;

                colors[v + 2] =
                colors[v + 3] = c[i];
                
                colors[v + 0] =
                colors[v + 1] = c[i+1];

                UVs[v].x = cur_atlas.left_top[tex_index].x;
                UVs[v + 1].x = cur_atlas.left_top[tex_index].x;
                UVs[v + 2].x = cur_atlas.left_top[tex_index].x + tex_width * uv_tiles[i];
                UVs[v + 3].x = cur_atlas.left_top[tex_index].x + tex_width * uv_tiles[i];
                // Vertices 0 and 3 (the +corner edge) map to the entry's top, and 1 and 2 map to
                // its bottom, so the texture spans the band's width.
                UVs[v].y = cur_atlas.left_top[tex_index].y;
                UVs[v + 1].y = cur_atlas.right_bottom[tex_index].y;
                UVs[v + 2].y = cur_atlas.right_bottom[tex_index].y;
                UVs[v + 3].y = cur_atlas.left_top[tex_index].y;

                quadIndex++;
            }
        }

        /// <summary>
        /// Like DrawLineStripUV, but the outer edge is taken straight from corner2 as absolute
        /// points, not as offsets from position. The sign of uv_tiles[i] chooses which end of the
        /// segment starts at the entry's left edge.
        /// </summary>
        public void DrawLineStripUV2(int count, Vector2[] position, Vector2[] corner, Vector2[] corner2, float[] uv_tiles, Color[] c, int tex_index)
        {
            if (quadIndex >= numTotalQuads - count)
            {
                return;
            }
            float tex_width = cur_atlas.right_bottom[tex_index].x - cur_atlas.left_top[tex_index].x;

            for (int i = 0; i < count - 1; i++)
            {
                int v = quadIndex * 4;

                vertices[v + 3].x = corner2[i].x;
                vertices[v + 3].y = -corner2[i].y;
                vertices[v + 2].x = position[i].x - corner[i].x;
                vertices[v + 2].y = -position[i].y + corner[i].y;
                vertices[v].x = corner2[i + 1].x;
                vertices[v].y = -corner2[i + 1].y;
                vertices[v + 1].x = position[i + 1].x - corner[i + 1].x;
                vertices[v + 1].y = -position[i + 1].y + corner[i + 1].y;

                vertices[v + 0].z =
                vertices[v + 1].z =
                vertices[v + 2].z =
                vertices[v + 3].z = z_offset;

                colors[v + 2] =
                colors[v + 3] = c[i];

                colors[v + 0] =
                colors[v + 1] = c[i + 1];

                // For a non-negative tile value the start is at the left edge and the end at left
                // + width * t. For a negative one the run flips: with left 0.25, width 0.25 and t
                // = -0.5, the start is 0.375 and the end is 0.25.
                if (uv_tiles[i] >= 0f)
                {
                    UVs[v + 2].x = cur_atlas.left_top[tex_index].x;
                    UVs[v + 3].x = cur_atlas.left_top[tex_index].x;
                    UVs[v].x = cur_atlas.left_top[tex_index].x + tex_width * uv_tiles[i];
                    UVs[v + 1].x = cur_atlas.left_top[tex_index].x + tex_width * uv_tiles[i];
                }
                else
                {
                    UVs[v + 2].x = cur_atlas.left_top[tex_index].x - tex_width * uv_tiles[i];
                    UVs[v + 3].x = cur_atlas.left_top[tex_index].x - tex_width * uv_tiles[i];
                    UVs[v].x = cur_atlas.left_top[tex_index].x;
                    UVs[v + 1].x = cur_atlas.left_top[tex_index].x;
                }
                UVs[v].y = cur_atlas.left_top[tex_index].y;
                UVs[v + 1].y = cur_atlas.right_bottom[tex_index].y;
                UVs[v + 2].y = cur_atlas.right_bottom[tex_index].y;
                UVs[v + 3].y = cur_atlas.left_top[tex_index].y;

                quadIndex++;
            }
        }

        /// <summary>
        /// Same geometry as DrawLineStripUV2, but the UVs are in plain 0..1 texture space, not
        /// atlas space. u carries over between segments, so the texture runs on along the strip
        /// instead of restarting.
        /// </summary>
        public void DrawLineStripTiled(int count, Vector2[] position, Vector2[] corner, Vector2[] corner2, float[] uv_tiles, Color[] c)
        {
            if (quadIndex >= numTotalQuads - count)
            {
                return;
            }
            float u = 0f;

            for (int i = 0; i < count - 1; i++)
            {
                int v = quadIndex * 4;
                vertices[v + 3].x = corner2[i].x;
                vertices[v + 3].y = -corner2[i].y;
                vertices[v + 2].x = position[i].x - corner[i].x;
                vertices[v + 2].y = -position[i].y + corner[i].y;
                vertices[v].x = corner2[i + 1].x;
                vertices[v].y = -corner2[i + 1].y;
                vertices[v + 1].x = position[i + 1].x - corner[i + 1].x;
                vertices[v + 1].y = -position[i + 1].y + corner[i + 1].y;

                vertices[v + 0].z =
                vertices[v + 1].z =
                vertices[v + 2].z =
                vertices[v + 3].z = z_offset;

                colors[v + 2] =
                colors[v + 3] = c[i];

                colors[v] =
                colors[v + 1] = c[i + 1];

                UVs[v + 2].x = u;
                UVs[v + 3].x = u;
                UVs[v].x = u + uv_tiles[i];
                UVs[v + 1].x = u + uv_tiles[i];
                // The start u is wrapped with % 1 while the end u may pass 1. For example,
                // uv_tiles {0.7, 0.6} gives segment 0 from 0 to 0.7 and segment 1 from 0.7 to 1.3,
                // and the next start becomes 0.3.
                u = (u + uv_tiles[i]) % 1f;

                // v ranges from 0.005 at the corner edge (vertices 1 and 2) to 1 at the corner2
                // edge.
                UVs[v].y = 1f;
                UVs[v + 1].y = 0.005f;
                UVs[v + 2].y = 0.005f;
                UVs[v + 3].y = 1f;

                quadIndex++;
            }
        }

        /// <summary>
        /// Compares only hue 0 and saturation 0 with their targets. A change in set 1 or in
        /// brightness alone, within 0.00002 on these two, reports no update needed.
        /// </summary>
        public bool NeedToUpdateColor()
        {
            if (Mathf.Abs(BH0 - ch0[color_idx]) > 0.00002f || Mathf.Abs(BS0 - cs0[color_idx]) > 0.00002f) return true;
            return false;
        }

        /// <summary>
        /// Multiplies both saturations by C_GRAY_FADE on each call, so repeated calls decay them
        /// geometrically. Each brightness is also scaled and gains a small fixed share of
        /// cb1[color_idx], weighted 0.5 for BB0 and 0.9 for BB1.
        /// </summary>
        public void ForceColorToGray()
        {
            BS0 *= C_GRAY_FADE;
            BS1 *= C_GRAY_FADE;
            BB0 = BB0 * C_GRAY_FADE + cb1[color_idx] * 0.5f * 0.01999998f;
            BB1 = BB1 * C_GRAY_FADE + cb1[color_idx] * 0.9f * 0.01999998f;
        }

        /// <summary>
        /// One easing step per call: each of the six HSB channels is mixed with its target at
        /// color_idx using the C_FADE and C_INVERT weights. NeedToUpdateColor can tell when hue and
        /// saturation 0 have reached their targets.
        /// </summary>
        public void FadeToColor()
        {
            BH0 = BH0 * C_FADE + ch0[color_idx] * C_INVERT;
            BH1 = BH1 * C_FADE + ch1[color_idx] * C_INVERT;
            BS0 = BS0 * C_FADE + cs0[color_idx] * C_INVERT;
            BS1 = BS1 * C_FADE + cs1[color_idx] * C_INVERT;
            BB0 = BB0 * C_FADE + cb0[color_idx] * C_INVERT;
            BB1 = BB1 * C_FADE + cb1[color_idx] * C_INVERT;
        }

        /// <summary>
        /// The BaseColor methods form a shade ramp over the current palette: idx 0 reads set 0, and
        /// any other value reads set 1. This one is the darkest step, with brightness lowered by
        /// 0.35 and saturation unchanged.
        /// </summary>
        public Color BaseColor0(int idx)
        {
            switch (idx)
            {
                case 0: return HSBColor.ConvertToColor(BH0, BS0, BB0 - 0.35f);
                case 1: 
                default:
                        return HSBColor.ConvertToColor(BH1, BS1, BB1 - 0.35f);
            }
        }

        /// <summary>
        /// Second step: brightness lowered by 0.22 and saturation scaled by C_GRAY_FADE.
        /// </summary>
        public Color BaseColor1(int idx)
        {
            switch (idx)
            {
                case 0: return HSBColor.ConvertToColor(BH0, BS0 * C_GRAY_FADE, BB0 - 0.22f);
                case 1:
                default:
                        return HSBColor.ConvertToColor(BH1, BS1 * C_GRAY_FADE, BB1 - 0.22f);
            }
        }

        /// <summary>
        /// Third step: brightness lowered by 0.10 and saturation 96%.
        /// </summary>
        public Color BaseColor2(int idx)
        {
            switch (idx)
            {
                case 0: return HSBColor.ConvertToColor(BH0, BS0 * 0.96f, BB0 - 0.10f);
                case 1:
                default:
                        return HSBColor.ConvertToColor(BH1, BS1 * 0.96f, BB1 - 0.10f);
            }
        }

        /// <summary>
        /// Middle step: the palette brightness itself with saturation 93%.
        /// </summary>
        public Color BaseColor3(int idx)
        {
            switch (idx)
            {
                case 0: return HSBColor.ConvertToColor(BH0, BS0 * 0.93f, BB0);
                case 1:
                default:
                        return HSBColor.ConvertToColor(BH1, BS1 * 0.93f, BB1);
            }
        }

        /// <summary>
        /// Brightness raised by FLASH_MD and saturation 82%.
        /// </summary>
        public Color BaseColor4(int idx)
        {
            switch (idx)
            {
                case 0: return HSBColor.ConvertToColor(BH0, BS0 * 0.82f, BB0 + FLASH_MD);
                case 1:
                default:
                        return HSBColor.ConvertToColor(BH1, BS1 * 0.82f, BB1 + FLASH_MD);
            }
        }

        /// <summary>
        /// Brightness raised by 0.04 and the least saturation (68%).
        /// </summary>
        public Color BaseColor5(int idx)
        {
            switch (idx)
            {
                case 0: return HSBColor.ConvertToColor(BH0, BS0 * 0.68f, BB0 + 0.04f);
                case 1:
                default:
                        return HSBColor.ConvertToColor(BH1, BS1 * 0.68f, BB1 + 0.04f);
            }
        }

        /// <summary>
        /// Derives the six UI background shades from palette set 1 with fixed brightness levels,
        /// then applies the last one as the camera background. Call it after the palette or
        /// opt_dark_bg changes.
        /// </summary>
        public void UpdateBGColors()
        {
            // In dark mode brightness falls from bg3 (0.46) to bg0b (0.04); in light mode it rises
            // from bg3 (0.71) to bg0b (0.97), so bg0b is the most extreme shade in both.
            if (opt_dark_bg)
            {
                C_ui_bg3 = HSBColor.ConvertToColor(BH1, BS1 * FRAMETIME_MAX, 0.46f);
                C_ui_bg2 = HSBColor.ConvertToColor(BH1, BS1 * FRAMETIME_MAX, 0.37f);
                C_ui_bg1 = HSBColor.ConvertToColor(BH1, BS1 * FRAMETIME_MAX, 0.28f);
                C_ui_bg0 = HSBColor.ConvertToColor(BH1, BS1 * FRAMETIME_MAX, 0.16f);
                C_ui_bg0a = HSBColor.ConvertToColor(BH1, BS1 * FRAMETIME_MAX, 0.12f);
                C_ui_bg0b = HSBColor.ConvertToColor(BH1, BS1 * FRAMETIME_MAX, 0.04f);
            }
            else
            {
                C_ui_bg3 = HSBColor.ConvertToColor(BH1, BS1 * FRAMETIME_MAX, 0.71f);
                C_ui_bg2 = HSBColor.ConvertToColor(BH1, BS1 * FRAMETIME_MAX, 0.76f);
                C_ui_bg1 = HSBColor.ConvertToColor(BH1, BS1 * FRAMETIME_MAX, 0.82f);
                C_ui_bg0 = HSBColor.ConvertToColor(BH1, BS1 * FRAMETIME_MAX, 0.89f);
                C_ui_bg0a = HSBColor.ConvertToColor(BH1, BS1 * FRAMETIME_MAX, 0.91f);
                C_ui_bg0b = HSBColor.ConvertToColor(BH1, BS1 * FRAMETIME_MAX, 0.97f);

            }

            SetBGColor(C_ui_bg0b);
        }

        public string OnOffName(bool on)
        {
            if (on) return "ON";
            return "OFF";
        }

        /// <summary>
        /// 1 to 4 name a level; every other value, including 0 and negatives, falls through to the
        /// default "OFF".
        /// </summary>
        public string VolumeName(int vol)
        {
            switch (vol)
            {
                default: return "OFF";
                case 1: return "LOW";
                case 2: return "MEDIUM";
                case 3: return "HIGH";
                case 4: return "MAX";
            }
        }

        public string MusicTrackName()
        {
            switch (opt_music_track)
            {
                default:        return "OFF";
                case 1:         return "FIRE";
                case 2:         return "ICE";
            }
        }

        /// <summary>
        /// Clamps to the 15 slots 0..14, so out-of-range requests show the first or last entry.
        /// </summary>
        public string HighScoreName(int idx)
        {
            idx = Mathf.Clamp(idx, 0, 14);
            return high_scores[idx].ToString();
        }

        public bool HighScoreNonZero(int idx)
        {
            return high_scores[idx] > 0;
        }

        /// <summary>
        /// Sends the score to GameServices before the table check, so it is reported even when it
        /// does not rank. It returns the slot where the score was inserted, or -1.
        /// </summary>
        public int AddHighScore(long scr)
        {
            GameServices.SendGSScore(scr, 0);
            for (int i = 0; i < NUM_SCORES; i++)
            {
                // Strict > means a tie lands below the existing equal score. For example, with
                // {100, 80, 50, ...}, a score of 90 goes to slot 1, 80 moves to slot 2, and the
                // old slot 14 drops off.
                if (scr > high_scores[i])
                {
                    for (int j = 14; j > i; j--) high_scores[j] = high_scores[j - 1];
                    high_scores[i] = scr;
                    return i;
                }
            }
            return -1;
        }

        public string HighMoveName(int idx)
        {
            idx = Mathf.Clamp(idx, 0, 4);
            return "+" + high_moves[idx].ToString();
        }

        public bool HighMoveNonZero(int idx)
        {
            return high_moves[idx] > 0;
        }

        /// <summary>
        /// Same insert-and-shift as AddHighScore for the five-slot move table, but with no score
        /// submission.
        /// </summary>
        public int AddHighMove(int mv_scr)
        {
            for (int i = 0; i < NUM_MOVES; i++)
            {
                if (mv_scr > high_moves[i])
                {
                    for (int j = 4; j > i; j--) high_moves[j] = high_moves[j - 1];
                    high_moves[i] = mv_scr;
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Switches at once when the request is the current track or the music is already fully
        /// faded. Otherwise it queues the track and starts a fade-out, and MaybePlayNextTrack
        /// finishes the switch later.
        /// </summary>
        public void PlayMusicTrack(int track, bool force = false)
        {
            Debug.Log("PLAY MUSIC TRACK " + ((MusicClip)track).ToString());
            if (music_cur_track == track || music_fade_amt <= 0f)
            {
                music_cur_track = track;
                music_next_track = -1;
                music_fade_amt = 1f;
                music_fade_out = false;
                audio.PlayMusic(track, force);
            }
            else
            {
                music_next_track = track;
                music_fade_out = true;
            }
        }

        /// <summary>
        /// Called once per frame. While fading, music_fade_amt falls by twice FRAMETIME_ACTUAL, so
        /// from 1 it reaches 0 after about 1 / (2 * FRAMETIME_ACTUAL) calls (30 if that is 1/60).
        /// Only then does a queued track start, with non-forced playback.
        /// </summary>
        public void MaybePlayNextTrack()
        {
            if (music_fade_out) music_fade_amt = Mathf.Max(0f, music_fade_amt - FRAMETIME_ACTUAL * 2f);
            if (music_fade_amt <= 0f && music_next_track != -1)
            {
                music_fade_out = false;
                music_fade_amt = 1f;
                music_cur_track = music_next_track;
                music_next_track = -1;
                audio.PlayMusic(music_cur_track, false);
            }
        }

        /// <summary>
        /// Fades without queuing a track: music_fade_amt reaches 0 and nothing plays, and a later
        /// PlayMusicTrack then starts at once because the fade is at 0.
        /// </summary>
        public void MusicFadeOut()
        {
            music_fade_out = true;
        }

        public void ResetSoundCounts()
        {
            sound_destroy = 0;
        }

        /// <summary>
        /// The defaults for music track and effects volume are set before LoadFromDevice, so that
        /// call can replace them. The frame rate and sound setup follow the load, so they use the
        /// stored settings.
        /// </summary>
        public void InitializeGlobals()
        {
            achievements = new Achievements(this);
            opt_music_track = 1;

            opt_sfx_volume = 3;
            LoadFromDevice();
            if (opt_power_save) Application.targetFrameRate = 30;
            else Application.targetFrameRate = 60;
            ResetSound();
            ForcePreviousAchievements();
        }

        /// <summary>
        /// opt_sfx_volume and opt_music_volume index the volume tables directly, so they must be
        /// within those arrays' bounds. Effects volume is only ever 0 or 1 here, and the level
        /// comes from the modifier.
        /// </summary>
        public void ResetSound()
        {
            audio.volume_fx = (opt_sfx_volume <= 0 ? 0.0f : 1f);
            audio.music_enabled = opt_music_volume > 0;
            UnityAudioLayer.SOUND_VOLUME_MODIFIER = volumes_sfx[opt_sfx_volume];
            UnityAudioLayer.MUSIC_VOLUME_MODIFIER = volumes_music[opt_music_volume];
            audio.InitVolumeLevels();
            audio.InitMusicVolume();
        }

        /// <summary>
        /// Each popup gets the current achieve_timer in anim_state3 and lives 5 units. The timer
        /// grows by 5.5 per call, so popups created together get values 5.5 apart.
        /// </summary>
        public void NewAchievement(string s, int id)
        {
            GameServices.SetAchievementComplete(id);
            Debug.Log("ACHIEVEMENT COMPLETE: " + s);
            int uiIndex = ui_manager[UIHeader.UH_OVERLAY].CreateUIElement(Vector2.up * -472.5f, 8000, UIElementType.POPUP_ACHIEVEMENT, s);
            ui_manager[UIHeader.UH_OVERLAY].ui_element[uiIndex].death_timer = 5f;
            ui_manager[UIHeader.UH_OVERLAY].ui_element[uiIndex].anim_state3 = achieve_timer;
            ui_manager[UIHeader.UH_OVERLAY].ui_element[uiIndex].flash = true;
            achieve_timer += 5.5f;
        }

        /// <summary>
        /// Picks a store link by platform; WP8 and any other platform leave it empty, and no URL is
        /// opened.
        /// </summary>
        public void OpenRateTheGame()
        {
            string str = string.Empty;
            switch (GameServices.platform)
            {
                case GamePlatform.IOS:
                    str = "itms-apps://itunes.com/apps/sideswype/";
                    break;
                case GamePlatform.GOOGLE:
                    str = "market://details?id=com.ralvelia.sideswype";
                    break;
                case GamePlatform.AMAZON:
                    str = "amzn://apps/android?p=com.ralvelia.sideswype";
                    break;
                case GamePlatform.WP8:
                    str = string.Empty;
                    break;
                default:
                    str = string.Empty;
                    break;
            }

            if (str != string.Empty)
                Application.OpenURL(str);
        }

        /// <summary>
        /// The swipe threshold shrinks for larger boards: GMGRID_SZ is divided by the square root
        /// of the larger grid dimension, clamped to 3.5..8, so the divisor lies between about 1.87
        /// and 2.83. For example, a 5-wide board gives GMGRID_SZ / 2.236.
        /// </summary>
        public void InitInput() {


            screen_size = new Vector2(Screen.width, Screen.height);
            float wh = Mathf.Max(game_manager.w_i, game_manager.h_i);
            wh = Mathf.Clamp(wh, 3.5f, 8f);
            wh = Mathf.Sqrt(wh);
            SWIPE_DIST = GMGRID_SZ / wh;
            Debug.Log("SWIPE DIST: " + SWIPE_DIST.ToString() + " / " + wh.ToString());
        }

        /// <summary>
        /// Per-frame poll. mouse_frames counts held frames, mouse_up is true only on the release
        /// frame, and swipe_dir is set on release and cleared on the next call. While a popup is
        /// drawing, the method returns before anything, so the previous frame's flags stay as they
        /// were.
        /// </summary>
        public void UpdateInput()
        {
            if (PopupManager.DRAWING_POPUP) return;

            mouse_up = false;

            if (Input.GetMouseButton(0))
            {

                // The pointer only updates when the ray hits the board box; off-box drags keep the
                // last hit point. y is negated to match the screen-down convention of the Draw
                // methods.
                if (game_manager.box.Raycast(game_manager.main_camera.camera.ScreenPointToRay(Input.mousePosition), out raycast_hit, float.PositiveInfinity))
                {
                    mouse_position.x = raycast_hit.point.x;
                    mouse_position.y = -raycast_hit.point.y;
                }

                mouse_frames++;
                mouse_pressed = true;
            }
            else
            {
                // On the first idle frame after a press, mouse_up fires and the last position is
                // kept for the swipe test. On later idle frames, the position is moved to (0,
                // 1000).
                if (mouse_frames > 0) mouse_up = true;
                else
                {
                    mouse_position = Vector2.up * 1000f;
                }
                mouse_frames = 0;

                mouse_pressed = false;
                swiped = false;
                swipe_dir = 0;
                
            }

            // d is taken before touch_down_pos is updated, so on the first pressed frame it is
            // measured from the old anchor. That branch ignores it.
            Vector2 d = mouse_position - touch_down_pos;
            if (mouse_frames == 1)
            {
                touch_down_pos = mouse_position;
            }
            else if (mouse_frames > 1 && sub_state == GameplayState.PLAY_GAME && allow_swipe)
            {
                if (!swiped)
                {
                    // The anchor drifts 0.5% per frame toward the finger, so a slow drag counts
                    // less toward the swipe than a quick flick.
                    touch_down_pos = touch_down_pos * 0.995f + mouse_position * 0.005f;
                    // An axis counts only if it is more than twice the other and beyond 10 units.
                    // The preview then eases 20% per frame toward the drag, clamped to one grid
                    // cell, with the other axis zeroed.
                    if (Mathf.Abs(d.y) > Mathf.Abs(d.x) * 2f && Mathf.Abs(d.y) > 10f)
                    {
                        preview_offset.y = preview_offset.y * 0.8f + Mathf.Clamp(d.y, -GMGRID_SZ, GMGRID_SZ) * 0.2f;
                        preview_dir = (d.y <= 0f) ? RUI.DIR_UP : RUI.DIR_DOWN;
                        preview_offset.x = 0f;
                    }
                    else if (Mathf.Abs(d.x) > Mathf.Abs(d.y) * 2f && Mathf.Abs(d.x) > 10f)
                    {
                        preview_offset.x = preview_offset.x * 0.8f + Mathf.Clamp(d.x, -GMGRID_SZ, GMGRID_SZ) * 0.2f;
                        preview_dir = (d.x <= 0f) ? RUI.DIR_LEFT : RUI.DIR_RIGHT;
                        preview_offset.y = 0f;
                    }
                    else
                    {
                        preview_offset *= PREVIEW_DROP;
                        // An unclear, diagonal drag decays the preview and pulls the anchor faster
                        // (1% per frame).
                        touch_down_pos = touch_down_pos * 0.99f + mouse_position * 0.01f;
                    }
                }
                else
                {
                    preview_offset *= PREVIEW_DROP;
                }
            }
            else if (mouse_up && sub_state == GameplayState.PLAY_GAME && allow_swipe)
            {
                // On release the same dominance rule applies, with the perpendicular part below
                // half the main one and the distance beyond SWIPE_DIST. Because y was negated,
                // positive d.y maps to DIR_DOWN.
                if (d.x > SWIPE_DIST && Mathf.Abs(d.y) < d.x * 0.5f)
                {
                    swiped = true;
                    swipe_dir = RUI.DIR_RIGHT;
                }
                else if (d.x < -SWIPE_DIST && Mathf.Abs(d.y) < -d.x * 0.5f)
                {
                    swiped = true;
                    swipe_dir = RUI.DIR_LEFT;
                }
                else if (d.y > SWIPE_DIST && Mathf.Abs(d.x) < d.y * 0.5f)
                {
                    swiped = true;
                    swipe_dir = RUI.DIR_DOWN;
                }
                else if (d.y < -SWIPE_DIST && Mathf.Abs(d.x) < -d.y * 0.5f)
                {
                    swiped = true;
                    swipe_dir = RUI.DIR_UP;
                }
            }
            else
            {
                preview_offset *= PREVIEW_DROP;
            }
        }

        /// <summary>
        /// Moves both the pointer and the anchor to (0, 1000) so the next press starts without a
        /// stale drag vector, and clears both menu selections.
        /// </summary>
        public void ResetInput()
        {
            mouse_frames = 0;
            touch_frames = 0;
            mouse_position = Vector2.up * 1000f;
            touch_down_pos = mouse_position;
            mouse_menu_selection = -1;
            menu_selection = -1;
        }

        /// <summary>
        /// On platforms other than iPhone and Android, highlighting is always on; on those two it
        /// shows only while a press is held.
        /// </summary>
        public bool ShouldHighlight()
        {
            if ((Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android) || InputPressing())
            {
                return true;
            }
            return false;
        }

        public bool InputPressing()
        {
            if (mouse_frames > 0 || touch_frames > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only on the first held frame of mouse or touch.
        /// </summary>
        public bool InputPressed()
        {
            if (mouse_frames == 1 || touch_frames == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Also completes on Escape when back_select is given, writing it into menu_selection as if
        /// that item had been picked.
        /// </summary>
        public bool InputPressComplete(int back_select = -1)
        {
            if (mouse_up || touch_up)
            {
                return true;
            }
            if (back_select > -1 && UnityEngine.Input.GetKeyDown(KeyCode.Escape))
            {
                menu_selection = back_select;
                return true;
            }
            return false;
        }

        public bool PressingShift()
        {
            if (UnityEngine.Input.GetKey(KeyCode.LeftShift) || UnityEngine.Input.GetKey(KeyCode.RightShift))
            {
                return true;
            }
            return false;
        }

        public bool PressingControl()
        {
            if (UnityEngine.Input.GetKey(KeyCode.LeftControl) || UnityEngine.Input.GetKey(KeyCode.RightControl))
            {
                return true;
            }
            return false;
        }

        public bool PressingAlt()
        {
            if (UnityEngine.Input.GetKey(KeyCode.LeftAlt) || UnityEngine.Input.GetKey(KeyCode.RightAlt))
            {
                return true;
            }
            return false;
        }

        public bool PressingEnter()
        {
            if (UnityEngine.Input.GetKey(KeyCode.Return))
            {
                return true;
            }
            return false;
        }

        public bool PressingSpace()
        {
            if (UnityEngine.Input.GetKey(KeyCode.Space))
            {
                return true;
            }
            return false;
        }

        public bool PressingEscape()
        {
            if (UnityEngine.Input.GetKey(KeyCode.Escape))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when none of the six checked keys (Shift, Alt, Control, Space, Escape, Enter) is
        /// held; other keys are not considered.
        /// </summary>
        public bool PressingNothing()
        {
            if (!PressingShift() && !PressingAlt() && !PressingControl() && !PressingSpace() && !PressingEscape() && !PressingEnter())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Both the current and the next game state are set to GS_INIT so no transition is pending.
        /// The camera background takes whatever C_ui_bg0b holds at this point.
        /// </summary>
        public void Initialize()
        {
            game_state = (next_game_state = GameState.GS_INIT);
            state_timer = 0f;
            sub_state = 0;
            camera.InitializeCamera(SCREEN_CENTER, 1f);
            SetBGColor(C_ui_bg0b);
            paused = false;
            GameServices.InitPlatform();
            Ralvelia.MoreGames.DownloadGameList(6);
            StartGameServices();
        }

        public void SetBGColor(Color c)
        {
            game_manager.main_camera.camera.backgroundColor = c;
        }
    }
}
