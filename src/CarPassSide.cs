/*
 * Car pass sides; None is 0, the default for an unset field.
 */
using UnityEngine;

public enum CarPassSide {
	None,
	Left,
	Right
}
