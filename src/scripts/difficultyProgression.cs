using UnityEngine;

[System.Serializable]
public class difficultyProgression : MonoBehaviour {
	public GlobalState globalState;
	public trafficDirector td;
	public playerScript plyr;
	
	private int difficultyLevel = -1;
	public int startingDifficulty = 0;
	
	public BikeState bikeState;
	
	public float musicPitch;
	
	private float loopbackLevel = 0;
	
	public bool hasShownWheelieTip = false;
	
	public AudioClip speedUpSound;
	
	public string currentCharacter; // The current player character
	
	private AudioSource _audio;
	
	private BikeSettings bikeSettings;
	
	private bool receivesWindowGifts;
	[HideInInspector]
	public int curWindowGiftProbability;
	
	private bool achv_firstTunnel = false; // true when you've reached the first tunnel
	private int totalCars = 0; // the total amount of cars you've passed. used for "Weaving Master" achievement
	
	// gamemode vars
	[HideInInspector]
	public int curGameMode = 0;
	private int curLevel = 0;
	private StoryLevelSettings curStoryLevel;
	
	private float loopbackDistance = 0;
	private bool gotLoopbackDistance = false;
	
	[HideInInspector]
	public int survivalLevelSet; // when playing survival, what set of levels?
	
	public CarDifficultyEntry[] carEntries; // List of car entries. These get set to the default ones, or if the story mode wants additional ones, they are added through "Restart()".
	private CarDifficultyEntry[] defaultCarEntries; // the default array, before we start adding the additional entries in
	
	[HideInInspector]
	public DifficultyLevel[] difficultyLevels;
	
	/// <summary>
	/// Needs SetDifficultyLevel to have run first; while difficultyLevel is still -1 the index
	/// throws. Warning time is scaled by a random factor between the multiplier and 1, so 0.4 gives
	/// 40%–100% of the car's own time.
	/// </summary>
	public void AdjustCarBehavior(carBehavior cb) {
		cb.laneChangeChance = cb.laneChangeChance * difficultyLevels[difficultyLevel].laneChangeMultiplier;
		cb.turnSignalWarningTime = cb.turnSignalWarningTime * Random.Range(difficultyLevels[difficultyLevel].laneChangeWarningTimeMultiplier, 1f);
	}
	
	public void SetDifficultyLevel(int level, bool force){
		
		if( level < 0 || level >= difficultyLevels.Length ) { return; } // out of bounds
		if(level == difficultyLevel && !force) { return; } // same
		if(!plyr.isAlive || plyr.busted) { return; } // check to see if the player hasn't crashed
		
		// Only the first arrival at the loopback level records distance; NextLevel later rewinds
		// scenarios to this value.
		if(level == loopbackLevel && !gotLoopbackDistance){
			loopbackDistance = plyr.distanceTraveled; // set the loopback distance, so when we get to the end of the levels and start over, we can add this on
			gotLoopbackDistance = true;
		}
		
		// Must run before difficultyLevel is overwritten, since it judges the level just finished.
		// Surviving a level whose upper car frequency is at most 30 (e.g. 10–30) earns the
		// achievement.
		if(difficultyLevel != -1){ // check achievement "NavigateTraffic"
			var previousDif = difficultyLevels[difficultyLevel];
			if(previousDif.carFrequencyRange.y <= 30)
				globalState.achievementUI.ShowAchievement("NavigateTraffic");
		}
		
		difficultyLevel = level;
		
		// get new difficulty level
		var dif = difficultyLevels[level];
		
		td.SetRandomCars(dif.noRandomCars);
		
		// A forced set, as from Restart, never advances the road sequence.
		if(!force && curGameMode == 0) // only in survival mode (otherwise we use a direct Go To on the editor)
			globalState.roadDir.NextInSequence(dif.roadstripSequence);
		
		if(receivesWindowGifts)
			curWindowGiftProbability = dif.windowGiftProbability;
		
		if(GameCenter.IsPlayerAuthenticated()){
			if(dif.stageName == "Top Speed!") globalState.achievementUI.ShowAchievement("TopSpeed");
			
			#region Weaving Master achievement
			// Index 3, not the stage name, decides this check.
			if(level == 3) { // If you've reached "Speeding Up!" level (e.g. level 3), and you haven't broken the slalom
				if(!plyr.brokeSlalom && plyr.carsPassed > 1) { // we don't do this check the first time, since you can start with lots of cars sometimes.
					if(curGameMode == 0) // only in survival mode
						globalState.achievementUI.ShowAchievement("Slalom");
				}
			}
			#endregion
		}
		
		var ind = 0;
		
		// carEntries and td.carTypes share indices because Restart builds one from the other.
		// Entries whose startLevel is above the new level get chance 0 until it is reached.
		foreach ( CarDifficultyEntry entry in carEntries ){
			if(level >= entry.startLevel)
				td.carTypes[ind].chance = carEntries[ind].probability;
			else
				td.carTypes[ind].chance = 0;
			ind++;
		}
		
		td.carFrequencyRange = dif.carFrequencyRange;
		
		// update cartypes so cars can be selected according to new probabilities
		td.UpdateProbabilities();
		
		// Level 0 keeps the current speed, pitch and sound, so a start at 0 is silent.
		if(level > 0) { // increase playerspeed
			// change acceleration here
			if(dif.playerSpeed > plyr.speed){
				plyr.speed = dif.playerSpeed;
				bikeState.Accelerate();
			}else if(dif.playerSpeed < plyr.speed) {
				plyr.speed = dif.playerSpeed;
				bikeState.Deaccel();
			}
			// Pitch rises by 0.02 per level change only through level 10, e.g. 1.2 after ten steps
			// from 1.
			if(level <= 10)
				musicPitch += .02f;
			_audio.pitch = musicPitch;
			_audio.PlayOneShot(speedUpSound);
			
			if(!force)
				globalState.bonusText.StartBonus(dif.stageName, null, false, 0);
			
			plyr.GetCurrentWheelieBalanceCycleTime(); // update balance cycle time, in case we are wheelieing.
		}
		
	}
	
	
	/// <summary>
	/// Level 0 starts at 0, level 1 at 800, then every 1120 more: level 3 starts at 800 + 2 × 1120
	/// = 3040.
	/// </summary>
	public int GetLevelStartDist(int levelNum){
		if(levelNum != 0)
			return 800 + (1120 * (levelNum - 1));
		else
			return 0;
	}
	
