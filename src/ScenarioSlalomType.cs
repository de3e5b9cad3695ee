/*
 * Scenario slalom kinds, from None at 0 through CarsOnly at 3.
 */
using UnityEngine;

public enum ScenarioSlalomType {
	None,
	All,
	ObjectsOnly,
	CarsOnly
}
