// Stand-in for the Unity community script HSBColor: hue/saturation/brightness to RGB.
// Written from its callers (ConvertToColor only), not the original.
using UnityEngine;

public static class HSBColor
{
	// h wraps around 0..1; s and b are clamped to 0..1; alpha is 1.
	public static Color ConvertToColor(float h, float s, float b)
	{
		h = (h % 1f + 1f) % 1f * 6f;
		s = Mathf.Clamp01(s);
		b = Mathf.Clamp01(b);
		int sector = (int)h % 6;
		float f = h - (int)h;
		float p = b * (1f - s), q = b * (1f - s * f), t = b * (1f - s * (1f - f));
		switch (sector)
		{
			case 0: return new Color(b, t, p);
			case 1: return new Color(q, b, p);
			case 2: return new Color(p, b, t);
			case 3: return new Color(p, q, b);
			case 4: return new Color(t, p, b);
			default: return new Color(b, p, q);
		}
	}
}
