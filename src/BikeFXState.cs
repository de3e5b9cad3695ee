/*
 * Three effect states: Off is 0, On is 1, Ignore is 2.
 */
using UnityEngine;

public enum BikeFXState {
	Off,
	On,
	Ignore
}
