// Stand-in for the Unity community script Mathfx: easing curves between start and end,
// written from their names (Sinerp: sine ease-out, Coserp: cosine ease-in, Berp: overshoot
// and settle), not the original.
using UnityEngine;

public static class Mathfx
{
	static float Lerp(float start, float end, float t) { return start + (end - start) * t; }

	public static float Sinerp(float start, float end, float value)
	{
		return Lerp(start, end, Mathf.Sin(Mathf.Clamp01(value) * Mathf.PI * 0.5f));
	}

	public static float Coserp(float start, float end, float value)
	{
		return Lerp(start, end, 1f - Mathf.Cos(Mathf.Clamp01(value) * Mathf.PI * 0.5f));
	}

	// 0 at 0, 1 at 1, swinging past the end and back in between
	public static float Berp(float start, float end, float value)
	{
		float t = Mathf.Clamp01(value), u = 1f - t;
		return Lerp(start, end, 1f - u * u * u * Mathf.Cos(t * Mathf.PI * 2.5f));
	}
}
