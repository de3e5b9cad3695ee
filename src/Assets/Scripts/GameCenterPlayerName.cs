/*
 * Shows the signed-in Game Center player's name on the TextMesh, or an empty string while no
 * player is signed in.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(TextMesh))]
public class GameCenterPlayerName : MonoBehaviour
{
	private float nextUpdateTime;
	private TextMesh textMesh;

	virtual public void Awake ()
	{
		textMesh = (TextMesh)GetComponent(typeof(TextMesh));
	}

	virtual public void Update ()
	{
		if (Time.time < nextUpdateTime) {
			return;
		}

		// nextUpdateTime advances only while a player is signed in, so the check runs every frame
		// until sign-in and then once a second.
		if (GameCenter.IsPlayerAuthenticated()) {
			textMesh.text = GameCenter.GetPlayerName();
			nextUpdateTime = Time.time + 1.0F;
		}
		else
			textMesh.text = string.Empty;
	}

}
