/*
 * Resets the locally saved high scores and stats after the player confirms a yes/no dialog, and
 * slides this label sideways on demand. A tap starts the ResetScoresAndStats coroutine, which
 * polls the dialog each frame, deletes the known PlayerPrefs keys, resets Game Center achievements
 * and tells the assigned StatWindow to redraw. Scroll moves only the local x position; ScrollOut
 * and ScrollBack run it in opposite directions.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class ResetLocalScores : MonoBehaviour
{
	public StatWindow statWindow;

	public virtual void Awake()
	{
		TextMesh textMesh = GetComponent<TextMesh>();
		textMesh.text = "Reset Local\nScores & Stats";
	}

	public virtual void OnEnable()
	{
	}

	/// <summary>
	/// t is elapsed time over duration, clamped to 0..1: with duration 0.15 and 0.075 s gone, t is
	/// 0.5 and x sits midway between start and end. The loop sets x once more after t reaches 1, so
	/// the label ends exactly at end.
	/// </summary>
	public virtual IEnumerator Scroll(float start, float end, float duration, bool smooth)
	{
		float startTime = Time.time;
		while (true)
		{
			float t = MathS.Clamp((Time.time - startTime) / duration, 0f, 1f);
			if (smooth)
			{
				Vector3 p = transform.localPosition;
				p.x = MathS.SmoothStep(start, end, t);
				transform.localPosition = p;
			}
			else
			{
				Vector3 p = transform.localPosition;
				p.x = MathS.Lerp(start, end, t);
				transform.localPosition = p;
			}
			if (!(t < 1f))
			{
				break;
			}
			yield return null;
		}
	}

	public virtual void ScrollOut()
	{
		StartCoroutine(Scroll(-90f, 12f, 0.15f, true));
	}

	public virtual void ScrollBack()
	{
		StartCoroutine(Scroll(12f, -90f, 0.15f, true));
	}

	public virtual IEnumerator ResetScoresAndStats()
	{
		IOSUtils.ShowYesNoAlertDialog("Really Reset?", "Are you sure you want to reset your local stats and scores?");
		// The dialog is non-blocking, so the coroutine yields a frame at a time until it closes
		// before reading the answer.
		while (IOSUtils.IsAlertDialogShowing())
		{
			yield return null;
		}
		// A "no" answer ends the coroutine with nothing deleted.
		if (!IOSUtils.GetAlertDialogResult())
		{
			yield break;
		}
		PlayerPrefs.DeleteKey("High Score");
		int i = 0;
		// i runs 0 to 9, so the keys removed are PlayerName1 to PlayerName10 and Score1 to
		// Score10.
		while (i < 10)
		{
			PlayerPrefs.DeleteKey(RuntimeServices.op_Addition("PlayerName", UnityBuiltins.parseInt((i + 1))));
			PlayerPrefs.DeleteKey(RuntimeServices.op_Addition("Score", UnityBuiltins.parseInt((i + 1))));
			i = i + 1;
		}
		PlayerPrefs.DeleteKey("LongestPlaytime");
		PlayerPrefs.DeleteKey("TotalPlaytime");
		PlayerPrefs.DeleteKey("LastPlaytime");
		PlayerPrefs.DeleteKey("AveragePlaytime");
		PlayerPrefs.DeleteKey("TotalGamesPlayed");
		PlayerPrefs.DeleteKey("AverageScore");
		PlayerPrefs.DeleteKey("TotalScore");
		PlayerPrefs.DeleteKey("TotalLaneSplits");
		PlayerPrefs.DeleteKey("LaneSplitsLastGame");
		PlayerPrefs.DeleteKey("MostLaneSplits");
		PlayerPrefs.DeleteKey("LongestWheelie");
		PlayerPrefs.DeleteKey("LastScore");
		PlayerPrefs.DeleteKey("CarsPassed");
		PlayerPrefs.DeleteKey("Chain10K");
		PlayerPrefs.DeleteKey("Chain15K");
		PlayerPrefs.DeleteKey("Chain20K");
		PlayerPrefs.DeleteKey("PlayerHasWheelied");
		PlayerPrefs.DeleteKey("NumPlays");
		PlayerPrefs.DeleteKey("BustedByCops");
		PlayerPrefs.DeleteKey("EvadedCops");
		PlayerPrefs.DeleteKey("FastestEvadeTime");
		PlayerPrefs.DeleteKey("TotalGifts");
		PlayerPrefs.DeleteKey("CharHighScore_default");
		PlayerPrefs.DeleteKey("CharHighScore_Scooter");
		PlayerPrefs.DeleteKey("CharHighScore_Dirtbike");
		PlayerPrefs.DeleteKey("CharHighScore_CafeRacer");
		PlayerPrefs.DeleteKey("CharHighScore_PocketBike");
		PlayerPrefs.DeleteKey("CharHighScore_FriscoChopper");
		// statWindow must be assigned in the Inspector, since the stats panel is refreshed here to
		// show the cleared values.
		GameCenter.ResetAchievements();
		statWindow.RefreshStats();
	}

	public virtual void OnFingerUp()
	{
		StartCoroutine(ResetScoresAndStats());
	}

	public new virtual void Main()
	{
	}

}
