/*
 * Three item states, with Idle at 0 as the default value.
 */
using UnityEngine;

public enum ItemState {
	Idle,
	Open,
	Close
}
