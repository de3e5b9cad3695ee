/*
 * Cone orientations; None is 0, so it is the enum's default value.
 */
using UnityEngine;

public enum ConeOrientation {
	None,
	Left,
	Right
}
