/*
 * Twelve bike sound states, valued 0 for WheelieUp through 11 for Start.
 */
using UnityEngine;

public enum BikeSoundState {
	WheelieUp,
	Deaccelerate,
	Accelerate,
	WheelieDown,
	Paused,
	MotoLoop,
	Jump,
	Land,
	Busted,
	BustedStop,
	NoSound,
	Start
}