	public void NextLevel() {
		// Past the last level play wraps to loopbackLevel, not to 0, and scenario and player
		// distances rewind to when that level was first reached.
		if(difficultyLevel >= difficultyLevels.Length - 1) {
			SetDifficultyLevel((int)loopbackLevel, false);
			td.LoopbackScenarios(loopbackDistance); // causes scenarios to jump back to the very beginning
			plyr.scenarioDistanceTraveled = loopbackDistance; // causes player.scenarioDistanceTraveled to jump back to 0, so that the Y position of cars will remain normal
		}else{
			SetDifficultyLevel(difficultyLevel + 1, false);
		}
	}
	
	public void Awake() {
		_audio = gameObject.audio;
		// Keeps the inspector set so Restart can rebuild carEntries from it after story entries
		// were merged in.
		defaultCarEntries = new CarDifficultyEntry[carEntries.Length];
		System.Array.Copy(carEntries, defaultCarEntries, carEntries.Length);
	}
	
	// Finds the highest speed across all stages.
	public void SetMaxSpeed(){
		var maxSpeed = bikeSettings.wheelieSpeed;
		var storySettings = bikeSettings.storyModeSettings.storyLevelSettings;

		for(var n = 0; n < storySettings.Length; n++){
			for(var i = 0; i < storySettings[n].difficultyLevels.Length; i++){
				// go through each difficultyLevel in each custom stageSettings
				if(storySettings[n].difficultyLevels[i].playerSpeed > maxSpeed)
					maxSpeed = storySettings[n].difficultyLevels[i].playerSpeed;
			}
		}
	}
	
