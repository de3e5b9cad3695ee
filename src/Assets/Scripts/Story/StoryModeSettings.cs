/*
 * Serializable story-mode configuration for jumping, gifts, horn, rider pose animations and extra
 * cars, with per-level settings reached through an index table.
 */
using UnityEngine;

[System.Serializable]
public class StoryModeSettings
{
	
	public bool canJump;
	public JumpingCharacterType jumpingCharacterType;
	public float jumpSensitivity;
	
	public bool receivesGifts;
	public AudioClip[] giftSounds;
	public GiftType[] gifts;
	
	public bool riderUsesWheelieAnimations;
	public WheeliePoseAnimationBundle[] riderPoseAnimations;
	
	public bool hasHornCapability;
	public AudioClip hornHonkSound;
	
	public GameObject storyMap;
	
	public bool usesAdditionalCarEntries;
	public CarDifficultyEntry[] additionalCarEntries;
	
	public StoryLevelSettings[] storyLevelSettings;
	
	public int[] storyIndexes;
	
	public StoryModeSettings() {
		jumpSensitivity = 0.5f;
	}
	
	public virtual StoryLevelSettings GetStoryLevel ( int level  ){
		// A level at or past the end of storyIndexes logs a warning and returns null, so callers
		// must handle null.
		if ( level >= storyIndexes.Length) {
			Debug.LogWarning("Attempting to access level " + level + " on storyIndexes but does not exist, check to see that levels are properly formatted");
			return null;
		}
		
		
		// storyIndexes maps a level to a slot in storyLevelSettings; with storyIndexes {0, 3, 1},
		// level 2 returns storyLevelSettings[1].
		return storyLevelSettings[ storyIndexes[ level ] ];
	}
}
