/*
 * Declares two enums: seven player variables and four pose states.
 */
using UnityEngine;

public enum PlayerVariable {
	Score,
	HighScore,
	StoryHighScore,
	WheelieTime,
	PoseTime,
	GameTime,
	CopDistance
}

public enum PoseState {
	None,
	Start,
	Loop,
	End
}
