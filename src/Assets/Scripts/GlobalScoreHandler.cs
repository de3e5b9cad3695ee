/*
 * Submits a score to a remote server through coroutines. Start reads the auto-submit setting and
 * begins fetching a session id. SubmitScore waits until it holds an id, then posts the score with
 * player and device details, retrying every 15 seconds. The status field tracks each stage, and
 * the last successful score is kept so ResubmitScore can send it again.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GlobalScoreHandler : MonoBehaviour
{
	private string scoreSubmissionUrl = "http://gamescores.example";
	private string sessionId = string.Empty;
	private int[] lastScore = new int[4];
	private bool hasSubmittedScore;
	private bool autoSubmit;
	[HideInInspector]
	public ScoreSubmitStatus status;
	
	
	public virtual void Start()
	{
		status = ScoreSubmitStatus.None;
		// A stored 0 turns auto-submit off; any other value, or none stored, leaves it on.
		autoSubmit = ((PlayerPrefs.GetInt("AutoSubmit", 1) == 0) ? false : true);
		
		if(SystemInfo.deviceUniqueIdentifier == "UnityEditor")
			autoSubmit = false;
		
		StartCoroutine(GetSessionId());
	}
	
	
	public virtual IEnumerator GetSessionId()
	{
		if(!autoSubmit) yield break;
		
		status = ScoreSubmitStatus.WaitingForSessionId;
		
		WWW www = new WWW(scoreSubmissionUrl + "/getuniqueid.php");
		yield return www;

        if(www.error == null) 
		{
			sessionId = www.text;
			status = ScoreSubmitStatus.GotSessionId;
		}
        else
        {
			status = ScoreSubmitStatus.ErrorGettingSessionId;
        }
	}
	
	
	public virtual IEnumerator SubmitScore(int score, int gamestate0, int gamestate1, int gamestate2, bool resubmitting)
	{
		int numTries = 0;
		
		if(!autoSubmit) 
		{
			status = ScoreSubmitStatus.None;
			yield break;
		}
		
		GlobalState.GetInstance().scoreSubmitText.gameObject.active = true;
		// A resubmission gives up while a session-id request is pending or has failed, rather than
		// entering the wait loop below.
		if(resubmitting) if(status == ScoreSubmitStatus.WaitingForSessionId || status == ScoreSubmitStatus.ErrorGettingSessionId) yield break;
		
		// Keeps requesting an id, pausing 15 seconds after each failure, so the post below always
		// carries a non-empty id.
		while(status == ScoreSubmitStatus.ErrorGettingSessionId || sessionId == string.Empty)
		{
			yield return StartCoroutine(GetSessionId());
			if(sessionId == string.Empty) yield return new WaitForSeconds(15);
		}
		
		
		status = ScoreSubmitStatus.Submitting;
		
		numTries = 0;
		// Retries every 15 seconds with no limit; only a response without error ends the loop.
		while(true)
        {
			WWWForm form = new WWWForm();
			string playerName = PlayerPrefs.GetString("Player Name", NameField.GetDefaultNameChange());
			form.AddField("name", playerName);
			form.AddField("gameId", sessionId);
			form.AddField("score", score);
			form.AddField("state0", gamestate0);
			form.AddField("state1", gamestate1);
			form.AddField("state2", gamestate2);
			form.AddField("state3", PlayerPrefs.GetString("CurActiveBikePrefab", "default").ToLower().MonoHashCode());
			form.AddField("ver", 2);
			if(Facebook.IsConnected() && Facebook.GetNumFriends() > 0)  form.AddField("fbId", Facebook.GetFriendData(0).fbId);
			form.AddField("userId", SystemInfo.deviceUniqueIdentifier);

			WWW w = new WWW(scoreSubmissionUrl + "/submitscore.php", form);
			yield return w;

            if(w.error == null) 
			{
				hasSubmittedScore = true;
				// Saved only after success, in the order ResubmitScore passes them back.
				lastScore[0] = score;
				lastScore[1] = gamestate0;
				lastScore[2] = gamestate1;
				lastScore[3] = gamestate2;
				status = ScoreSubmitStatus.Success;
				break;
			}
            else
            {
				++numTries;
				status = ScoreSubmitStatus.SubmitError;
				yield return new WaitForSeconds(15);
			}
		}
		
		GlobalState.GetInstance().scoreSubmitText.submitted = true;
    }
	
	
	public virtual IEnumerator ResubmitScore()
	{
		GlobalState.GetInstance().scoreSubmitText.gameObject.active = false;
		yield return null;
		
		// SubmitScore shows the submit text again one frame after it was hidden above.
		StartCoroutine(SubmitScore(lastScore[0], lastScore[1], lastScore[2], lastScore[3], true));
	}
}