	/// <summary>
	/// Story mode swaps in the level's own table only when a story level was found; otherwise
	/// difficultyLevels stays as it was.
	/// </summary>
	public void SetCurrentBikeLevels() {
		bikeSettings = BikeSettings.GetBikeSettings();
		curLevel = PlayerPrefs.GetInt("CurrentLevel", 0);
		if(curGameMode == 1 && curStoryLevel != null) {
			difficultyLevels = curStoryLevel.difficultyLevels;
			loopbackLevel = curStoryLevel.loopbackLevel;
			SetMaxSpeed();
		}
	}
	
	
	// Play the Survival level startup
	public void SetSurvivalModeLevels() {
		bikeSettings = BikeSettings.GetBikeSettings();
		survivalLevelSet = bikeSettings.survivalModeLevelSet;
			
		// Set 0 has 23 levels and set 1 has 22; each loopbackLevel points at its late "Traffic
		// Ahead!" stage, so wrapping replays from the high-speed traffic block. Any other set
		// value leaves difficultyLevels unchanged.
		if(bikeSettings.survivalModeLevelSet == 0) { // original set
			difficultyLevels = new DifficultyLevel[23];
			difficultyLevels[0] = new DifficultyLevel(string.Empty, new Vector2(120, 150), 28, 1, 1, 0, 40);
			difficultyLevels[1] = new DifficultyLevel("Speeding Up!", new Vector2(80, 100), 32, 1, 1, 0, 40);
			difficultyLevels[2] = new DifficultyLevel("Speeding Up!", new Vector2(50, 80), 36, 1.4F, 1, 0, 30);
			difficultyLevels[3] = new DifficultyLevel("Traffic Ahead!", new Vector2(10, 30), 28, 0, 1, 1, 10);
			difficultyLevels[4] = new DifficultyLevel("Traffic Cleared!", new Vector2(30, 60), 40, 1.8F, 1, 0, 25);
			difficultyLevels[5] = new DifficultyLevel("Speeding Up!", new Vector2(25, 55), 44, 2.2F, 1, 0, 25);
			difficultyLevels[6] = new DifficultyLevel("Speeding Up!", new Vector2(25, 55), 48, 3, 1, 0, 20);
			
			difficultyLevels[7] = new DifficultyLevel("Traffic Ahead!", new Vector2(5, 30), 28, 1, 1, 1, 10);
			difficultyLevels[8] = new DifficultyLevel("Traffic Cleared!", new Vector2(20, 40), 48, 1F, 1, 0, 15);
			difficultyLevels[9] = new DifficultyLevel("Speeding Up!", new Vector2(20, 40), 52, 1.5f, 1, 0, 15);
			difficultyLevels[10] = new DifficultyLevel("Speeding Up!", new Vector2(20, 40), 56, 2, 1, 0, 15);
			difficultyLevels[11] = new DifficultyLevel("Top Speed!", new Vector2(20, 40), 60, 2.5F, 0.9F, 0, 15);
			difficultyLevels[12] = new DifficultyLevel("Keep It Up!", new Vector2(15, 35), 60, 3F, 0.9F, 0, 10);
			difficultyLevels[13] = new DifficultyLevel("Keep It Up!", new Vector2(15, 35), 60, 3.5F, 0.8f, 0, 10);
			
			// These transition to traffic even at higher speeds...
			difficultyLevels[14] = new DifficultyLevel("Traffic Ahead!", new Vector2(5, 25), 28, 10, 1, 1, 10);
			difficultyLevels[15] = new DifficultyLevel("More Traffic Ahead!", new Vector2(5, 25), 28, 10, 1, 1, 10);
			
			// back to normal...
			difficultyLevels[16] = new DifficultyLevel("Traffic Cleared!", new Vector2(20, 40), 56, 5, 0.8f, 0, 6);
			difficultyLevels[17] = new DifficultyLevel("Top Speed!", new Vector2(15, 35), 60, 5F, 0.8f, 0, 6);
			difficultyLevels[18] = new DifficultyLevel("Keep It Up!", new Vector2(15, 35), 60, 5, 0.7f, 0, 4);
			difficultyLevels[19] = new DifficultyLevel("Keep It Up!", new Vector2(15, 35), 60, 5, 0.6f, 0, 4);
			
			// Let's get serious!
			difficultyLevels[20] = new DifficultyLevel("Keep It Up!", new Vector2(15, 35), 60, 10, 0.4f, 0, 2);
			difficultyLevels[21] = new DifficultyLevel("Keep It Up!", new Vector2(15, 35), 60, 10, 0.3f, 0, 2);
			difficultyLevels[22] = new DifficultyLevel("Keep It Up!", new Vector2(15, 35), 60, 10, 0.2f, 0, 2);
			
			loopbackLevel = 14;
			
		} else if (bikeSettings.survivalModeLevelSet == 1) { // alternate survival level set: start slow, go fast, sprinkle in some traffic before the loop
			difficultyLevels = new DifficultyLevel[22];
			// init difficultyLevels with name, traffic frequency, speed, lane change multiplier, warning time multiplier, roadstrip sequence and gift probability.
			difficultyLevels[0] = new DifficultyLevel(string.Empty, new Vector2(120, 150), 28F, 1F, .75F, 0, 30);
			difficultyLevels[1] = new DifficultyLevel("Speeding Up!", new Vector2(80, 100), 32F, 1.2F, .75F, 0, 30);
			difficultyLevels[2] = new DifficultyLevel("Speeding Up!", new Vector2(50, 80), 36F, 1.6F, .65F, 0, 30);
			difficultyLevels[3] = new DifficultyLevel("Speeding Up!", new Vector2(30, 60), 40F, 1.8F, .65F, 0, 25);
			difficultyLevels[4] = new DifficultyLevel("Speeding Up!", new Vector2(25, 55), 44F, 2.2F, .65F, 0, 25);
			difficultyLevels[5] = new DifficultyLevel("Speeding Up!", new Vector2(25, 55), 48F, 3F, .65F, 0, 20);
			
			difficultyLevels[6] = new DifficultyLevel("Traffic Ahead!", new Vector2(5, 30), 28F, 1F, .65F, 1, 10);
			difficultyLevels[7] = new DifficultyLevel("Traffic Cleared!", new Vector2(20, 40), 48F, 1F, .5F, 0, 15);
			difficultyLevels[8] = new DifficultyLevel("Speeding Up!", new Vector2(20, 40), 52, 1.5f, .5F, 0, 15);
			difficultyLevels[9] = new DifficultyLevel("Speeding Up!", new Vector2(20, 40), 56, 2F, .5F, 0, 15);
			difficultyLevels[10] = new DifficultyLevel("Top Speed!", new Vector2(20, 40), 60, 2.5F, .5F, 0, 15);
			difficultyLevels[11] = new DifficultyLevel("Keep It Up!", new Vector2(15, 35), 60, 3F, .5F, 0, 10);
			difficultyLevels[12] = new DifficultyLevel("Keep It Up!", new Vector2(15, 35), 60, 3.5F, .5F, 0, 10);
			
			// These transition to traffic even at higher speeds...
			difficultyLevels[13] = new DifficultyLevel("Traffic Ahead!", new Vector2(5, 25), 28, 10, .5F, 1, 10);
			difficultyLevels[14] = new DifficultyLevel("More Traffic Ahead!", new Vector2(5, 25), 28, 10, .5F, 1, 10);
			
			// back to normal...
			difficultyLevels[15] = new DifficultyLevel("Traffic Cleared!", new Vector2(20, 40), 56, 5, .5F, 0, 6);
			difficultyLevels[16] = new DifficultyLevel("Top Speed!", new Vector2(15, 35), 60, 5F, .5F, 0, 6);
			difficultyLevels[17] = new DifficultyLevel("Keep It Up!", new Vector2(15, 35), 60, 5, .5F, 0, 4);
			difficultyLevels[18] = new DifficultyLevel("Keep It Up!", new Vector2(15, 35), 60, 5, .5F, 0, 4);
			
			// Let's get serious!
			difficultyLevels[19] = new DifficultyLevel("Keep It Up!", new Vector2(15, 35), 60, 10, .4F, 0, 2);
			difficultyLevels[20] = new DifficultyLevel("Keep It Up!", new Vector2(15, 35), 60, 10, .3F, 0, 2);
			difficultyLevels[21] = new DifficultyLevel("Keep It Up!", new Vector2(15, 35), 60, 10, .2F, 0, 2);
			
			loopbackLevel = 13;
		}
	}
	
