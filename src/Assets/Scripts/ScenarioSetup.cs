/*
 * Holds serializable scenario settings for the Unity Inspector; the constructor sets three warning
 * lanes to None and both buffers to 50.
 */
using UnityEngine;
[System.Serializable]
public class ScenarioSetup {
	public ScenarioSetup() {
		warningLaneTypes = new LaneTypes[]{LaneTypes.None, LaneTypes.None, LaneTypes.None };
		startBuffer = 50f;
		endBuffer = 50f;
	}
	public string[] scenarioNames;
	public int noScenarioProbability;
	public float minStartDist;
	public float maxStartDist;
	[HideInInspector]
	public float startDist;
	[HideInInspector]
	public static float stripBuffer = 70f;
	public bool overrideLaneWarnings;
	public string scenarioWarningText;
	public LaneTypes[] warningLaneTypes;
	public float startBuffer;
	public float endBuffer;
	public bool changesDifficulty;
	public bool changesScenery;
	public bool evadesCop;
	public bool slalomScenarioItems;
	public ScenarioSlalomType scenarioSlalomType;
	public bool chainSlalomWithLastScenario;
	public ScenarioDataType scenarioDataType;
	public float[] scenarioData;
}
