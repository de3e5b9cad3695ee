using UnityEngine;

// The project's extension methods: a copy with one value replaced.
public static class UnityExtensions {

	public static Vector3 WithY (this Vector3 v, float y) {
		return new Vector3(v.x, y, v.z);
	}

	public static Vector3 WithZ (this Vector3 v, float z) {
		return new Vector3(v.x, v.y, z);
	}

	public static Color WithA (this Color c, float a) {
		return new Color(c.r, c.g, c.b, a);
	}
}
