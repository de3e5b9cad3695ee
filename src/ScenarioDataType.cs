/*
 * Scenario data types; None is 0 and Cop is 1.
 */
using UnityEngine;

public enum ScenarioDataType {
	None,
	Cop
}
