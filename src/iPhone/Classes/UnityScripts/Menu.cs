/*
 * Returns to the menu scene when tapped, optionally after a yes/no confirmation that cancels on
 * No. LoadMenu reports achievements, commits stats, restores normal time scale and the saved
 * volume, waits one second when no confirmation was asked, then shows the activity indicator and
 * an ad and loads scene 1.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Menu : MonoBehaviour{
	// Public Fields
	public AchievementUI achievementUI ;
	public GlobalState glblState ;
	public bool ask  =   false ;
	public Menu () 
	{
	}
	
	public virtual   IEnumerator  OnFingerUp (){
		if (ask)
		{
			IOSUtils.ShowYesNoAlertDialog("Really Quit?", "Are you sure you want to quit?");
			while (IOSUtils.IsAlertDialogShowing()) 
			yield return null;
			if (!IOSUtils.GetAlertDialogResult()) 
			yield break ;
		}
		StartCoroutine_Auto(LoadMenu()) ;
	}
	
	public virtual   IEnumerator  LoadMenu (){
		achievementUI.ReportCompletedAchievements();
		glblState.playerObject.CommitLocalStatsToPlayerPrefs();
		IOSUtils.ShowActivityIndicator(false);
		yield return null;
		Time.timeScale = 1.0f ;
		AudioListener.volume = PlayerPrefs.GetFloat("VolumePercent", 1) ;
		if (!ask) 
		yield return new WaitForSeconds(1f);
		IOSUtils.ShowActivityIndicator(true);
		Admob.ShowAd();
		Application.LoadLevel(1);
	}
	
	public virtual   void  Main (){
	}
	
}
