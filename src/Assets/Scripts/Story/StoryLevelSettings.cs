/*
 * Serializable per-level story data: difficulty levels, loopback level, optional scenarios and
 * setups, road sequence, and two award thresholds.
 */
using UnityEngine;

[System.Serializable]
public class StoryLevelSettings
{
	
	public DifficultyLevel[] difficultyLevels;
	public int loopbackLevel;
	public bool usesScenarios;
	public ScenarioDef[] scenarios;
	public ScenarioSetup[] scenarioSetups;
	public RoadSequence roadSequence;
	
	public float award1Value;		// best time
	public float award2Value;		// leafs collected
	
	public StoryLevelSettings()
	{
		
	}
}
