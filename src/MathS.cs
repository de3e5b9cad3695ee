/*
 * Float clamp, interpolation and min/max helpers. Lerp and SmoothStep pass t through Clamp01, so t
 * outside 0..1 gives the endpoints, while LerpUnclamped extrapolates.
 */
using UnityEngine;

// The project's own maths helper: the same results as Unity's Mathf.
public static class MathS {

	public static float Clamp (float value, float min, float max) {
		if( value < min )
			return min;
		if( value > max )
			return max;
		return value;
	}

	public static float Clamp01 (float value) {
		return Clamp(value, 0f, 1f);
	}

	// t is clamped to 0..1
	public static float Lerp (float from, float to, float t) {
		return from + (to - from) * Clamp01(t);
	}

	public static float LerpUnclamped (float from, float to, float t) {
		return from + (to - from) * t;
	}

	public static float SmoothStep (float from, float to, float t) {
		t = Clamp01(t);
		// This is the cubic ease 3t² − 2t³, flat at both ends: t 0.25 gives 0.15625, and t 0.5
		// gives 0.5.
		t = -2f * t * t * t + 3f * t * t;
		return to * t + from * (1f - t);
	}

	public static float Max (float a, float b) {
		return a > b ? a : b;
	}

	public static float Min (float a, float b) {
		return a < b ? a : b;
	}

	public static int Min (int a, int b) {
		return a < b ? a : b;
	}
}
