/*
 * Runs main-menu start-up: a one-time high-score copy, restoring the first-seen sleep timeout,
 * choosing a device background, and a coroutine that shows fetched alert text as a dialog.
 * PossiblyShowNagScreen sets the ShowNagScreen pref only when play count, score, opt-out, reviewed
 * version and stored reminder time all allow it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MMGlobalState : MonoBehaviour
{
	private string alertUrlIphone = "http://www.studio.example/LaneSplitter/alert_iphone.txt";
	private string alertUrlAndroid = "http://www.studio.example/LaneSplitter/alert_android.txt";
	public GameObject fakeBG_iPad;
	public GameObject fakeBG_iPhone4;
	public GameObject fakeBG_iPhone;
	public static bool gotOriginalSleepTimeout = false;
	public static float originalSleepTimeout;
	
	virtual public void PossiblyShowNagScreen ()
	{
		int numPlays = PlayerPrefs.GetInt("NumPlays", 0);

		// Under 15 plays never nags. From 15 to 49 plays a high score of at least 6000 is also
		// needed, so 20 plays with 5000 points stops here. At 50 or more plays the score is not
		// checked.
		if (numPlays < 15) {
			return;
		}

		if (numPlays < 50) {
			int highScore = PlayerPrefs.GetInt("High Score", 0);

			if (highScore < 6000) {
				return;
			}
		}

		int isNeverShow = PlayerPrefs.GetInt("NeverShowNag", 0);

		if (isNeverShow == 1) {
			return;
		}
		

		if(PlayerPrefs.GetString("BundleVersion") == PlayerPrefs.GetString("BundleVersionReviewed"))
		{
			return;
		}
		
		System.DateTime now = System.DateTime.Now;
		if (PlayerPrefs.HasKey("NextNagReminderDay")) {
			int yr = PlayerPrefs.GetInt("NextNagReminderYear");
			int mnth = PlayerPrefs.GetInt("NextNagReminderMonth");
			int day = PlayerPrefs.GetInt("NextNagReminderDay");
			int hr = PlayerPrefs.GetInt("NextNagReminderHour");
			System.DateTime nextReminderTime = new System.DateTime(yr, mnth, day, hr, 0, 0);
			if (nextReminderTime > now) {
				return;
			}
		}
		

		// The reminder is kept only to the hour. A nag at 14:40 stores 13:40 the next day as
		// 13:00, so the next nag can come about 22 hours 20 minutes later.
		System.DateTime nextNagReminderTime = now.AddHours(23);
		PlayerPrefs.SetInt("NextNagReminderYear", nextNagReminderTime.Year);
		PlayerPrefs.SetInt("NextNagReminderMonth", nextNagReminderTime.Month);
		PlayerPrefs.SetInt("NextNagReminderDay", nextNagReminderTime.Day);
		PlayerPrefs.SetInt("NextNagReminderHour", nextNagReminderTime.Hour);
		
		PlayerPrefs.SetInt("ShowNagScreen", 1);
	}

	virtual public IEnumerator PossiblyShowAlertDialog ()
	{
		bool YES = true;
		string alertUrl = string.Empty;
		alertUrl += "http://www.studio.example/LaneSplitter/alert_android_" + IOSUtils.GetBundleVersion() + ".txt";
		
		if (string.IsNullOrEmpty(alertUrl)) {
			yield break;
		}

		WWW w = new WWW(alertUrl);
		yield return w;
		
		if (w.text != null && w.text.Length >= 10) {

			string oldText = PlayerPrefs.GetString("OldAlertText");

			// The alert hasn't been updated or changed, skip it
			if(oldText == w.text)
			{
				yield break;
			}
			
			// Splitting on the pipe gives "Title|Message" an OK dialog and "Title|Message|URL" a
			// yes/no dialog that opens the URL on yes. Other counts exit unsaved, so the text is
			// fetched again later.
			string[] alertParamsArray = w.text.Split("|"[0]);
			// 2 params: title, message
			if (alertParamsArray.Length == 2) {
				IOSUtils.ShowOKAlertDialog(alertParamsArray[0], alertParamsArray[1]);
			}
			else // 3 params: title, message, URL to open
			if (alertParamsArray.Length == 3) {
				IOSUtils.ShowYesNoAlertDialog(alertParamsArray[0], alertParamsArray[1]);
				while (IOSUtils.IsAlertDialogShowing()) yield return null;
				if (YES == IOSUtils.GetAlertDialogResult())
					Application.OpenURL(alertParamsArray[2]);
			}
			else
			{
				yield break;
			}
			
			// Mark the alert as showed
			PlayerPrefs.SetString("OldAlertText", w.text);
			
		}
	}
	
	virtual public void Start() {
		// Just finished Loader scene, hide indicator.
		if (PlayerPrefs.GetInt("NumPlays") > 0 && PlayerPrefs.GetInt("CopiedHighScore", 0) == 0) {
			PlayerPrefs.SetInt("CopiedHighScore", 1);
			PlayerPrefs.SetInt("CharHighScore_default", PlayerPrefs.GetInt("High Score", 0));
		}



		IOSUtils.HideActivityIndicator();
		
		// The static flag keeps the first timeout for the whole process, so later scene loads
		// restore that value.
		if (!gotOriginalSleepTimeout) {
			originalSleepTimeout = Screen.sleepTimeout;
			gotOriginalSleepTimeout = true;
		}
		
		//set the screen timeout back on
		Screen.sleepTimeout = MMGlobalState.originalSleepTimeout;

		
		fakeBG_iPad.active = false;
		fakeBG_iPhone4.active = false;
		fakeBG_iPhone.active = false;
	
		// The larger side decides, whatever the orientation. Above 480 pixels the iPhone4
		// background is shown, otherwise the iPhone one; the iPad background stays off.
		if (Mathf.Max(Screen.width, Screen.height) > 480) {
			fakeBG_iPhone4.active = true;
		}
		else {
			fakeBG_iPhone.active = true;
		}
		
		StartCoroutine_Auto(PossiblyShowAlertDialog());
	}

	virtual public void ResetOptionsDefaults ()
	{
		this.gameObject.BroadcastMessage("RestoreOptionsDefaults", null, SendMessageOptions.DontRequireReceiver);
	}

	virtual public void ResetScoresDefaults ()
	{
		this.gameObject.BroadcastMessage("RestoreScoresDefaults", null, SendMessageOptions.DontRequireReceiver);

	}

	virtual public void Main ()
	{
	}
}
