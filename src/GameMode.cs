using UnityEngine;

public enum GameMode {
	Story,
	Survival
}
