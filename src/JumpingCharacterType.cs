/*
 * Jumping character kinds; None is 0 and so the default value.
 */
using UnityEngine;

public enum JumpingCharacterType {
	None,
	Megan,
	Krypton,
	ScaryHarry
}
