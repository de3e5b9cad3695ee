/*
 * Two button kinds: CharSelectScreen is 0 and Store is 1.
 */
using UnityEngine;

public enum ButtonType {
	CharSelectScreen,
	Store
}
