/*
 * Holds one bike's tuning values, model, material and audio references, and links to its story and
 * survival mode data, all set on a bike prefab. It also finds the active bike's settings.
 * GetBikeSettings reads the active bike name from PlayerPrefs and switches to "default" when
 * LaneSplitterPurchases reports the bike as not purchased. It then loads that prefab's
 * BikeSettings from Resources and can keep it in a static cache. CheckCurrentStoryModeReferences
 * reads through that cache to check a level's story data. Cleanup empties the cache, so the next
 * cached call loads from Resources again.
 */
using UnityEngine;

[System.Serializable]
public class BikeSettings : MonoBehaviour
{
	public GameObject ragdollCharacter; //bike settings now own main model references
	public GameObject animatedCharacter;
	public Material characterMaterial;
	
	//bike selection variables
	public string charName;	
	public GameObject bikeModel;
	public GameObject animatedBikeModel;
	public Material altBikeMaterial;
	public GameObject playerHelmet;
	public Material guageMaterial;
	public Color guageUpColor = Color.white;
	public Color guageDownColor = Color.white;
	
	public bool hasBrakes;
	
	public bool canOverheat;
	public float overheatSpeed;
	public float overheatCooldownSpeed;
	public float overheatRecoveryDuration;
	public float overheatCooldownWaitDuration = 0.2f;
	
	public bool hasWheelieCapability = true;
	public bool wheelieIsUnstable = true;
	public float wheeliePitch = 40.0f;
	public float wheelieAcceleration = 40;
	public float wheelieDeceleration = 7;
	public float wheelieSpeed = 50;
	public float maxAccelTarget = 3.0f;
	public bool useWheelieSpeedGage;
	
	public bool hasThrottleAnimation = false;
	
	public float wheelieSensitivity = 5; //0-10, movement force on the wheels
	public float wheelieMaxSensitivity = 10; //the players sensitivity cannot exceed this amount after upgrades
	
	public float wheelieStability = 5; //0-10, centers the wheels on the bike each frame
	public float wheelieMaxStability = 5; //the players stability cannot exceed this amount after upgrades
	
	public float wheelieChangeDuration = 10; //time for a change in stability/sensitivity
	
	public bool wheelieChangeOverTime = false;
	public bool doWheelieEaseInOut = false;
	
	public bool usesBurst;
	public float burstDuration = 1;
	public bool burstCanEndEarly;
	public float wheelieCooldownDuration = 0.5f;
	
	public bool giveWheelieBonus = true;
	public int wheelieBonusIncrement = 5;
	public int wheelieBonusMaxCombo = 10;
	
	public bool allowZoomFX;
	public bool cameraShakeOnWheelie;
	public CameraShakeParams cameraShakeOnWheelieParams;
	public bool constantShakeOnWheelie;
	public CameraShakeParams constantShakeOnWheelieParams;
	
	public bool cameraZoomOnWheelie;
	public float cameraZoomOnWheelieValue = 1;
	public float cameraZoomOnWheelieDuration = 0.5f;
	
	public bool doWheelieAchievements = true;
	
	public float leanStrength = 110; // The left/right leaning 
	public float turnStrength = 110; // The lateral forces to turn the bike horizontally
	public float tunnelAcceleration = 7f;
	public float startOfGameAcceleration = 3.5f;
	
	public AudioClip wheelieStartSound;
	public AudioClip wheelieLoopSound;
	public AudioClip deaccelerateSound;
	public AudioClip suspensionShockSound;
	public AudioClip motorcycleLoopSound;
	public AudioClip motorcycleTakeoffSound;
	public AudioClip accellerateSound;
	public AudioClip jumpSound;
	public AudioClip landSound;
	public AudioClip[] voiceGiftPickupSound;
	public AudioClip[] voiceJumpSound;
	public AudioClip[] voiceLandSound;
	public AudioClip[] voicePulledOverSound;
	public AudioClip[] voiceNailWarningSound;
	public AudioClip[] voiceNailDeathSound;
	
	public float wheelieBlipDelay;
	public float characterCrashForceMultiplierMin  = 1.0f;
	public float characterCrashForceMultiplierMax = 1.0f;
	
	public bool useWheelieBalanceCycle = true;
	public bool usesLeanAnimations;
	public float leanAnimMaxAngle = 15;
	
	public StoryModeSettings storyModeSettings;
	public StoryLevelSettings survivalModeSettings;
	public int survivalModeLevelSet;
	
	/// <summary>
	/// Returns the survivalModeSettings field as it is. Subclasses can override this to pick a
	/// different level.
	/// </summary>
	public virtual StoryLevelSettings GetSurvivalLevel ()
	{
		return survivalModeSettings;
	}
	
