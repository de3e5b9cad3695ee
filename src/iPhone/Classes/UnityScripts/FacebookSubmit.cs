/*
 * Saves local stats when tapped, then posts the stored high score to the player's Facebook wall as
 * a JSON story with a caption, a link property and an image. With no session it starts a
 * connection, polls each frame while connecting, gives up if still unconnected, then waits briefly
 * and has the player's score handler resubmit its score before posting. A separate coroutine
 * checks every half second for a finished wall post, then shows the Facebook achievement and
 * resets the saved post flag.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FacebookSubmit : MonoBehaviour{
	// Public Fields
	public AchievementUI achievementUI ;
	public FacebookSubmit () 
	{
	}
		
	public virtual   IEnumerator  OnFingerUp (){
		// This runs before the high score is read from PlayerPrefs for the message below.
		GlobalState.GetInstance().playerObject.CommitLocalStatsToPlayerPrefs() ;
		string iTunesURL = "http://bit.ly/9AITwE" ;
		string msg = (("I scored " + PlayerPrefs.GetInt("High Score")) + " points in Lane Splitter!") ;
		string caption = "Do you have what it takes to beat me?" ;
		string imageSrc = "http://www.lanesplitter-game.example/LaneSplitter/images/lanesplitter_icon_wallpost.jpg" ;
		// Doubled braces are literal braces for string.Format; the link argument fills three
		// slots: the story link, the property link and the image target.
		string wallPost = string.Format((((((((((((("{{" + "\"name\":\"{0}\",") + "\"href\":\"{1}\",") + "\"caption\": \"{2}\",") + "\"properties\": {{") + "\"Get it now\": {{ \"text\": \"Lane Splitter for iPhone, iPad and Android\", \"href\": \"{3}\" }}") + "}},") + "\"media\": [{{") + "\"type\": \"image\",") + "\"src\": \"{4}\",") + "\"href\": \"{5}\"") + "}}]") + "}}"), msg, iTunesURL, caption, iTunesURL, imageSrc, iTunesURL) ;
		if (!Facebook.IsConnected()) 
		{
			if (!Facebook.IsConnecting()) 
			{
				Facebook.Connect(true) ;
			}
			while (Facebook.IsConnecting()) 
			yield return null;
			if (!Facebook.IsConnected()) 
			yield break ;
			yield return new WaitForSeconds(0.25f);
			if (GlobalState.GetInstance().playerObject.globalScoreHandler) 
			GlobalState.GetInstance().playerObject.globalScoreHandler.StartCoroutine_Auto(GlobalState.GetInstance().playerObject.globalScoreHandler.ResubmitScore()) ;
		}
		Facebook.PostToWall(wallPost) ;
	}
	
	public virtual   IEnumerator  AchievementObserver (){
		while (!Facebook.HasPostedToWall()) 
		yield return new WaitForSeconds(0.5f);
		achievementUI.ShowAchievement("Facebook") ;
		PlayerPrefs.SetInt("FBDidPostToWall", 0) ;
	}
	
	public virtual   void  Main (){
	}
	
}
