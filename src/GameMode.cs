/*
 * Game modes where Story and Casual are both 0, and Survival and StoryMode are both 1.
 */
using UnityEngine;

public enum GameMode {
	Story,
	Survival,
	StoryMode = 1,
	Casual = 0
}