	/// <summary>
	/// Shared by every caller. It is filled only by GetBikeSettings(true) and emptied only by
	/// Cleanup or by a failed cached load that stores null.
	/// </summary>
	public static BikeSettings currentInstance = null; //ensures we only load this data a single time for store items currently used
	
	/// <summary>
	/// Always uses the cache. The first call loads the prefab, and later calls return that same
	/// instance until Cleanup runs.
	/// </summary>
	public static BikeSettings GetBikeSettings()
	{
		return GetBikeSettings(true); //make an inital default assumption
	}
	
	public static bool CheckCurrentStoryModeReferences(int curLevel)
	{
		BikeSettings curSettings = BikeSettings.GetBikeSettings();
		// Evaluates to null when curSettings or storyModeSettings is null, or when GetStoryLevel
		// returns null. Those cases all stop at the first check with the level-index message.
		StoryLevelSettings curLevelSetting = (curSettings != null && curSettings.storyModeSettings != null) ? curSettings.storyModeSettings.GetStoryLevel(curLevel) : null;
		if(curLevelSetting == null)
		{
			Debug.LogError("Error loading current level, check to see that level indexes are properly formatted to level settings for current bike");
			return false;
		}
		if(curSettings == null)
		{
			Debug.LogError("Error loading story mode settings due to bike settings, setting all levels to default");
			return false;
		}
		if(curSettings.storyModeSettings == null)
		{
			Debug.LogError("Error loading story mode settings due to " + curSettings.bikeModel +" storyModeSettings, setting all levels to default");
			return false;
		}
		// Checks the whole storyLevelSettings array for null and for zero length before it checks
		// the chosen level's difficultyLevels.
		if(curSettings.storyModeSettings.storyLevelSettings == null)
		{
			Debug.LogError("Error loading story mode settings due to " + curSettings.bikeModel +" storyModeSettings.storyLevelSettings, setting all levels to default");
			return false;
		}
		if(curSettings.storyModeSettings.storyLevelSettings.Length == 0)
		{
			Debug.LogError("Error loading story mode settings due to " + curSettings.bikeModel +" storyModeSettings.storyLevelSettings, setting all levels to default");
			return false;
		}
		if(curLevelSetting.difficultyLevels == null)
		{
			Debug.LogError("Error loading story mode settings due to " + curSettings.bikeModel +" storyModeSettings.storyLevelSettings.difficultyLevels, setting all levels to default");
			return false;
		}
		if(curLevelSetting.difficultyLevels.Length == 0)
		{
			Debug.LogError("Error loading story mode settings due to " + curSettings.bikeModel + " storyModeSettings.storyLevelSettings.difficultyLevels, setting all levels to default");
			return false;
		}
		// Reached only when every check passes. Each failing check logs exactly one error and
		// returns false.
		return true;
	}
	
	/// <summary>
	/// With useCachedValue false, the prefab is always loaded fresh and currentInstance is left
	/// untouched. A caller can therefore read current data without replacing what other callers
	/// share.
	/// </summary>
	public static BikeSettings GetBikeSettings(bool useCachedValue)
	{
		//NOTE: remove if we need values to reset before each race
		if (currentInstance != null && useCachedValue == true)
			return currentInstance;
		
		//Get save data for current bike and load values related to it
		string bikeName = PlayerPrefs.GetString("CurActiveBikePrefab", "default");
		
		// A bike that is not purchased resets the stored preference as well as the local name.
		// Later reads of "CurActiveBikePrefab" then agree with the bike that was loaded.
		if(!LaneSplitterPurchases.IsBikePurchased(bikeName))
		{
			PlayerPrefs.SetString("CurActiveBikePrefab", "default");
			bikeName = "default";
		}
		
		// For example, a bikeName of "default" loads from "Prefabs/Bikes/default". If nothing of
		// type BikeSettings is found there, settings is null.
		var settings = Resources.Load(string.Format("Prefabs/Bikes/{0}", bikeName), typeof(BikeSettings)) as BikeSettings;
		// A null result is stored too, which leaves the cache empty. The next cached call then
		// tries the load again instead of returning null.
		if (useCachedValue == true)
			currentInstance = settings;
		
		return settings;
	}
	
	public static void Cleanup()
	{
		// With nothing cached, this returns before asking Unity to unload anything.
		if (currentInstance == null) return;
		// Asks Unity to unload assets that nothing references any more. The cache field is cleared
		// right after this, so the next GetBikeSettings() call loads the prefab again.
		Resources.UnloadUnusedAssets();
		currentInstance = null;
	}
}
