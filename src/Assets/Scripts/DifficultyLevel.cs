using UnityEngine;

/// <summary>
/// One stage of a difficulty table. Tables keep carFrequencyRange.x at or below .y, and
/// difficultyProgression reads .y as the busiest bound.
/// </summary>
[System.Serializable]
public class DifficultyLevel {

	public string stageName = string.Empty;						// Name of the difficult level as a change occurs
	
	public bool noRandomCars = false;							// Causes the scenario system to ignore random cars and only use scenario cars
	public Vector2 carFrequencyRange = new Vector2(60, 90);   	// Range of frequency for cars [seconds]
	public float playerSpeed;									// Speed that the player should go at all times
	
	public float laneChangeMultiplier = 1;						// multiplier that increases lane change chances
	public float laneChangeWarningTimeMultiplier = 1;			// multiplier that changes the amount of time cars will take to warn you (turnsignals)
	
	public int roadstripSequence;								// Which road sequence to go to after end of tunnel or transition
	public int windowGiftProbability;							// Possibility of a window gift appearing during a window
	
	/// <summary>
	/// The constructor never sets noRandomCars, so every level built here keeps random cars; only a
	/// serialized value can switch them off.
	/// </summary>
	public DifficultyLevel(string _stageName, Vector2 _carFrequencyRange, float _playerSpeed, float _laneChangeMultiplier, float _laneChangeWarningTimeMultiplier, int _roadstripSequence, int _windowGiftProbability) {
		stageName = _stageName;
		carFrequencyRange = _carFrequencyRange;
		playerSpeed = _playerSpeed;
		laneChangeMultiplier = _laneChangeMultiplier;
		laneChangeWarningTimeMultiplier = _laneChangeWarningTimeMultiplier;
		roadstripSequence = _roadstripSequence;
		windowGiftProbability = _windowGiftProbability;
	}
}
