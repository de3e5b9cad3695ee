/*
 * Asks statWindow to show the scoreRange scores whenever this object is enabled.
 */
using UnityEngine;

[System.Serializable]
public class DisplayScores : MonoBehaviour
{

	public string scoreRange = "all";
	public ScoreNetwork scoreNetwork;
	public StatWindow statWindow;

	virtual public void OnEnable ()
	{
		statWindow.DisplayScoresFromNetwork(scoreNetwork, scoreRange);
	}

	virtual public void OnDisable ()
	{
		// Each disable lowers the shared uiActive counter by one.
		statWindow.uiActive = statWindow.uiActive - 1;
	}

	virtual public void Main ()
	{
	}

}
