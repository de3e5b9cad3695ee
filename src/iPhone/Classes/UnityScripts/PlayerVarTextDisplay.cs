/*
 * Fills a TextMesh just before it renders with one player value chosen by playerVariable: score, a
 * high score, the wheelie or pose timer, play time or cop distance. Start caches the text mesh,
 * player and bike state, and switches a high-score display to the story high score when the saved
 * game mode is 1.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class PlayerVarTextDisplay : MonoBehaviour{
	// Private Fields
	private playerScript playerObject ;
	
	// Public Fields
	public PlayerVariable playerVariable ;
	private BikeState bikeState ;
	public TextMesh parentTextMesh;
	private TextMesh textMesh;
	private float vel ;
	private bool gotCurrentPose ;
	
	public CopLights copLights ;
	public PlayerVarTextDisplay () 
	{
	}
	
	public virtual   void  OnWillRenderObject (){
		switch (playerVariable) {
			case PlayerVariable.Score:
				// The score passes through parseInt, so it is shown as a whole number.
				textMesh.text = UnityBuiltins.parseInt(playerObject.score).ToString();
				break;
			case PlayerVariable.HighScore:
				textMesh.text = playerObject.hiScore.ToString();
				break;
			case PlayerVariable.StoryHighScore:
				textMesh.text = playerObject.storyHighScore.ToString();
				break;
			case PlayerVariable.WheelieTime:
				// Leaves the text as it is when wheelie bonuses are off.
				if (!playerObject.giveWheelieBonus) 
				{
					return ;
				}
				float wheeliePercent = playerObject.CurrentWheelieTime() ;
				// Timers show two decimals only above 0.25; below that the text is blanked,
				// written only if it is not already empty.
				if (wheeliePercent > 0.25f && playerObject.doWheelieAchievements)
				{
					textMesh.text = string.Format("{0:0.00}", wheeliePercent);
				}
				else
				{
					if (textMesh.text != string.Empty) 
					{
						textMesh.text = string.Empty;
					}
					return ;
				}
				break;
			case PlayerVariable.PoseTime:
				float t = bikeState.CurrentPoseTime() ;
				if (t > 0.25f)
				{
					textMesh.text = string.Format("{0:0.00}", t);
					// gotCurrentPose makes the parent text get the pose name once per displayed
					// pose and get cleared once when the timer drops back.
					if (!gotCurrentPose)
					{
						parentTextMesh.text = bikeState.CurrentPoseName();
						gotCurrentPose = true;
					}
				}
				else
				{
					if (textMesh.text != string.Empty) 
					{
						textMesh.text = string.Empty;
					}
					if (gotCurrentPose)
					{
						gotCurrentPose = false;
						parentTextMesh.text = string.Empty;
					}
				}
				break;
			case PlayerVariable.GameTime:
				textMesh.text = string.Format("{0:0.00}", playerObject.playTime);
				break;
			case PlayerVariable.CopDistance:
				textMesh.text = string.Format("{0} ft", copLights.distanceFromPlayer);
				break;
		}
	}
	
	public virtual   void  Start (){
		textMesh = (TextMesh)this.GetComponent(typeof(TextMesh));
		playerObject = GlobalState.GetInstance().playerObject;
		bikeState = GlobalState.GetInstance().playerObject.bikeState;
		if (PlayerPrefs.GetInt("GameMode", 0) == 1 && playerVariable == PlayerVariable.HighScore)
		{
			playerVariable = PlayerVariable.StoryHighScore;
		}
	}
	
	public virtual   void  Main (){
	}
	
}
