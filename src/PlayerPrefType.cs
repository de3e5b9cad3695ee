/*
 * Two kinds of player preference value: Int is 0 and String is 1.
 */
using UnityEngine;

public enum PlayerPrefType {
	Int,
	String
}
