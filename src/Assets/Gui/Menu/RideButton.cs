/*
 * Starts a ride with the character selected in the chooser. It does this only if that character's
 * bike has been bought. It stores the bike as the active prefab and clears cached bike settings.
 * It records whether the 5k and 10k score achievements are still open for this bike. It tells the
 * delegate, runs the scroller's scroll-back, and then destroys the select screen.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class RideButton : MonoBehaviour
{
	public GameObject @delegate;

	public CharSelectScreen charSelectScreen;

	public CharIconSelector charSelector;

	public UIScrollingElement selectScreenScroller;

	public virtual System.Collections.IEnumerator OnFingerUp()
	{
		string bikeSettingsName = charSelector.charDesc.bikeSettingsName;
		// If the bike has not been bought, the coroutine ends and nothing is saved or sent.
		if (!LaneSplitterPurchases.IsBikePurchased(bikeSettingsName))
		{
			yield break;
		}
		charSelector.PlayCharSound();
		PlayerPrefs.SetString("CurActiveBikePrefab", bikeSettingsName);
		BikeSettings.Cleanup();
		// A flag is 1 only when the achievement is possible and the bike's stored high score is
		// below the threshold. For example, a high score of 7000 gives a 5k flag of 0 and a 10k
		// flag of 1. A missing score reads as 0.
		if (charSelector.playerScore5kAchievementPossible)
		{
			if (PlayerPrefs.GetInt(RuntimeServices.op_Addition("CharHighScore_", bikeSettingsName)) < 5000)
			{
				PlayerPrefs.SetInt("PossibleScore5kAchievement", 1);
			}
			else
			{
				PlayerPrefs.SetInt("PossibleScore5kAchievement", 0);
			}
		}
		else
		{
			PlayerPrefs.SetInt("PossibleScore5kAchievement", 0);
		}
		if (charSelector.playerScore10kAchievementPossible)
		{
			if (PlayerPrefs.GetInt(RuntimeServices.op_Addition("CharHighScore_", bikeSettingsName)) < 10000)
			{
				PlayerPrefs.SetInt("PossibleScore10kAchievement", 1);
			}
			else
			{
				PlayerPrefs.SetInt("PossibleScore10kAchievement", 0);
			}
		}
		else
		{
			PlayerPrefs.SetInt("PossibleScore10kAchievement", 0);
		}
		if (@delegate != null)
		{
			// RequireReceiver makes Unity log an error if no receiver on the delegate handles the
			// message.
			@delegate.SendMessage("OnRideButtonPressed", null, SendMessageOptions.RequireReceiver);
		}
		yield return null;
		yield return null;
		yield return selectScreenScroller.StartCoroutine_Auto(selectScreenScroller.DoScrollBack());
		yield return new WaitForSeconds(2f);
		// This runs only after the scroll-back coroutine finishes and two more seconds pass.
		UnityEngine.Object.Destroy(charSelectScreen.gameObject);
	}

	public virtual void Main()
	{
	}
}
