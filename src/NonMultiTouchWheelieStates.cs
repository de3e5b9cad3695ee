/*
 * Non-multi-touch wheelie states, NoWheelie at 0 through WheelieTrick at 2.
 */
using UnityEngine;

public enum NonMultiTouchWheelieStates {
	NoWheelie,
	Wheelie,
	WheelieTrick
}
