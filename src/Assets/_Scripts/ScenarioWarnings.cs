/*
 * Inspector data for a scenario warning: lane types, text and a jump flag.
 */
using UnityEngine;

[System.Serializable]
public class ScenarioWarnings : MonoBehaviour
{
	public LaneTypes[] warningLaneTypes = { LaneTypes.None, LaneTypes.None, LaneTypes.None };
    public string scenarioWarningText;
    public bool isJumpScenario;
}
