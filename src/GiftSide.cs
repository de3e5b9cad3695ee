/*
 * Two gift sides: Left is 0 and Right is 1.
 */
using UnityEngine;

public enum GiftSide {
	Left,
	Right
}
