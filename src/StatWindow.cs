/*
 * Shows a scrollable two-column list of names and values, filled from saved player preferences, a
 * score web service, Facebook friends or Game Center friends. DisplayScoresFromNetwork picks the
 * source and stops any running fetch. It then either fills the shared scores array at once, or
 * starts a coroutine that shows a placeholder row and replaces the array when data arrives. OnGUI
 * reads scores every frame, so new rows appear as soon as a fetch writes them. Finger callbacks
 * feed deltaPos and scrollVelocity, which OnGUI turns into scrolling with a fling that slows to a
 * stop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class StatWindow : MonoBehaviour {

	public Transform windowTopLeft;
	public Transform windowBtmRight;
	public Vector2 scrollPosition = Vector2.zero;
	public GUISkin guiSkin;	
	public Vector2 lastPosition = Vector2.zero;
	/// <summary>
	/// Finger movement gathered since the last OnGUI call; OnGUI adds it to the scroll offset once
	/// and then clears it.
	/// </summary>
	public Vector2 deltaPos = Vector2.zero;
	public float decelTime = 1;
	
	public Font smallFont;
	public Font medFont;
	public Font largeFont;
	
	/// <summary>
	/// Set by ActivatingUI and DeactivatingUI; OnGUI draws nothing unless this is true and uiActive
	/// is nonzero.
	/// </summary>
	public bool parentActive = false;
	
	public int uiActive = 0; // Increment to make UI active, decrement to deactive, this is in case we have objects overlapping, we dont want UI to keep getting enabled and disabled
	
	
	private string scoreUrl = "http://scores.example";
	
	public ScoreNetwork scoreNetwork;
	
	// Text Heights for GUI Font
	public int smallTextHeight = 18;
	public int medTextHeight = 26;
	public int largeTextHeight = 36;
	
	private TouchPhase previousTouchPhase;
	private int previousTouchCount = 0;
	
	private string scoreRange;
		
	// Local Variables for Finger Dragging on ScrollView
	private Vector2 oldDragPos;
	/// <summary>
	/// Change in fling speed per second, set on finger release with the sign opposite to
	/// scrollVelocity.y so the fling slows down.
	/// </summary>
	private float decel;

	/// <summary>
	/// 0 shows values as plain scores and 1 formats them as times; the value is also sent to the
	/// server and picks the Game Center leaderboard.
	/// </summary>
	private int scoreType;

	/// <summary>
	/// Pixels added to the vertical scroll offset on each OnGUI call while a fling is running.
	/// </summary>
	private Vector2 scrollVelocity = Vector2.zero;
	
	static StatWindow myInstance;
	
	public static string[] scoreTypeNames = new string[]{"Top Scores","Longest Wheelies"};
	
	/// <summary>
	/// Shared by every fill method and by OnGUI; each fill replaces the whole array instead of
	/// editing it.
	/// </summary>
	public PlayerScore[] scores;
	
	public virtual void Awake () {
		// Only the first instance to wake is kept as the static instance; later instances do not
		// replace it.
		if(!myInstance) {
			myInstance = this;
		}
	}
	
	public static StatWindow GetInstance() {
		return myInstance;
	}


	public virtual void ActivatingUI() { parentActive = true; }
	public virtual void DeactivatingUI() { parentActive = false; }


	/// <summary>
	/// Changing the type reloads the current source at once, so the list never shows values
	/// formatted for the other type.
	/// </summary>
	public virtual void SetScoreType(int _scoreType) {

		scoreType = _scoreType;
		RefreshStats();
	}

	public virtual int GetScoreType() {
		return scoreType;
	}

	
	public virtual IEnumerator FillGlobalScores () {

		string facebookIdString = string.Empty;
		
		// A single placeholder row is shown while the request is pending, because OnGUI draws
		// whatever the array holds.
		scores = new PlayerScore[1];
		scores[0] = new PlayerScore();
		scores[0].playerName = "Loading...";
		scores[0].score = string.Empty;
		
		int i = 0;
		
		string url = scoreUrl+"/getscores.php?type="+scoreType+"&range="+scoreRange+facebookIdString;

		WWW scoreReq = new WWW(url);
		
		yield return scoreReq;
		
		// A transport error keeps the one-row array and only changes its text.
		if( !string.IsNullOrEmpty(scoreReq.error) ){
			scores[0].playerName = "Error retrieving scores";
		} else if( scoreNetwork == ScoreNetwork.Global ){
			// Responses shorter than 3 characters are treated as having no scores, leaving one
			// blank row.
			if( scoreReq.text.Length < 3 ){
				scores[0].playerName = string.Empty;
			} else if( scoreReq.text.Length >= 5 && scoreReq.text.Substring(0,5) == "error" ){
				scores[0].playerName = "Error";
			} else {
				// Rows are separated by '|' and each row is "value,name"; for example
				// "1200,PlayerA|900,PlayerB" gives "1. PlayerA" with 1200 and "2. PlayerB" with
				// 900.
				string[] serverScores = scoreReq.text.Split("|"[0]);
				i = 0;
				if( serverScores.Length == 0 ){
					scores[0].playerName = string.Empty;
				} else {
					scores = new PlayerScore[serverScores.Length];
					foreach( string serverScoreStr in serverScores ){
						
						string[] serverScore = serverScoreStr.Split(","[0]);
						
						if( serverScore.Length == 2 ){
							scores[i] = new PlayerScore();
							scores[i].playerName = string.Empty+(i+1)+". "+serverScore[1];
							if( scoreType == 0 ){
								scores[i].score = serverScore[0];
							} else if( scoreType == 1 ){
								// For type 1 the server value is parsed as a whole number and
								// passed to the time formatter.
								scores[i].score = GarletecUtils.FormatTime(int.Parse(serverScore[0]));
							}
						} else {
							// One malformed row throws away every row parsed so far and leaves a
							// single Error row.
							scores = new PlayerScore[1];
							scores[0] = new PlayerScore();
							scores[0].playerName = "Error";
							scores[0].score = string.Empty;
							break;
						}
						i++;
					}
				}
			}
		}
		
	}
	
	public virtual IEnumerator FillFacebookScores () {
		scores = new PlayerScore[1];
		scores[0] = new PlayerScore();
		scores[0].score = string.Empty;
		
		// Are we connected to facebook already?
		if( !Facebook.IsConnected() ){
			scores[0].playerName = "Not connected";
			// Connect is called only when no connection attempt is already running, so waiting
			// here does not start a second one.
			if( !Facebook.IsConnecting() ){
				Facebook.Connect(false);
			}
			// Yields one frame at a time until the connection is up, with the "Not connected" row
			// showing meanwhile.
			while( !Facebook.IsConnected() ){
				yield return 0;
			}
		}
		
		scores[0].playerName = "Loading...";
			
		// Get friends who use this game
      	Facebook.RequestFriendData();
		
		while( Facebook.IsRequestingFriendData() ){
			yield return 0;
		}
   
		// A friend list with no entries ends the fetch with an Error row before any server request
		// is made.
		if( Facebook.GetNumFriends() == 0 ){
			scores[0].playerName = "Error";
			yield break;
		}
		
		// Build request param of all friends fbIds
		string fbIdRequestParams = "&fbids=";
		// Joins the friend ids with commas; for ids 11 and 22 the parameter becomes
		// "&fbids=11,22".
		for( int i = 0 ; i < Facebook.GetNumFriends() ; ++i ){		
			FacebookUserInfo friend = Facebook.GetFriendData(i);
			if( i > 0 ){
				fbIdRequestParams += ",";
			}
			fbIdRequestParams += friend.fbId;
		}
		
		// Get scores from server
		string url = scoreUrl+"/getscores.php?type="+scoreType+"&range=friends&fbids="+fbIdRequestParams;

		WWW scoreReq = new WWW(url);
		
		yield return scoreReq;
		
		if( !string.IsNullOrEmpty(scoreReq.error) ){
			scores[0].playerName = "Error retrieving scores";
		} else if( scoreReq.text.Length < 3 ){
			scores[0].playerName = string.Empty;
		} else if( scoreReq.text.Length >= 5 && scoreReq.text.Substring(0,5) == "error" ){
			scores[0].playerName = "Error retrieving scores";
		} else {
			string[] serverScores = scoreReq.text.Split("|"[0]);
			int i = 0;
			if( serverScores.Length == 0 ){
				scores[0].playerName = string.Empty;
			} else {

				// The server's second field is a friend id here, so names are looked up locally
				// from the friend data.
				Dictionary<string,string> fbIdFriendDict = Facebook.MakeFriendIDToNameDict();

				scores = new PlayerScore[serverScores.Length];
				foreach( string serverScoreStr in serverScores ){
					
					string[] serverScore = serverScoreStr.Split(","[0]);
					
					if( serverScore.Length == 2 ){
						scores[i] = new PlayerScore();

						string playerName;
						// A score for an id that is not in the friend list replaces the whole
						// result with one error row.
						if( fbIdFriendDict.TryGetValue(serverScore[1], out playerName) ){
							scores[i].playerName = string.Empty+(i+1)+". "+playerName;
						} else {
							scores = new PlayerScore[1];
							scores[0] = new PlayerScore();
							scores[0].playerName = "Error retrieving scores";
							break;
						}
						
						
						if( scoreType == 0 ){
							scores[i].score = serverScore[0];
						} else if( scoreType == 1 ){
							scores[i].score = GarletecUtils.FormatTime(int.Parse(serverScore[0]));
						}
					} else {
						scores = new PlayerScore[1];
						scores[0] = new PlayerScore();
						scores[0].playerName = "Error retrieving scores";
						break;
					}
					i++;
				}
			}
		}
	}
	

	public virtual IEnumerator FillGameCenterScores () {
		
		scores = new PlayerScore[1];
		scores[0] = new PlayerScore();
		scores[0].score = string.Empty;
		
		if( !GameCenter.IsAvailable() ){
			scores[0].playerName = "Not available";			
			yield break;
		}


		// Is the player authenticated already?
		if( !GameCenter.IsPlayerAuthenticated() ){
			scores[0].playerName = "Not connected";
			GameCenter.Start();
			while( !GameCenter.IsPlayerAuthenticated() ){
				yield return 0;
			}
		}
		
		scores[0].playerName = "Loading...";


		// Any score type other than 0 loads the wheelie leaderboard.
		if( scoreType == 0 ){
			GameCenter.LoadFriendsScores("TopScores");
		} else {
			GameCenter.LoadFriendsScores("LongestWheelies");
		}

		while( !GameCenter.AreFriendsScoresLoaded() ){
			yield return 0;
		}


		if( GameCenter.HasFriendsScoresError() ){
			scores[0].playerName = "Error";			
			yield break;
		}

		// The array is sized from the loaded friend score count and filled by index, so names and
		// scores line up.
		scores = new PlayerScore[GameCenter.GetNumFriendsScores()];

		for( int i = 0 ; i < scores.Length ; i++ ){
			scores[i] = new PlayerScore();

			scores[i].playerName = GameCenter.GetFriendName(i);

			if( scoreType == 0 ){
				scores[i].score = GameCenter.GetFriendScore(i);
			} else {
				scores[i].score = GarletecUtils.FormatTime(int.Parse(GameCenter.GetFriendScore(i)));
			}
		}

		// Called after all values are copied into scores, so the Game Center data is no longer
		// read after this.
		GameCenter.DoneWithFriendsScores();
	}


	
	// Function to make the service requests with range as a parameter
	public virtual void DisplayScoresFromNetwork( ScoreNetwork _scoreNetwork, string _scoreRange ) {
		

		// Stored so that RefreshStats and SetScoreType can reload the same source and range later.
		scoreNetwork = _scoreNetwork;
		scoreRange = _scoreRange;

		// Stopping by name works for coroutines started by name, as below, so an older fetch
		// cannot overwrite the new list when it finishes.
		StopCoroutine("FillGlobalScores");
		StopCoroutine("FillGameCenterScores");
		StopCoroutine("FillFacebookScores");

		
		// Each new list starts scrolled to the top, with any fling cancelled below.
		scrollPosition.y = 0;

		// Each display call raises the count by one; RefreshStats lowers it first, so a refresh
		// leaves the count unchanged.
		uiActive++;
		scrollVelocity = Vector2.zero;
	
		switch( scoreNetwork ){
		case ScoreNetwork.Local:
			// The Local source uses the range "stats" for the fixed statistics table and any other
			// range for the local high-score list.
			if( scoreRange == "stats" ){
				FillLocalStats();
			} else {
				FillLocalScores();
			}
			break;
		case ScoreNetwork.Global:
			StartCoroutine("FillGlobalScores");
			break;
		case ScoreNetwork.GameCenter:
			StartCoroutine("FillGameCenterScores");
			break;
		case ScoreNetwork.Facebook:
			StartCoroutine("FillFacebookScores");
			break;
		}
		
	}

	// Function to get local scores stored in playerprefs
	public virtual void FillLocalScores () {
		
		// Get the length of local highscores, only get up yo 10
		int i = 0;
		int localScoreCount = 0;
		for( i = 0; i < 10; i++ ){
			// Counts slots Score1 to Score10 up to the first missing one; with Score1 to Score3
			// saved and Score4 missing, three rows are built.
			if( PlayerPrefs.GetInt("Score"+(i+1),-1) == -1 ){
				break;
			} else {
				localScoreCount++;
			}
		}
		
		
		scores = new PlayerScore[localScoreCount];
		for( i = 0; i < localScoreCount; i++ ) {
			scores[i] = new PlayerScore();
			// A missing name falls back to a fixed default string.
			scores[i].playerName = ""+(i+1)+". "+PlayerPrefs.GetString("PlayerName"+(i+1),"Lane Splitter");
			scores[i].score = ""+PlayerPrefs.GetInt("Score"+(i+1),-1);
		}
		
		
	
	}

	public virtual void FillLocalStats() {
		// Always 15 rows in a fixed order; any key that was never saved shows as zero.
		scores = new PlayerScore[15];

		scores[0] = new PlayerScore();
		scores[0].score = PlayerPrefs.GetInt("High Score",0).ToString();
		scores[0].playerName = "High Score";

		scores[1] = new PlayerScore();
		scores[1].score = PlayerPrefs.GetInt("LastScore",0).ToString();
		scores[1].playerName = "Last Score";
		
		scores[2] = new PlayerScore();
		scores[2].score = PlayerPrefs.GetInt("AverageScore",0).ToString();
		scores[2].playerName = "Average Score";


		scores[3] = new PlayerScore();
		scores[3].score = GarletecUtils.FormatTime(PlayerPrefs.GetFloat("LongestWheelie",0f));;
		scores[3].playerName = "Longest Wheelie";
		
		scores[4] = new PlayerScore();
		scores[4].score = PlayerPrefs.GetInt("BestJump",0)+"pts";
		scores[4].playerName = "Best Jump";
		
		scores[5] = new PlayerScore();
		scores[5].score = PlayerPrefs.GetInt("TotalGamesPlayed",0).ToString();
		scores[5].playerName = "Total Games Played";

		scores[6] = new PlayerScore();
		scores[6].score = GarletecUtils.FormatTime(PlayerPrefs.GetInt("TotalPlaytime",0));
		scores[6].playerName = "Total Playtime";
		
		scores[7] = new PlayerScore();
		scores[7].score = GarletecUtils.FormatTime(PlayerPrefs.GetInt("LastPlaytime",0));
		scores[7].playerName = "Last Playtime";

		scores[8] = new PlayerScore();
		scores[8].score = GarletecUtils.FormatTime(PlayerPrefs.GetInt("LongestPlaytime",0));
		scores[8].playerName = "Longest Playtime";
		
		scores[9] = new PlayerScore();
		scores[9].score = GarletecUtils.FormatTime(PlayerPrefs.GetInt("AveragePlaytime",0));
		scores[9].playerName = "Average Playtime";
		
		scores[10] = new PlayerScore();
		scores[10].score = PlayerPrefs.GetInt("CarsPassed",0).ToString();
		scores[10].playerName = "Cars Passed";
		
		scores[11] = new PlayerScore();
		scores[11].score = PlayerPrefs.GetInt("EvadedCops",0)+"x";
		scores[11].playerName = "Evaded The Cops";
		
		scores[12] = new PlayerScore();
		scores[12].score = PlayerPrefs.GetInt("BustedByCops",0)+"x";
		scores[12].playerName = "Busted";

		scores[13] = new PlayerScore();
		// "f1" keeps one decimal place, so 12.345 shows as "12.3s".
		scores[13].score = PlayerPrefs.GetFloat("FastestEvadeTime",0).ToString("f1")+"s";
		scores[13].playerName = "Fastest Evade Time";

		scores[14] = new PlayerScore();
		scores[14].score = PlayerPrefs.GetInt("TotalGifts",0).ToString();
		scores[14].playerName = "Total Gifts Received";
	}
	
	
	public virtual void RefreshStats () {
		// Cancels the increment that DisplayScoresFromNetwork is about to make, so repeated
		// refreshes do not keep raising uiActive.
		uiActive--;
		DisplayScoresFromNetwork(scoreNetwork,scoreRange);
	}
	
	// Android Touch Input to Finger Input
	public virtual void OnFingerDown(Vector2 touchPos) {
		
		// A new touch starts a fresh drag and stops any running fling.
		oldDragPos = touchPos;
		deltaPos = Vector2.zero;
		
		scrollVelocity = Vector2.zero;
	}
	
	public virtual void OnFingerDrag(Vector2 touchPos) {
		// Builds up movement until OnGUI uses it, so several drag events between frames are not
		// lost.
		deltaPos += (touchPos - oldDragPos);
		scrollVelocity = Vector2.zero;
		
		oldDragPos = touchPos;
	}
	
	public virtual void OnFingerStay(Vector2 touchPos) {
		// A finger held still stops both the fling and any pending drag movement.
		scrollVelocity = Vector2.zero;
		deltaPos = Vector2.zero;
		
		oldDragPos = touchPos;
	}
	
	public virtual void OnFingerUp(Vector2 touchPos) {
		
		// Adds the last movement before release so it counts toward the fling test.
		deltaPos += (touchPos - oldDragPos);
		
		// Only a release with more than 15 pixels of vertical movement starts a fling; speed is
		// capped at 20 pixels per frame, and decel is 35% of it per second in the other direction.
		if( Mathf.Abs(deltaPos.y) > 15 ){
			scrollVelocity.x = 0;
			scrollVelocity.y = Mathf.Clamp(deltaPos.y,-20f,20f);	
			decel = -scrollVelocity.y*0.35f;
		}
		
		deltaPos = Vector2.zero;
		oldDragPos = touchPos;
	}
	
	
	/// <summary>
	/// A release outside the window is handled exactly like a normal release.
	/// </summary>
	public virtual void OnFingerUpButOut(Vector2 touchPos) {
		OnFingerUp(touchPos);
	}
	
	public virtual void OnGUI() {
		
		// No drawing at all unless this window has a display request counted and its parent UI is
		// active.
		if( uiActive == 0 || !parentActive ) return;


		Font font = null;
		float textHeight;
		

		// Picks the font by screen width; for example, a 640-pixel-wide screen uses the medium
		// font and medTextHeight.
		if( Screen.width >= 700 ){
			textHeight = largeTextHeight;
			font = largeFont;
		} else if( Screen.width >= 480 ){
			textHeight = medTextHeight;
			font = medFont;
		} else {
			textHeight = smallTextHeight;
			font = smallFont;
		}

		GUIStyle rightTextAlign = new GUIStyle();
		rightTextAlign.alignment = TextAnchor.MiddleRight;
		rightTextAlign.font = font;
		rightTextAlign.normal.textColor = Color.white;
		
		GUIStyle leftTextAlign = new GUIStyle();
		leftTextAlign.alignment = TextAnchor.MiddleLeft;
		leftTextAlign.font = font;
		leftTextAlign.normal.textColor = Color.white;
		
		
		
		GUI.skin = guiSkin;

		
		
		// The window corners come from two scene transforms, so the list follows wherever the
		// camera shows them.
		Vector3 upLft = Camera.main.WorldToScreenPoint(windowTopLeft.position);
		Vector3 btmRgt = Camera.main.WorldToScreenPoint(windowBtmRight.position);
		
		// Need to convert BL origin to TL origin
		upLft.y = Screen.height-upLft.y;
		btmRgt.y = Screen.height-btmRgt.y;
		
		
		
		// The scroll change for this frame is the drag movement plus any fling speed.
		float scrollPosY = deltaPos.y;
		if( scrollVelocity.y != 0 ){
			scrollPosY += scrollVelocity.y;
			Vector2 oldScrollVelocity = scrollVelocity; 
			// With a starting speed of 20, decel is -7 per second; at 60 frames per second the
			// speed drops by about 0.12 each frame and stops after about 2.9 seconds.
			scrollVelocity.y = ( scrollVelocity.y + decel*Time.deltaTime );
			// When the speed would cross zero it is set to zero, so the fling stops instead of
			// reversing.
			if( Mathf.Sign(oldScrollVelocity.y) != Mathf.Sign(scrollVelocity.y) ) scrollVelocity.y = 0;
		}
		
		// The content is one row of textHeight per score, so 15 rows at 26 pixels give a
		// 390-pixel-tall area.
		scrollPosition = GUI.BeginScrollView (
											  // Container Rect			 
											  new Rect(upLft.x,upLft.y,
													   btmRgt.x-upLft.x,
													   btmRgt.y-upLft.y), 
											  // Scroll 
											  new Vector2(
														  scrollPosition.x, 
														  scrollPosition.y+scrollPosY),
											  // Inner Content Size						 
											  new Rect(0,0,
													   btmRgt.x-upLft.x,
													   textHeight*scores.Length)
											  );
		// The drag movement has now been applied, so it is cleared to avoid adding it twice on the
		// next call.
		deltaPos = Vector2.zero;
		
		float boxWidth = btmRgt.x-upLft.x;

		// The vertical span of content that is visible, from the scroll offset down by the window
		// height.
		Vector2 scrollRange = new Vector2(scrollPosition.y, scrollPosition.y + (btmRgt.y-upLft.y ) );
		
		int rowY = 0;
		for( int scoreI = 0; scoreI < scores.Length; scoreI++ ){
			// Rows fully above or starting below the visible span are skipped but still move rowY;
			// with a height of 26 and an offset of 100, the row at 52 ends at 78 and is skipped.
			if( rowY + textHeight < scrollRange[0] || rowY > scrollRange[1] ){
				rowY+=(int)textHeight;
				continue;
			} else {
				
				
				// The name takes the left 65% of the width and the value is right-aligned in the
				// remaining 35%.
				GUI.Label( new Rect(0,rowY,boxWidth*0.65f,textHeight), scores[scoreI].playerName, leftTextAlign); 
				GUI.Label( new Rect(boxWidth*0.65f,rowY,boxWidth*0.35f,textHeight), scores[scoreI].score, rightTextAlign);
				
				rowY+=(int)textHeight;
			}
		}
		GUI.EndScrollView ();
		
		
	}
}
