/*
 * Three cone colors, then None, which takes value 3 rather than 0.
 */
using UnityEngine;

public enum GameConeType {
	Orange,
	Red,
	Green,
	None
}
