/*
 * Holds a single button function, GetMoreCoins, with value 0.
 */
using UnityEngine;

public enum MiscButtonFunctionType {
	GetMoreCoins
}
