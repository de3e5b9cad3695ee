/*
 * Holds scene-wide references and the single GlobalState instance, which Awake sets and
 * GetInstance returns. LessRandomRoll makes percentage rolls per RandomCategory and flips any roll
 * that would stretch a streak past a limit derived from its probability. The streak counters for
 * each category live in one RandomHistory. PauseGame and ResumeGame change the time scale, global
 * volume and audio broadcasts together. Update routes the Escape key to the current back button,
 * the pause-and-quit pair, or the menu button.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Streak and tally counters for one category, written only by LessRandomRoll. winStreak and
/// loseStreak count the repeats after the first roll of a run, and at most one of them is nonzero,
/// since both reset whenever the result changes.
/// </summary>
[System.Serializable]
public class RandomHistory
{
	public int streak;
	public bool prevValue;	// The previous random roll
	
	public int winStreak;
	public int loseStreak;
	
	public int maxWinStreak;
	public int maxLoseStreak;
	
	public int numWins;
	public int numLosses;
}

[System.Serializable]
public class GlobalState : MonoBehaviour 
{
	public mouseDown guiInteraction;
	public Camera cameraObject;
	public trafficDirector trafficDir;
	public difficultyProgression diffProg;
	public playerScript playerObject;
	public AchievementUI achievementUI;
	public RoadStripGenerator roadDir;
	public int[] playerLanesOccupied = new int[3];
	public BonusText bonusText;
	public GameObject exclamationMark;
	public SubmittingScoreText scoreSubmitText;
	
	public bool isPaused = false;
	
	public static GlobalState myInstance;
	
	
	// Random history - used to try and prevent streaks that dont stand a 
	// statistical chance of happening most of the time
	public Menu menuButton;
	public Menu askQuitButton;
	public PauseButton pauseButton;
	
	public RandomHistory[] randomHistory;
	
	
	
	/// <summary>
	/// Example with probability 75: tolerance is 7.5 and toleranceInv is 2.5. Once winStreak
	/// reaches 8 (nine trues in a row), the next true is flipped to false. Once loseStreak reaches
	/// 3 (four falses in a row), the next false becomes true. Probabilities below 10 or above 90
	/// are never corrected.
	/// </summary>
	public virtual bool LessRandomRoll(RandomCategory randomCategory, int probability)
	{
		RandomHistory rHist = randomHistory[(int)randomCategory];
		bool result = (Random.Range(0, 100) < probability);
		
		if(result == rHist.prevValue && probability >= 10 && probability <= 90)
		{
			// Get how many wins/losses until we break out of the streak
			float tolerance = (float)probability / 10.0f;
			float toleranceInv = 10 - tolerance;
			
			// If the winStreak or the loseStreak equals or exceeds its tolerance, flip the result
			if(rHist.winStreak >= tolerance || rHist.loseStreak >= toleranceInv) result = !result;
		}
		
		if(result) 	++rHist.numWins;
		else 		++rHist.numLosses;
		
		// A flipped result always differs from prevValue, so it lands in the reset branch and
		// starts a new run; the tallies above count it after the flip.
		if(result == rHist.prevValue)
		{
			++rHist.streak;
			
			// Increment win/lose streak depending on the result
			if(result)
			{
				++rHist.winStreak;
				if(rHist.winStreak > rHist.maxWinStreak)
					rHist.maxWinStreak = rHist.winStreak;
			}
			else
			{
				++rHist.loseStreak;
				if(rHist.loseStreak > rHist.maxLoseStreak)
					rHist.maxLoseStreak = rHist.loseStreak;
			}
		}
		else
		{
			rHist.streak = 0;
			rHist.winStreak = rHist.loseStreak = 0;
			rHist.prevValue = result;
		}
		
		return result;
	}
	
	
	/// <summary>
	/// Runs a million Gifts rolls at 75 and prints that category's longest streaks and its win
	/// ratio. It then measures the longest run of plain 50 percent rolls for comparison. These
	/// rolls go into the live Gifts history, so its counters include them afterwards.
	/// </summary>
	public virtual void TestRandomGen()
	{
		int numTests = 1000000;
		int streakCounter = 0;
		int maxStreakCounter = 0;
		bool prevVal = false;
		bool curVal;
		
		
		for(var i = 0; i < numTests; ++i)
		{
			curVal = LessRandomRoll(RandomCategory.Gifts, 75);
			if(curVal == prevVal) ++streakCounter;
			else 
			{
				if(streakCounter > maxStreakCounter) maxStreakCounter = streakCounter;
				streakCounter = 0;
			}
			prevVal = curVal;
		}
		print("Max LessRandomRoll win/loss streak: " + randomHistory[(int)RandomCategory.Gifts].maxWinStreak + " / " + randomHistory[(int)RandomCategory.Gifts].maxLoseStreak);
		print("Average = " + (float)randomHistory[(int)RandomCategory.Gifts].numWins / (float)(randomHistory[(int)RandomCategory.Gifts].numLosses + randomHistory[(int)RandomCategory.Gifts].numWins));
		
		streakCounter = maxStreakCounter = 0;
		prevVal = false;
		for(var i = 0; i < numTests; ++i)
		{
			curVal = (Random.Range(0, 100) < 50);
			if(curVal == prevVal) ++streakCounter;
			else 
			{
				if(streakCounter > maxStreakCounter) maxStreakCounter = streakCounter;
				streakCounter = 0;
			}
			prevVal = curVal;
		}
		print("Max Random.Range streak: " + maxStreakCounter);
	}
	
	
	
	
	
	public virtual void Start()
	{
		IOSUtils.HideActivityIndicator();
		
		Restart();
		StartCoroutine(DelayedHideAd());
		
		if(!pauseButton || !menuButton || !askQuitButton)
			Debug.LogError("Some android references need to be set up in GlobalState");
	}
	
	
	public virtual IEnumerator DelayedHideAd()
	{
		yield return new WaitForSeconds(9);
		Admob.HideAd();
	}
	
	
	public virtual void Restart()
	{
		// Used to mak sure we dont ask for a rating the first few times
		PlayerPrefs.SetInt("NumPlays", PlayerPrefs.GetInt("NumPlays", 0) + 1);
		
		// Replaced with a fresh array of three zeros on every restart.
		playerLanesOccupied = new int[3];
		guiInteraction.enableTouchRegionHack = true;
	}
	
	
	/// <summary>
	/// Sets the singleton first, then creates one RandomHistory per RandomCategory value below
	/// NumCategories. It then destroys every object whose root is not this object, sparing this
	/// object itself and any object named AppStore.
	/// </summary>
	public virtual void Awake() 
	{
		myInstance = this;
		
		
		// Destroy other objects out of the root's hierarchy
		randomHistory = new RandomHistory[(int)RandomCategory.NumCategories];
		
		
        for (var i = 0; i < randomHistory.Length; ++i)
            randomHistory[i] = new RandomHistory();
		
		
		
		Transform[] transforms = FindObjectsOfType(typeof(Transform)) as Transform[];
		
		
		foreach(Transform t in transforms)
		{
			if(t == transform) continue;
			if(t.gameObject.name == "AppStore") continue;
			
			if(t.root != transform) Destroy(t.gameObject);
		}
	}
	
	public static GlobalState GetInstance()
	{
		return myInstance;
	}
	
	
	public virtual void PauseAllAudio()
	{
		gameObject.BroadcastMessage("PauseAudio", null, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void ResumeAllAudio()
	{
		gameObject.BroadcastMessage("ResumeAudio", null, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void PauseGame()
	{
		isPaused = true;
		AudioListener.volume = 0;
		PauseAllAudio();
		// A tiny positive time scale rather than 0; ResumeGame sets it back to 1.
		Time.timeScale = 0.00000001f;
		guiInteraction.enableTouchRegionHack = false;
	}
	
	public virtual void ResumeGame()
	{
		isPaused = false;
		Time.timeScale = 1;
		ResumeAllAudio();
		// Volume comes back from the VolumePercent preference, or full volume if none is saved.
		AudioListener.volume = PlayerPrefs.GetFloat("VolumePercent", 1);
		guiInteraction.enableTouchRegionHack = true;
	}
	
    public virtual void Update()
	{
        if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(Button.currentBackButton) Button.currentBackButton.gameObject.SendMessage("OnFingerUp");
			else
			{
				// While the pause button is shown, Escape pauses the game and opens the quit
				// prompt; otherwise it acts as the menu button.
				if(pauseButton.gameObject.active) 
				{
					pauseButton.OnFingerUp();
					askQuitButton.StartCoroutine(askQuitButton.OnFingerUp());
				}
				else menuButton.StartCoroutine(menuButton.OnFingerUp());
			}
		}
    }
}
