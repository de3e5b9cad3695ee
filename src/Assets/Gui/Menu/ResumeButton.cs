/*
 * Shows or hides a resume button and, when pressed, leaves the pause menu. A tilt-reset variant
 * (resetTilt) hides itself unless the AutoCalibrate pref is nonzero. When pressed, it asks to
 * restart, and only on yes does it resume, set the player's calibration flag and start the
 * player's RestartGame coroutine.
 */
using System;
using UnityEngine;

[Serializable]
public class ResumeButton : MonoBehaviour
{
	public playerScript plyrScript;

	public GameObject pauseButton;

	public GameObject pauseMenu;

	public GlobalState glblState;

	public bool resetTilt;

	public virtual void OnEnable()
	{
		if (resetTilt)
		{
			if (PlayerPrefs.GetInt("AutoCalibrate", 0) == 0)
			{
				gameObject.active = false;
			}
		}
	}

	public virtual System.Collections.IEnumerator OnFingerUp()
	{
		if (resetTilt)
		{
			IOSUtils.ShowYesNoAlertDialog("Restart Game?", "To recalibrate your tilt setting the game must be restarted.  Are you sure you want to restart?");
			// Polls the native dialog once per frame, so the game keeps running its frames until
			// the user answers.
			while (IOSUtils.IsAlertDialogShowing())
			{
				yield return null;
			}
			if (!IOSUtils.GetAlertDialogResult())
			{
				yield break;
			}
		}
		glblState.ResumeGame();
		pauseButton.SetActiveRecursively(true);
		pauseMenu.SetActiveRecursively(false);
		if (resetTilt)
		{
			// The flag is set before RestartGame starts, so the restart sees calibration
			// requested.
			plyrScript.doCalibration = true;
			plyrScript.StartCoroutine_Auto(plyrScript.RestartGame());
		}
	}

	public virtual void Main()
	{
	}
}
