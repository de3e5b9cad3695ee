/*
 * Seven scenario states, from Hold at 0 through SpawnFinishLine at 6.
 */
using UnityEngine;

public enum ScenarioStates {
	Hold,
	SetScenario,
	ExecuteScenario,
	CheckEndScenario,
	FinishScenario,
	FinishLevel,
	SpawnFinishLine
}