	public int FirstRoadstripSequence(){
		return difficultyLevels[0].roadstripSequence;
	}
	
	/// <summary>
	/// The game mode must be read before Restart, which branches on it.
	/// </summary>
	public void Start() {
		curGameMode = PlayerPrefs.GetInt("GameMode", 0);

		Restart();
	}

	/// <summary>
	/// Order matters: levels and carEntries must be ready, and td.carTypes rebuilt at the same
	/// length, before SetDifficultyLevel indexes both.
	/// </summary>
	public void Restart() {
		
		bikeSettings = BikeSettings.GetBikeSettings();
		
		// reinit loopback distance vars...
		gotLoopbackDistance = false;
		loopbackDistance = 0;
		
		if(curGameMode == 0) {
			SetSurvivalModeLevels();
		} else {
			curLevel = PlayerPrefs.GetInt("CurrentLevel", 0);
			curStoryLevel = bikeSettings.storyModeSettings.GetStoryLevel(curLevel);
			if(BikeSettings.CheckCurrentStoryModeReferences(curLevel)) {
				SetCurrentBikeLevels();
			}
		}
		
		// Window gifts are a feature of story mode. Each story level can set whether it receives window gifts or not.
		if(bikeSettings.storyModeSettings.receivesGifts) {
			receivesWindowGifts = true;
		} else {
			receivesWindowGifts = false;
		}
		
		
		
		td.DestroyOldCars();
		
		// Setup carTypes into the trafficDirector.
		// Each level can have additional vehicles, or an undefined carEntries array, in which case it just uses the provided defaults for the Traffic Director's carEntries.
		CarDifficultyEntry[] additionalEntries;
		CarDifficultyEntry[] mergedEntries;
		
		if(bikeSettings.storyModeSettings.usesAdditionalCarEntries) {
			// Can't have the "carEntries" dynamically changing, so we do this merge fix here first if available.
			additionalEntries = bikeSettings.storyModeSettings.additionalCarEntries;
			if(additionalEntries != null && additionalEntries.Length > 0){ // additional cars are set, and there are some cars in the entry...
				
				// Defaults go first so their indices match the default entries; story entries
				// follow after them.
				mergedEntries = new CarDifficultyEntry[defaultCarEntries.Length + bikeSettings.storyModeSettings.additionalCarEntries.Length]; // set up new array with the length of both.
				System.Array.Copy(defaultCarEntries, 0, mergedEntries, 0, defaultCarEntries.Length); // copy in the defaults first
				System.Array.Copy(bikeSettings.storyModeSettings.additionalCarEntries, 0, mergedEntries, defaultCarEntries.Length, bikeSettings.storyModeSettings.additionalCarEntries.Length);
				carEntries = mergedEntries;
			} else {
				carEntries = defaultCarEntries;
			}
		} else {
			carEntries = defaultCarEntries; // in the case of multiple resets, when we add the additional carEntries (see above), the carEntries variable is already out of sync with the default array.
		}
		
		td.carTypes = new CarType[carEntries.Length];
		var i = 0;
		
		foreach (CarDifficultyEntry entry in carEntries){ // loop through each car difficulty entry
			td.carTypes[i] = new CarType();
			td.carTypes[i].poolSize = carEntries[i].poolSize;
			td.carTypes[i].carPrefab = carEntries[i].carObject;
			td.carTypes[i].laneChances = carEntries[i].laneProbabilities;
			i++;
		}
		td.SetupCars();
		
		_audio.Stop();
		
		// Reset to -1 so the forced set neither skips as "same level" nor checks the previous
		// run's level for an achievement.
		difficultyLevel = -1;
		SetDifficultyLevel(startingDifficulty, true);
		
		// Runs after the initial SetDifficultyLevel, so each run's pitch count starts from 1
		// whatever startingDifficulty is.
		musicPitch = 1;
		
		// Story mode starts the bike at the slowest speed of any story level, while plyr.speed
		// still takes the starting level's speed.
		if(curGameMode == 0) {
			bikeState.SetStartingSpeed(difficultyLevels[startingDifficulty].playerSpeed);
		} else {
			bikeState.SetStartingSpeed(GetSlowestSpeed());
		}
		plyr.speed = difficultyLevels[startingDifficulty].playerSpeed;
		
		currentCharacter = PlayerPrefs.GetString("CurActiveBike", "default");

		achv_firstTunnel = false;
		
		if(curGameMode != 0)
			bikeState.UpdatePitch();
		
		td.Restart();

	}
	
