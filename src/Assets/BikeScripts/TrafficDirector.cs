using UnityEngine; //	variables and functionality for Unity
using System.Collections;
using System.Collections.Generic;

[System.Serializable] //	details variables in inspector
public class trafficDirector : MonoBehaviour
{//	class used to randomly generate traffic on a biomes path ------------------------------------------------
//Public variables
	public GlobalState globalState; 		//keeps track of global elements
	
	public float	carSpawnZ = -30;						//	tells how far to spawn car from player along z axis
	private int totalSum;									//	sum of all car chances
	private float nextSpawnDist = 120;						//	distance at which the next random car spawns
	public Vector2	scenarioDistanceInterval = new Vector2(300,600);	//	range between scenarios
	public Vector3	lanePositions		= new Vector3(3,0,-3);	//	tells where each lane is along x axis
	public Vector3	laneSpeeds			= new Vector3(6,8,10);	//	tells what each car is set to travel in a lane;
	public playerScript playerObject; 								//	variable to hold player object
	[HideInInspector]//hide values because they are set in biome settings
	public Vector2		carFrequencyRange	= new Vector2(10,30);//	tells how frequent cars spawn cars in seconds
	[HideInInspector]//hide values because they are set in biome settings
	public carBehavior[]	frontCars = new carBehavior[3]; //	uses for each lane to determine based on distance if a car should be spawned
	
	public WarningIcon warningIcon;			//	icon to hold references to warning icon particularly for lane change
	public difficultyProgression dp;		// 	reference to difficultyProgression
	

	
	//TUNNEL VARIABLES
	private bool inTunnel = false;					//	tells if we are in the tunnel
	
	public bool noCarsInTunnel = false;				//	some biomes have no traffic in the tunnel
	public float lastSpawnTime = 0;					//prevents extra spawns that make it look like player has no fuel
	
	//Coplights
	public GameObject copLights;		//	the cop lights light animation thing in game (not the cop car)
	public CopLights copLightsScript;	//	the script component part for cop lights
	
	//Finish line
	public ScenarioDef finishLine;			//	our finishLine prefab
	public float finishLineBuffer = 100;	//	additional distance to travel after scenario
	
	public RoadStripGenerator rsg; 			//	reference to the RoadStripGenerator
	
	public GameObject tutorialThumbs;		//	references to tutorial thumbs in wheelie tutorial
	[HideInInspector]
	public GiftType[] curGifts;		//	array that holds gifts we could possibly spawn
	
	private int scenarioNumber; //	the curent scenario number
	private ScenarioSetup curScenarioSetup; 	//	scenario setup to current scenario number
	private ScenarioDef curScenario;			//	current scenario being used
	
	private float curScenarioDist;				//	the distance that current scenario will be triggered
	private bool checkScenarioEnd;				//	tells us when to check the scenario end for swithcing scenes and progressing difficulty
	private string curScenarioPick;				//	the name of the current scenario being used
	
	[HideInInspector]
	public CarType[] carTypes ; 				//	an array to hold all our different carTypes

//Private variables
	private ScenarioDef[] scenarios = null; 
	private ScenarioSetup[] scenarioSetups = null;
	private BikeSettings bikeSettings = null;
	
	private float endDistance = 0;						//holds the distance scenario needs to stop checking for spawns
	
	private float curLaneOffset; 						//		placeholder for current lane, this is what we can alter lane
	
	private bool spawnedFirstCar = false;			//	tells if we spawned a a car in a scenario yet
	private GameObject lastObjSpawned = null;		// 	reference to last spawned object
	
	private float lastObjStartPositionZ = 0;			//	reference to last object position in case a spawn scenario has objects farther apart
	private float lastSpawnDist = 0; 					//	distane to last spawned object	
	
	private bool startedWarning = false;					//Started a warning

//backup manager
	private int curLevel;								//the current level for story mode
	
//cop vars
	[HideInInspector]
	public bool evadingCop = false;						//evading the cop
	private float copEvadeTime = 0;						//time it takes to avoid cop
	
	private bool setupCars = false;						//true when cars have been instantiated in the scene
	private bool noRandomCars = false;					//used for end of story mode, don't spawn cars randomly anymore
	
	private bool setNextDifficulty = false;						//bool for trigger next difficulty 

// total scenarios spawned
	private int totalScenariosSpawned = 0;					//keep track of scenarios spawned so we know when to finish level.

//slalomvars	
	private bool slalomScenarioItems;
	private ScenarioSlalomType scenarioSlalomType = ScenarioSlalomType.None; //note this class is in the main bike settings file...  so far think it should be alright to keep it there
	
	private StoryLevelSettings curStoryLevel;
	private int curGameMode;
	
	private bool changeSceneNext = false;
	
	private ScenarioStates scenarioStates;
	private bool scenarioActive = false;
	private float playerDistStamp;
	private bool checkScenarioDist = false;

	private bool startStripBasedScenarios = false;

	private float scenarioWarningStamp;
	//spawn offset
	private bool scenarioHasOffset = false;
	private float offsetValue;
	
