/*
 * Keeps the parent object hidden unless a Game Center player is signed in. It rechecks once a
 * second and is skipped in the editor.
 */
using UnityEngine;

[System.Serializable]
public class GameCenterObserver : MonoBehaviour
{
	public float nextCheckTime;
	private GameObject parentObj;

	virtual public void Update ()
	{
		if (Application.isEditor) {
			return;
		}

		if (Time.time >= nextCheckTime) {
			parentObj.active = GameCenter.IsPlayerAuthenticated();
			nextCheckTime = Time.time + 1.0F;
		}
	}

	virtual public void Start ()
	{
		parentObj = this.transform.parent.gameObject;
		GameCenter.Start();
		if (!Application.isEditor)
			parentObj.active = false;
	}

}