	/// <summary>
	/// Scans every story level's table, not just the current one. Returns 100 when there are no
	/// levels or none is slower than 100.
	/// </summary>
	public float GetSlowestSpeed() {
		float slowestSpeed = 100;
		
		for ( var i = 0; i < bikeSettings.storyModeSettings.storyLevelSettings.Length; i++ ) {
			for ( var j = 0; j < bikeSettings.storyModeSettings.storyLevelSettings[i].difficultyLevels.Length; j++ ) {
				if ( bikeSettings.storyModeSettings.storyLevelSettings[i].difficultyLevels[j].playerSpeed < slowestSpeed ) {
					slowestSpeed = bikeSettings.storyModeSettings.storyLevelSettings[i].difficultyLevels[j].playerSpeed;
				}
			}
		}
		
		return slowestSpeed;
	}
	
	// Called when entering a tunnel
	public void OnEnterTunnel() {
		// Only survival mode moves to the next level on each tunnel; story mode only runs the
		// achievement checks.
		var hasWheelied = 0;
		
		if(!globalState.playerObject.isAlive) // make sure you're actually alive
			return;
		
		if(curGameMode == 0)
			NextLevel();
		
		// Achievements
		hasWheelied = globalState.playerObject.playerHasWheelied;
		
		// A tunnel entered with no wheelie marks the tip as shown, once per component.
		if(hasWheelied == 0 && !hasShownWheelieTip) {
			// the first time you complete a tunnel in good balance, we show you a tip on proper balancing
			hasShownWheelieTip = true;
		}
		
		if(!achv_firstTunnel){
			achv_firstTunnel = true;
			globalState.achievementUI.ShowAchievement("FirstTunnel");
		}
	}
}