	private float spawnOffset = 0;
	private float laneWarningDistance = 100;

public void ClearAllCarsFromHighway()
{
	carBehavior behavior = null;
	foreach(CarType type in carTypes)
	{
		for(int i=0;i<type.pool.Length; i++)
		{
			if(type.pool[i].active)
			{
//clear any archaic cars...
				if(type.pool[i].transform.position.z < -30 || type.pool[i].transform.position.z > 5)
				{
					type.pool[i].SetActiveRecursively(false);
					continue;
				}
				
				behavior = type.pool[i].GetComponent(typeof(carBehavior)) as carBehavior;
				if(behavior!=null)
					behavior.ClearCar(10);
			}
		}
	}

}
public void GotBusted()
{
	// Holding stops UpdateScenario from spawning anything further.
	scenarioStates = ScenarioStates.Hold;
	carBehavior behavior = null;
	foreach(CarType type in carTypes)
	{
		for(int i=0;i<type.pool.Length; i++)
		{
			if(type.pool[i].active)
			{
				// Cars ahead of z 0 and cars behind it are given different second arguments to
				// PartTraffic.
				if(type.pool[i].transform.position.z > 0)
				{
					behavior = type.pool[i].GetComponent(typeof(carBehavior)) as carBehavior;
					if(behavior!=null)
						behavior.StartCoroutine(behavior.PartTraffic(5, 0));
				}else
				{
					behavior = type.pool[i].GetComponent(typeof(carBehavior)) as carBehavior;
					if(behavior!=null)
						behavior.StartCoroutine(behavior.PartTraffic(5, 1));
				}
			}
		}
	}

}
public void SetRandomCars(bool active)  //used at end of level in story mode
{
		noRandomCars = active;
}

public void Restart() 
{	
	bikeSettings = BikeSettings.GetBikeSettings();
	// curGameMode is read from prefs in Start, and 0 means survival.
	if(curGameMode != 0) //not survival mode
	{
		curLevel =  PlayerPrefs.GetInt("CurrentLevel", 0); //can't confirm level name besides other than getting scene number
		curStoryLevel = bikeSettings.storyModeSettings.GetStoryLevel(curLevel);
		
		if(bikeSettings.storyModeSettings.riderUsesWheelieAnimations && tutorialThumbs != null)
		{
			if(curLevel != 2)
				tutorialThumbs.SetActiveRecursively(false);
			
			if(PlayerPrefs.GetInt("ThumbTutorial", 0) == 1)
				Destroy(tutorialThumbs); //already viewed tutorial, can destroy
		}else if(tutorialThumbs != null)
			Destroy(tutorialThumbs); //don't need thumbs in the level destroy

		
		// Gifts, car reset and tunnel state below are reset whichever branch runs here.
		if(BikeSettings.CheckCurrentStoryModeReferences(curLevel))
		{
			if(!curStoryLevel.usesScenarios)
			{
				copLights.SetActiveRecursively(false);
				scenarioActive = false;
				scenarioStates = ScenarioStates.Hold;
			}else //does use scenarios
			{
				// Filling comes first because ResetScenarios ends in SetNextScenario, which
				// indexes the freshly built scenarioSetups.
				FillScenarios(); //creates default scenarios from pre configured
				CheckToActivateCopLights();
				ResetScenarios();
			}
		}else //story mode settings not set up properly
		{
			copLights.SetActiveRecursively(false);
		}
	}else //survival mode
	{
		curStoryLevel = bikeSettings.GetSurvivalLevel();
		if(!curStoryLevel.usesScenarios)
		{
			copLights.SetActiveRecursively(false);
			scenarioActive = false;
			scenarioStates = ScenarioStates.Hold;
		} else {
			//refreshing settings
			FillScenarios();
			//there is a cop car?
			CheckToActivateCopLights();
			ResetScenarios();
		}
	}
	
	// Old gift instances must be destroyed before curGifts is reassigned below, or their
	// references are lost.
	if(curGifts != null) //'reset' gift data
	{
		foreach(GiftType gifts in curGifts)
		{
			for(int i =0; i<gifts.poolSize; i++)
			{
				if(gifts.leftGiftPool[i] != null)
					Destroy(gifts.leftGiftPool[i]);
		
				if(gifts.rightGiftPool[i] != null)
					Destroy(gifts.rightGiftPool[i]);
			}
		}
	}
	
	curGifts = bikeSettings.storyModeSettings.gifts; //everytime we allocate new spawn pool for the level being used...
	if(curGifts != null)
	{
		for(int j=0; j<curGifts.Length; j++)
		{
			curGifts[j].leftGiftPool = new GameObject[curGifts[j].poolSize] ;
			curGifts[j].rightGiftPool = new GameObject[curGifts[j].poolSize] ;

			for(int i=0; i<curGifts[j].poolSize; i++)
			{	
				GameObject newGift;
				GameObject newNegGift;
				
				
				newGift =  Instantiate(curGifts[j].gifts.leftGift, new Vector3(1000,1000,1000), Quaternion.identity) as GameObject;
				newNegGift =  Instantiate(curGifts[j].gifts.rightGift, new Vector3(1000,1000,1000), Quaternion.identity) as GameObject;


				curGifts[j].leftGiftPool[i] = newGift;
				curGifts[j].rightGiftPool[i] = newNegGift;
				curGifts[j].leftGiftPool[i].SetActiveRecursively(false);
				curGifts[j].rightGiftPool[i].SetActiveRecursively(false);
			}
		}
	}
	
	DisableCars();
	StartCoroutine(CheckTutorialThumbs());
	// Lane tracking is emptied after every car is disabled, so no lane starts out blocked.
	frontCars = new carBehavior[3];
	inTunnel = false;
	nextSpawnDist = 120;
	lastSpawnTime = 0;
}

public void WritePlayerPrefs() {

}

public IEnumerator CheckTutorialThumbs()
{
	if(curGameMode == 0){
		if(tutorialThumbs != null)
			Destroy(tutorialThumbs);
	}else{

	if(bikeSettings.storyModeSettings.riderUsesWheelieAnimations) {
		if(tutorialThumbs!= null)
		{
			if(curLevel == 2)
			{
				if(PlayerPrefs.GetInt("ThumbTutorial", 0) == 0)
				{
					tutorialThumbs.SetActiveRecursively(true);
					yield return new WaitForSeconds(3);
					tutorialThumbs.SetActiveRecursively(false);
					PlayerPrefs.SetInt("ThumbTutorial", 1);
				}
			}

		}
	}
	}
}

public void DisableCars()
{
	carBehavior[] cars = GameObject.FindObjectsOfType(typeof(carBehavior)) as carBehavior[];
	foreach(carBehavior car in cars)
	{
		car.gameObject.SetActiveRecursively(false);
	}
}

public void Start() { //kinda backup this is brought up in the difficulty progression
	
	curGameMode = PlayerPrefs.GetInt("GameMode", 0);
}

public void CheckToActivateCopLights()
{
	if(copLights == null)
		return; //nothing to check
	
	if(curGameMode != 0) //story mode
	{
		StoryModeSettings mySettings;
		mySettings = bikeSettings.storyModeSettings;
		for(int i=0; i<mySettings.storyLevelSettings.Length; i++)
		{
			// Every story level is scanned, not only the current one, so any level with a
			// "CopScenario" keeps the lights object on.
			foreach(ScenarioDef scenario in mySettings.storyLevelSettings[i].scenarios)
				if(scenario.scenarioPrefab.name == "CopScenario")
				{
					copLightsScript = copLights.GetComponent(typeof(CopLights)) as CopLights;
					return;
				}
		}
		
	}else //survival mode
	{
		StoryLevelSettings surSettings;
		surSettings = bikeSettings.survivalModeSettings;
		
		foreach(ScenarioDef scenario in surSettings.scenarios)
		{
			if(scenario.scenarioPrefab.name == "CopScenario")
			{
				copLightsScript = copLights.GetComponent(typeof(CopLights)) as CopLights;
				return;
			}
		}
	}
	
	copLights.SetActiveRecursively(false);
}

public void ResetScenarios()
{
	if(copLights != null)
	{
		copLights.SetActiveRecursively(false);
		evadingCop = false;
		copEvadeTime = 0;
	}
	scenarioActive = false;
	startedWarning = false;
	totalScenariosSpawned = 0;
	spawnedFirstCar = false;
	lastObjStartPositionZ = 0;
	lastObjSpawned = null;
	lastSpawnDist = 0;
	scenarioNumber = 0;
	endDistance = 0;
	SetNextScenario();
	
}

public void FillScenarios()
{	
	//check for savage
	if(scenarios != null && scenarios.Length > 0){ 
			foreach(ScenarioDef scenario in scenarios)
			{
				for(int i=0; i< scenario.items.Length; i++)
				{
					if(scenario.items[i].gameObj != null)
						Destroy(scenario.items[i].gameObj);
				}
			}
	}
	
	bool allowLaneChange = false;
	bool useLaneSpeed = false;
	float speed = 0;
	bool useAudio = false;
	bool disableSlalom = false;
	GameConeType conType = default(GameConeType);
	ConeOrientation conOrientation = default(ConeOrientation);
	
	if(curStoryLevel.scenarios.Length > 0 && curStoryLevel.scenarioSetups.Length > 0)
	{	
		if(curGameMode != 0)
		{//story mode uses paths for their scenarios
			// Story mode reserves one extra slot for finishLine, which CheckEndLevel reads as the
			// last element. The loop below skips copying into that slot but still builds its items
			// from its prefab.
			scenarios = new ScenarioDef[curStoryLevel.scenarios.Length + 1];
			scenarios[curStoryLevel.scenarios.Length] = finishLine; //set our finish line for story  mode
		}else //survival mode (no finish just go forever)
		{
			scenarios = new ScenarioDef[curStoryLevel.scenarios.Length];
		}
		
		scenarioSetups = new ScenarioSetup[curStoryLevel.scenarioSetups.Length];
		
		for(int index=0; index<scenarioSetups.Length; index++) //create new copies from our storyMode setup
			scenarioSetups[index] = curStoryLevel.scenarioSetups[index];
			
		foreach(ScenarioSetup scenario in scenarioSetups)
		{
			// foreach may assign a member of its element, so ScenarioSetup is a class. The array
			// built above therefore holds the level's own setup objects, and the rolled startDist
			// is written into the shared story settings.
			scenario.startDist = Random.Range(scenario.minStartDist, scenario.maxStartDist);
		}
		
		SortScenarioSetupDistances(); // sort from lowest to greatest
		
		
		for(int index=0; index < scenarios.Length; index++)
		{
			if(curGameMode != 0)
			{//story mode path uses stuff in on the spot prefabs
				if(index < (scenarios.Length - 1) ) //we have an extra scenario at the end
					scenarios[index] = curStoryLevel.scenarios[index];
			}else
				scenarios[index] = curStoryLevel.scenarios[index];
			
			GameObject scenarioPrefab;
			ScenarioWarnings scenarioPrefabSettings;
			List<Transform> scenarioItems = new List<Transform>();
			
			scenarioPrefab = scenarios[index].scenarioPrefab;
			scenarioPrefabSettings = scenarioPrefab.GetComponent(typeof(ScenarioWarnings)) as ScenarioWarnings;
			ScenarioItem[] standardItems = new ScenarioItem[scenarioPrefab.transform.childCount];
			scenarios[index].scenarioWarnings = scenarioPrefabSettings;
	
			foreach(Transform item in scenarioPrefab.transform)
			{
				scenarioItems.Add(item); //this is the regular list up to now
			}

			scenarioItems.Sort(SortScenarioItemsByPosZ); //this should now be in order it will spawn

			for(int j =0; j < scenarioItems.Count; j++)
			{
				Transform itemTransform = scenarioItems[j];
				CarType itemCarType = FindInCarTypes(itemTransform.gameObject.name);
				
				GameObject newItemPrefab = null;
			
				float destZ = 0;
				
				if(itemCarType == null)
				{ //not a car so create our new object
					// Non-car items get one parked, inactive instance per scenario item, reused
					// each time the scenario runs. Car items leave this null and take a pooled car
					// from their CarType when spawned.
					newItemPrefab = Instantiate(itemTransform.gameObject, new Vector3(1000,1000,1000), Quaternion.identity) as GameObject; //this may cause problem in the future like pool systems..
					
					newItemPrefab.SetActiveRecursively(false);
				}
				
				
				float slalomValue = 0;
		
				carBehavior itemScript = itemTransform.GetComponent(typeof(carBehavior)) as carBehavior;
				
				if(itemScript != null)
				{
					//setup the standard stuff from carBehavior, this should allow the car with its atts but be overwritten
					allowLaneChange = itemScript.scenarioPrefabSettings.allowLaneChange;
					useLaneSpeed = itemScript.scenarioPrefabSettings.useLaneSpeed;
					speed = itemScript.scenarioPrefabSettings.speed;
					useAudio = itemScript.scenarioPrefabSettings.useAudio;
					disableSlalom = itemScript.scenarioPrefabSettings.disableSlalom;
					destZ = itemScript.destroyZ;
	
				}else //not car script (do other stuff in case for cone, or something else
				{
					if(itemTransform.gameObject.name == "Cone1")
					{	
						//checking for cone
						SetConeType coneSettings = itemTransform.GetComponent(typeof(SetConeType)) as SetConeType;
						if(coneSettings != null)
						{
							conType = coneSettings.curConeType;
							conOrientation = coneSettings.curConeOrientation;
							destZ = coneSettings.deactivateZ;
							slalomValue = coneSettings.coneSlalomValue;
						}else
						{
							conType = GameConeType.None;
							conOrientation = ConeOrientation.None;
							slalomValue = 0;
						}
					}
				}	
				
				float itemPosZ = 0;
				
				// itemPosZ is 0, so this is just -z. Items were sorted by descending z, so spawn
				// distances rise along the list: z 10 gives -10, and z -20 gives 20.
				float itemSpawnDist = (itemTransform.position.z - itemPosZ) * -1; //so our cars spawn ahead of player instead of moving next to him
			
				int lane = CalculateLaneIndexAndOffset(itemTransform.position.x);
				float laneOffset = curLaneOffset;
				
				Vector3 itemRotation = itemTransform.localEulerAngles;

				if(itemCarType != null && newItemPrefab != null)
					Debug.LogError("WTF");
				
				ScenarioItem newItem = new ScenarioItem(itemCarType,newItemPrefab,itemSpawnDist,lane,laneOffset, itemRotation,allowLaneChange,useLaneSpeed,speed,destZ,conType,conOrientation,slalomValue, useAudio, disableSlalom);
				standardItems[j] = newItem;
			}
			
			scenarios[index].items = standardItems;
			
			//Find and set the offset of our maximum offset
			
			carBehavior itemBehavior = null;
			float maxValue = 0;
			
			for(int z =0; z<scenarios[index].items.Length; z++)
			{
				if(scenarios[index].items[z].carType != null)
					itemBehavior = scenarios[index].items[z].carType.carPrefab.GetComponent(typeof(carBehavior)) as carBehavior;
				else
					itemBehavior = scenarios[index].items[z].gameObj.GetComponent(typeof(carBehavior)) as carBehavior;
				
				if(itemBehavior != null)
				{
			//capture our max offset for this scenario to be able to set distance between the last
					if(itemBehavior.spawnOffset < maxValue)
						maxValue = itemBehavior.spawnOffset;
				}
			}
			
			scenarios[index].scenarioSpawnOffset = maxValue;
	
		}
	}
}

public CarType FindInCarTypes(string name)
{	
	for(int i =0; i<carTypes.Length; i++)
	{
		if(name == carTypes[i].carPrefab.name)
		{
			return carTypes[i];
		}
	}
	
	return null;
}

public int SortScenarioItemsByPosZ(Transform x, Transform y)
{
	// Arguments are swapped to sort by descending z, which is the order items spawn in.
	return y.position.z.CompareTo(x.position.z);
}


public int CompareScenarioDistance(ScenarioSetup x, ScenarioSetup y)
{
	return x.startDist.CompareTo(y.startDist);
}

public void SortScenarioSetupDistances()
{
	List<ScenarioSetup> startValues = new List<ScenarioSetup>(scenarioSetups);
	// Ascending order makes scenarioNumber walk the setups in the order their distances are
	// reached.
	startValues.Sort(CompareScenarioDistance);
	scenarioSetups = startValues.ToArray();
}

public int CalculateLaneIndexAndOffset(float posX) //sets lane offset variable
{	//higher offsets give us lower accuracy maybe we should scale up our lane warnings to count for that
	// These thresholds assume lanes at x = 3, 0 and -3, the lanePositions default. x = 4 gives
	// lane 0 with offset 1. Exactly ±1.5 counts as the middle lane. The offset comes back through
	// curLaneOffset, so callers read it straight after this call.
	if(posX > 1.5f)
	{
		curLaneOffset = posX - 3;
		return 0;
	}else if(posX < -1.5f)
	{
		curLaneOffset = posX + 3;
		return 2;
	}else //middle lane
	{
		curLaneOffset = posX;
		return 1;
	}
}

public bool CheckEndLevel()
{
	// Every setup is either skipped or finished before it counts here, and the finish line is only
	// placed in the array in story mode.
	if(totalScenariosSpawned >= scenarioSetups.Length)
	{
		scenarioActive = true;
		curScenario = scenarios[scenarios.Length - 1]; //last scenario should be our finish line
		endDistance = playerObject.distanceTraveled;
		
		scenarioStates = ScenarioStates.SpawnFinishLine;
		setNextDifficulty = false;
		return true;
	}
	return false;
}

public void LoopbackScenarios(float dist)
{
	for(int i=0; i<scenarioSetups.Length; i++)
	{
		// This depends on the ascending sort done in FillScenarios. Start distances 100, 300 and
		// 500 with dist 250 pick index 1.
		if(scenarioSetups[i].startDist >= dist)
		{
			print ("Loop back to scenario "+ i );
			scenarioNumber = i;
			SetNextScenario();
			return;
		}
	}
	
	print ("No scenario to loop back to");

}

public void SetNextScenario()
{
	scenarioActive = false;	//regardless there is no scenario active at the time this is changed
	
	// Survival stops once the setups run out. Story mode instead hands over to the finish line
	// through CheckEndLevel before the setup array is indexed.
	if(curGameMode == 0 && scenarioNumber >= scenarioSetups.Length)
	{
		scenarioStates = ScenarioStates.Hold; 
		return;
	}
	
	if(curGameMode != 0 && CheckEndLevel()) //for story mode check for end of scenarios
	{ 
	return; //end scenario is up scenarios should be stopped
	} 
	if(scenarioSetups.Length == 0)
		return;  //error no scenario to select or setups
	
	curScenarioSetup = scenarioSetups[scenarioNumber]; //get the current setup for randomizing our scenario
	scenarioNumber ++; //increment our scenario number
	
	RandomCategory category = RandomCategory.Scenarios;
	
	if(curScenarioSetup.scenarioDataType == ScenarioDataType.Cop)
		category= RandomCategory.Cops;
		
		
	
	// A skipped setup still counts toward totalScenariosSpawned, so story mode still reaches its
	// finish line. Each recursion consumes one setup, so the depth is bounded by
	// scenarioSetups.Length.
	if(globalState.LessRandomRoll(category, curScenarioSetup.noScenarioProbability)) //select if there is a scenario to spawn based on probability
	{	//we have rolled false so let's get out of here without spawning nadda, rinse and repeat
		totalScenariosSpawned ++;
		SetNextScenario();
		return;
	}

	curScenarioPick = curScenarioSetup.scenarioNames[Random.Range(0,curScenarioSetup.scenarioNames.Length)];	//grab a name from our names; array; randomly 
	curScenarioDist = curScenarioSetup.startDist; //get our specified distance for this setup
	
	setNextDifficulty = curScenarioSetup.changesDifficulty; //bool to check when to trigger difficulty check in the ScenarioCheckEnd
	changeSceneNext = curScenarioSetup.changesScenery;
	
	startedWarning = false;
	
	SetCurrentScenario(curScenarioPick);
	
	StartCoroutine(CheckTutorialThumbs());
	scenarioStates = ScenarioStates.SetScenario;
	
	
}

public void SetCurrentScenario(string scenario)
{	
	for(int i=0; i<scenarios.Length; i++)
	{
		// The match uses curScenarioPick rather than the parameter, so curScenarioPick must be set
		// before this call.
		if(scenarios[i].scenarioPrefab.name == curScenarioPick) //search our array to find a match
		{	
			curScenario = scenarios[i];
			return;
		}
	}
	Debug.LogError("Could not find " + curScenarioPick + " Which is defined in scenario setups but may not be in scenarios");
}

public bool LaneIsBlocked(int lane,  float carLength, float carSpawnOffset, float spawnDist)
{
	// Any active lane warning blocks that lane before the front car is even looked at.
	if(warningIcon.laneWarningTypes[lane]!=LaneTypes.None)
		return true;
	
	if(frontCars[lane] == null)
		return false;
	
	float frontSide; //issues with stages w/ stacked bikes
	frontSide = frontCars[lane]._renderer.bounds.center.z - frontCars[lane]._renderer.bounds.extents.z;
	
	// The new car's front edge is placed with the same z formula SpawnCar uses, plus its length
	// and a 0.5 margin. The blocking car's rear edge is its bounds centre minus half its depth.
	// Example: carSpawnZ -30, offset 0, overshoot 2, length 4 gives -23.5, which is blocked if the
	// front car's rear edge is below -23.5.
	float myCarSide = carSpawnZ + (carSpawnOffset) + (playerObject.distanceTraveled - spawnDist) + carLength + .5f ; //car length of front car, i want to do an offset
	return (myCarSide <= frontSide) ? false : true;
}

public void SpawnCar(CarType carType, GameObject gameObj, int lane, float laneOffset, float spawnDistance, float speed, bool allowLaneChange,  Vector3 rotation, float destroyZ, GameConeType coneType, ConeOrientation coneOrientation, float slalomValue, bool useAudio, bool disableSlalom) //spawns a car from our set array
{
	float laneBeginning = lanePositions[lane]; 		//gives us the lane position defined in lane points x component
	
	GameObject spawnedCar = null;
	
	if(carType != null && carType.carPrefab != null)
	{
		spawnedCar = carType.GetFreeCar(); //gets the car based off of what we have
	}else
	{
		spawnedCar = gameObj;
	}
	
	if(!spawnedCar) {
	return;
	}
	
	ObjectPhysics physProperties = spawnedCar.GetComponent(typeof(ObjectPhysics)) as ObjectPhysics;
	
	if(coneType != GameConeType.None)
	{
		ConeType spawnedCone = spawnedCar.GetComponent(typeof(ConeType)) as ConeType;
		
		if(spawnedCone != null)
			spawnedCone.curConeType = coneType;
	}
	
	if(coneOrientation != ConeOrientation.None && physProperties != null) //though this does not have have to be set if the transform is.
			physProperties.curConeOrientation = coneOrientation;
	
	// Only a positive destroyZ overrides the prefab's value.
	if(destroyZ > 0 && physProperties != null)
		physProperties.deactivateOnPosZ = destroyZ;
	
	if(slalomScenarioItems && physProperties != null)
	{
		physProperties.AllowSlalom();
		physProperties.slalomValue = slalomValue;
	}
//Apply any scenario datatypes
	if(curScenarioSetup != null && curScenarioSetup.scenarioDataType != ScenarioDataType.None)
	{
		
		switch(curScenarioSetup.scenarioDataType)
		{
			case ScenarioDataType.Cop:
				if(copLightsScript == null) //no cop script
				{
					Debug.LogWarning("Could not set cop catchup and getaway variables, make sure levels you are setting cop light variables contains a cop scenario");
					
				}else if(curScenarioSetup.scenarioData.Length < 2)
				{
					Debug.LogWarning("Could not set cop catchup and getaway variables due to improper formatting on it's scenario");
				
				}else
				{ //set the properties based on our numbers defined in settings
					//format for .5 difficulty [50000,50000] = [.5]
					copLightsScript.getawayVar = curScenarioSetup.scenarioData[0] * 0.00001f;
					copLightsScript.catchupVar = curScenarioSetup.scenarioData[1] * 0.00001f;
				}	
				break;

		}
	}
	
	
//more specific AI handling on the spawnedCar
	carBehavior behavior = spawnedCar.GetComponent(typeof(carBehavior)) as carBehavior;
	
		//existing checks for scenarios
	if(scenarioActive)
		spawnOffset = curScenario.scenarioSpawnOffset;
	else if(behavior)
		spawnOffset = behavior.spawnOffset;
	
	
	
	// Scenario items pass the current distanceTraveled as spawnDistance, so the middle term is 0.
	// Random cars pass nextSpawnDist, so a player who overshot it by 2 gets the car 2 units
	// further along z.
	Vector3 posVector = new Vector3(laneBeginning + laneOffset, 0, (carSpawnZ + (playerObject.distanceTraveled - spawnDistance)) + spawnOffset); //format for position spawn
	Transform spawnedTransform = spawnedCar.transform;
		spawnedTransform.position = posVector;
		spawnedTransform.rotation = Quaternion.Euler(rotation.x, rotation.y, rotation.z);

	if(scenarioActive)
	{
		switch(scenarioSlalomType)
		{
			case ScenarioSlalomType.None:
				if(behavior != null)
					behavior.slalomActive = false;
				
				if(physProperties != null)
					physProperties.DeactivateSlalom();
				
				break;
			case ScenarioSlalomType.All:
				if(behavior != null)
				{
					if(disableSlalom)
						behavior.slalomActive = false;
					else
						behavior.slalomActive = true;
				}
				if(physProperties != null)
				{
					physProperties.AllowSlalom();
					physProperties.slalomValue = slalomValue;
				}
				
				break;
			case ScenarioSlalomType.CarsOnly:
				if(behavior != null)
				{
					if(disableSlalom)
						behavior.slalomActive = false;
					else
						behavior.slalomActive = true;
				}
				if(physProperties != null)
					physProperties.DeactivateSlalom();
				
				break;
			case ScenarioSlalomType.ObjectsOnly:
				if(behavior != null)
					behavior.slalomActive = false;
				if(physProperties != null)
				{
					physProperties.AllowSlalom();
					physProperties.slalomValue = slalomValue;
				}
				break;
			
		}
	}
	
	if(behavior != null) //all settings not completely set in PhysicsProps prefab, instansiate the CarBehavior as normal to get it to work
	{	
	//apply extra options
		if(useAudio == false)
			behavior.useAudio = false;
		else
			behavior.useAudio = true;
		
		if(destroyZ > 0)
			behavior.destroyZ = destroyZ;
			
			
	//default options
		behavior.myLaneIndex = lane;
		behavior.myLanePosition = laneBeginning;
		behavior.mySpeed = speed;
	
		spawnedCar.SetActiveRecursively(true);
		behavior.Restart();

		// Difficulty adjustment applies only outside running scenarios, so scenario cars keep the
		// speeds they were given.
		if(scenarioStates == ScenarioStates.Hold || scenarioStates == ScenarioStates.SetScenario) //only do auto spawn offset if there is no scenario active
			dp.AdjustCarBehavior(behavior); //send thyself after we're restarted to be readjusted
	
		// Lane changes are disabled while lane warnings show, so cars cannot move into a warned
		// lane.
		if(!allowLaneChange || warningIcon.lanesAreActive) //probability to spawn the car in a lane.
			behavior.laneChangeChance = 0; //disables from trying to spawn and switch lanes before it even reaches
		
		// The newest car per lane is what LaneIsBlocked measures against until UpdateFrontCars
		// clears it at z >= 0.
		frontCars[lane] = behavior;			//frontcar is used to place cars into the array for their spawned lanes

	}else if(physProperties != null) //has some mods to physics need this for standalone objects like cones (deactivateZ, coneType/Orientation)
	{
		spawnedCar.SetActiveRecursively(true);	//activate obstacle
		physProperties.Restart();				//restart after we've done stuff to it, restart does not reset variables set before hand... thus this is ok, cept for obstacle stuff
	}else //Nothing set in physprops so go at it the quick way
	{
		spawnedCar.SetActiveRecursively(true);
	}
	
	lastObjStartPositionZ = spawnedTransform.position.z;
	lastObjSpawned = spawnedCar;

}

public void StartScenario()	//Handles all scenario stuff
{
	scenarioActive = true;
	scenarioStates = ScenarioStates.ExecuteScenario;
	
	spawnedFirstCar = false;
	
	if(curScenarioSetup != null)
		slalomScenarioItems = curScenarioSetup.slalomScenarioItems;
	
	if(slalomScenarioItems)
	{
		if(!curScenarioSetup.chainSlalomWithLastScenario)
			playerObject.ResetSlalomBonus();
		
		scenarioSlalomType = curScenarioSetup.scenarioSlalomType;
	}else
	{
		scenarioSlalomType = ScenarioSlalomType.None;
	}
	
	playerObject.ResetConeBonus();//hopefully this will work fine, since just one cone in the cone pool is being spawned for this
	

	curScenario.currentIndex = 0;
	curScenario.scenarioStartDist = playerObject.scenarioDistanceTraveled;

}

public void SpawnFirstCar(ScenarioItem item)
{
	spawnedFirstCar = true;
	
	PreSpawnScenarioCar(item);

	if(curScenarioSetup.evadesCop && !evadingCop)
	{
		// The delay shrinks as the cop closes in. distancePercent 0.25 gives 2 * 0.75 = 1.5
		// seconds. copLightsScript must be set whenever a setup evades the cop.
		copEvadeTime = Time.time + 2 * (1-copLightsScript.distancePercent);
		evadingCop = true;
	}
}

public void UpdateScenario()
{
	switch(scenarioStates)
	{
		case ScenarioStates.Hold: //no scenario get out of the update loop
			return;
		case ScenarioStates.SetScenario:
			if(curScenario != null)
			{
				if(playerObject.scenarioDistanceTraveled >= curScenarioDist && startedWarning == false) // check or our scenario qualification
				{
					startedWarning = true;
					scenarioWarningStamp = playerObject.scenarioDistanceTraveled;
					
					if(curScenarioSetup.overrideLaneWarnings) //check cursetup to override warnings from scenario defs
					{
						
						// With no text and fewer than three lane types, there is nothing to show,
						// so the scenario starts without a warning phase.
						if(curScenarioSetup.scenarioWarningText.Length <=0 && curScenarioSetup.warningLaneTypes.Length < 3 )
						{
							StartScenario();	
						}else
						{
							warningIcon.SetLaneWarnings(curScenarioSetup.warningLaneTypes,curScenarioSetup.scenarioWarningText,false); 
						}
					}else
					{
						if(curScenario.scenarioWarnings != null)
						{
							if(curScenario.scenarioWarnings.scenarioWarningText.Length <=0 && curScenario.scenarioWarnings.warningLaneTypes.Length < 3)
							{
								StartScenario();
								return;
							}
							warningIcon.SetLaneWarnings(curScenario.scenarioWarnings.warningLaneTypes,curScenario.scenarioWarnings.scenarioWarningText,curScenario.scenarioWarnings.isJumpScenario);
						} else //no scenario warnings
						{
							StartScenario(); //nothing equals no warings, so no warning icon
						}
					} 
				}else if(startedWarning== true){
					
					if(curScenarioSetup.overrideLaneWarnings)
					{
						// The warning stays up for laneWarningDistance of scenario distance.
						// Stamped at 500 with the default 100, the scenario starts past 600.
						if(playerObject.scenarioDistanceTraveled > (scenarioWarningStamp + laneWarningDistance) )
						{
							warningIcon.DisableLaneWarnings(false);
							StartScenario();
						}
						
					}else
					{
						if(curScenario.scenarioWarnings != null)
						{
							if(playerObject.scenarioDistanceTraveled > (scenarioWarningStamp + laneWarningDistance) )
							{
								warningIcon.DisableLaneWarnings(false);
								StartScenario();
							}
						
						}else
						{
							warningIcon.DisableLaneWarnings(false);
							StartScenario(); //no scenario warnings just start it
						}
					}
				}
				
			}
			break;
		case ScenarioStates.ExecuteScenario:
			//check our current timeline
			if(curScenario.currentIndex < curScenario.items.Length)
			{
				ScenarioItem item = curScenario.items[curScenario.currentIndex];
				
				if(!spawnedFirstCar) //hmm sloppy fix here
				{
					// The first item's spawn distance is always 0, so startBuffer sets its delay
					// instead.
					if(playerObject.scenarioDistanceTraveled - curScenario.scenarioStartDist > curScenarioSetup.startBuffer) //spawn distance for first item is 0, we want to be able to use the specified buffer vars
						SpawnFirstCar(item);
				}else if(spawnedFirstCar)
				{
					// The next item spawns once the last spawned object has moved along z by the
					// gap between the two items' spawn distances. Previous 20 and next 35 means it
					// waits for 15 units of movement.
					if(lastObjSpawned.transform.position.z - lastObjStartPositionZ >= (item.spawnDistance - lastSpawnDist))
						PreSpawnScenarioCar(item);
				}
			}else
			{
			//complete and finish the scenario, wait until the end buffer is up
				scenarioStates = ScenarioStates.CheckEndScenario;
			}
			break;
		case ScenarioStates.CheckEndScenario:
			// Each flag is cleared as it fires, so a difficulty or scenery change happens once per
			// scenario, and only in story mode.
			if(curGameMode != 0 && setNextDifficulty) //does not apply to survival, set difficulty progress
			{
				setNextDifficulty = false;
				rsg.SetNextDifficulty();
			}
			
			if(curGameMode != 0 && changeSceneNext) //does not apply to survival
			{
				changeSceneNext = false;
				rsg.NextInSequence(0); //trigger strip sequence for biome.
			}
			
			endDistance = playerObject.scenarioDistanceTraveled;
			scenarioStates = ScenarioStates.FinishScenario;
			
			break;
		case ScenarioStates.FinishScenario:
			// Both the end buffer and the last spawned object going inactive are needed before the
			// next scenario is set up.
			if(playerObject.scenarioDistanceTraveled - endDistance > curScenarioSetup.endBuffer && lastObjSpawned.active == false)
			{
				// The first random car after a scenario is scheduled from the same frequency range
				// as ordinary traffic.
				nextSpawnDist = playerObject.distanceTraveled + Random.Range(carFrequencyRange.x, carFrequencyRange.y); //add our next spawn distance
				totalScenariosSpawned ++;
				SetNextScenario(); //clean so spawn new scenario
			}
			break;
		case ScenarioStates.SpawnFinishLine:
			// Only the first item of the finish-line scenario is spawned.
			PreSpawnScenarioCar(curScenario.items[0]); //hope fully 1 object in this setup for scenario
			scenarioStates = ScenarioStates.FinishLevel;
			
			break;
					//finish level
		case ScenarioStates.FinishLevel:
			if(playerObject.scenarioDistanceTraveled - endDistance > finishLineBuffer)
			{	
				playerObject.EndStoryLevel(); //make sure that playerscript is what is calling it and not this object...
				
				DisableCars(); //disable cars for the win buffer
				
				scenarioStates = ScenarioStates.Hold;
			}
		break;
	}
}

public void CheckEvadeCop()
{
	if(evadingCop && Time.time >= copEvadeTime)
	{
		if(!playerObject.isAlive) //just in case we crashed
			return;
		
		if(copLightsScript.gameObject.active)
			copLightsScript.StartCoroutine(copLightsScript.CrashCop());
		// Cleared even when the lights object is inactive, so the crash is attempted once per
		// evasion.
		evadingCop = false;
	}
}

public void PreSpawnScenarioCar(ScenarioItem item)
{
	float speed;
	
	// laneSpeeds is indexed 0 to 2 by lane.
	if(item.useLaneSpeed)
		speed = laneSpeeds[item.laneIndex];
	else
		speed = item.speed;

	lastSpawnDist = item.spawnDistance; //reference for car spawning a new one based on the last

	SpawnCar(item.carType, item.gameObj,item.laneIndex, item.laneOffset, playerObject.distanceTraveled, speed, item.allowLaneChange, item.carRotation, item.destroyCarZ, item.coneType, item.coneOrientation, item.slalomValue, item.useAudio, item.disableSlalom);

	// currentIndex advances even if SpawnCar found no free car.
	curScenario.currentIndex ++;
}

public void UpdateFrontCars()
{
	for(int i=0; i<3; ++i)
	{
		if(frontCars[i] == null)
		{
			continue;
		}
		if(frontCars[i]._transform.position.z >= 0)
			frontCars[i] = null;
	}
}

public CarType PickRandomCar()
{	
	int random = Random.Range(0,totalSum);
	for(int index=0;index<carTypes.Length;++index)
	{
		// chanceSum holds running totals from UpdateProbabilities, so chances 5,3,2 give 5,8,10
		// and totalSum 10. A roll of 6 fails 6<5 and passes 6<8, picking the second type. If every
		// chance is zero, the roll is 0 and no type matches, so this returns null.
		if(random < carTypes[index].chanceSum)
		{
		return carTypes[index];
		}
	}
	
	return null;
}

public bool IsHeavyTraffic()
{
	// Traffic counts as heavy unless the slowest spawn interval exceeds 30 or the player is in a
	// tunnel that has no cars.
	return ((carFrequencyRange.y > 30 || ((inTunnel && noCarsInTunnel))) ? false : true);
}

public void Update () ///////////== UPDATE FUNCTION ==//////////
{
	if (!playerObject.isAlive || playerObject.busted )
		return;
	
	UpdateScenario();
	
	// Pinning nextSpawnDist to the current distance makes a car due right after the tunnel. This
	// return also skips the cop check and front-car clearing, but UpdateScenario has already run.
	if(noCarsInTunnel && inTunnel)
	{
		nextSpawnDist = playerObject.distanceTraveled; //avoid spawning cars anything in the tunnel
		return;
	}

	
	CheckEvadeCop(); //if evading cops we want to stop the player
	
	UpdateFrontCars();
	//check if we are spawning any car or scenario stuff at this moment
	if(noRandomCars || scenarioActive)
		return; //no switch back
	
	if(nextSpawnDist > playerObject.distanceTraveled) //is it time to spawn a car?
		return;
	
	CarType carType = PickRandomCar(); //select a random car based off of car chance
	

	
	if(carType.carPrefab == null) //might need null checks for array, we can't return the pool though cuz this might get null then
		return;
	
	int rndLane = Random.Range(0, carType.laneSum); //get our lane
	
	int newLane = 0;
	int chanceSum = 0;
	
	// This is the same running-total pick over the first three laneChances. With chances 1,2,1
	// (laneSum 4), a roll of 2 fails 2<1 and passes 2<3, giving lane 1.
	for(int i=0; i<3; ++i)
	{
		chanceSum =chanceSum + carType.laneChances[i];
		
		if(rndLane < chanceSum)
		{
			newLane = i;

			// A blocked lane sets nextSpawnDist to the current distance rather than trying another
			// lane, so a fresh car and lane are rolled on the next frame.
			if(LaneIsBlocked(newLane, carType.carLength, carType.spawnOffset, nextSpawnDist)) //don't spawn new car just do another roll..
			{
				nextSpawnDist = playerObject.distanceTraveled;
				return;
				
			}
			else{
				
				break;
				//we can break over if we found a lane that we want to spawn in
			}
		}
	}
	
	SpawnCar(carType, null,newLane,0, nextSpawnDist, laneSpeeds[newLane],true, new Vector3(0,180,0), 0, GameConeType.None, ConeOrientation.None, 0, true, false); //spawn a car
	
	nextSpawnDist = playerObject.distanceTraveled + Random.Range(carFrequencyRange.x, carFrequencyRange.y); //add our next spawn distance
	lastSpawnTime = Time.time; //hmm this is used for allowing traffic in the tunnel..
}

public void UpdateProbabilities()
{
	totalSum = 0;
	
	foreach(CarType carType in carTypes)
	{
		totalSum = totalSum + carType.chance;
		carType.chanceSum = totalSum;
		carType.laneSum = 0;
		
		foreach(int laneChance in carType.laneChances)
			carType.laneSum = carType.laneSum + laneChance;
	}
}

public void DestroyOldCars()
{
	CarType carType;
	
	foreach(object car in carTypes)
	{
		carType = car as CarType;
		
		if(carType.pool == null)
			continue;
		
		for(int i =0; i<carType.pool.Length; i++)
		{
			Destroy(carType.pool[i]); //this is for editor changes in the number of carTypes
		}
	}
	
	// Cleared so the pools are built again after their cars have been destroyed.
	setupCars = false; //for onenable we need to reinstantiate new cars after we've destroyed em
}

public void SetupCars()
{
	foreach(CarType cars in carTypes)
	{
		cars.pool = new GameObject[cars.poolSize];

		for(int i=0; i<cars.pool.Length; i++)
		{	
			cars.pool[i] =  Instantiate(cars.carPrefab, new Vector3(1000,1000,1000), Quaternion.identity) as GameObject;
			cars.pool[i].SetActiveRecursively(false);
		}
		
		// Car length comes from the first pooled instance, so poolSize must be at least 1. The
		// fallback needs a child named "Renderer".
		if(cars.pool[0].renderer != null)
			cars.carLength = cars.pool[0].renderer.bounds.size.z;
		else//try to find in children (this is hoping there is a renderer named obj comp
		{
			cars.pool[0].SetActiveRecursively(true);
			Transform transObj = cars.pool[0].transform.Find("Renderer");
			print( "ObjName " +  transObj.name);
			cars.carLength = transObj.renderer.bounds.size.z; 
		}
	}	
	
	setupCars = true;
	
}

public void OnEnterTunnel()
{
	inTunnel = true;
}

public void OnExitTunnel()
{
	inTunnel = false;
}


}
