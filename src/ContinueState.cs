/*
 * Three continue states, valued 0 to 2 in declared order.
 */
using UnityEngine;

public enum ContinueState {
	Countdown,
	Continue,
	FinishGame
}
