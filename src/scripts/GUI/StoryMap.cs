using UnityEngine;

[System.Serializable]
public class StoryMap : MonoBehaviour {
    public Material levelPassedMaterial;
    public Material levelNotPassedMaterial;
    public GameObject tempMenuBackground;
    public GameObject tempGarageButton;
    public RadioButtonController radioButtonController;
    public Material activeStarMaterial;
    public Material unactiveStarMaterial;
    

    private Transform curTransform;
    private Transform curAwardObject;
    
    public int curLevelCount;
    
    private GameObject mapPrefabParent;
    
    private BikeSettings bikeSettings;
    
    private GameObject curMap;
 
    public void Update () {
    }

    /// <summary>
    /// Runs on every enable. It re-parents the map under the MapBackground object and resets its
    /// local offset and rotation.
    /// </summary>
    public void OnEnable() {
        transform.parent = GameObject.FindWithTag("MapBackground").transform;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        
        Destroy(tempMenuBackground);
        Destroy(tempGarageButton);
    }

    public void Start() {
        bikeSettings = BikeSettings.GetBikeSettings(false);
    }

    /// <summary>
    /// This is a coroutine and only runs when started through StartCoroutine.
    /// </summary>
    public System.Collections.IEnumerator LoadCurrentMap() {
        bikeSettings = BikeSettings.GetBikeSettings(false);
        
        // The progress key is per bike model name. The default of 1 means the first level is
        // always unlocked.
        int curMaxLevel = PlayerPrefs.GetInt("CurrentMaxLevel" + bikeSettings.bikeModel.name, 1);        // how far have we gotten
        
        if (BikeSettings.CheckCurrentStoryModeReferences(curMaxLevel - 1)) {
        
            GameObject mapPrefab = bikeSettings.storyModeSettings.storyMap;                       // the map prefab for the currently loaded bike
            
            // Removes the previous map so that reloading does not stack two maps.
            if ( curMap != null ) Destroy(curMap);
            if ( mapPrefab != null ) curMap = GameObject.Instantiate( mapPrefab, Vector3.zero,
                                          Quaternion.identity) as GameObject;    //instansiate map prefab
            else {
                Debug.LogError( bikeSettings.bikeModel.name + " has a story mode, but no map prefab is specified for the map ui");
                yield break;
            }
            
            // Destroy only takes effect at the end of the frame. Waiting one frame stops
            // FindWithTag from returning the old map's MapPrefabParent.
            yield return null;
            
            mapPrefabParent = GameObject.FindWithTag("MapPrefabParent");
            
            if ( mapPrefabParent == null ) {
                Debug.LogError("Story map object in garage scene does not contain a map prefab, check to see if the current bike you are loading contains a map prefab");
                yield break;
            }
            
            curMap.transform.parent = gameObject.transform;
            curMap.transform.localPosition = Vector3.zero;
            curMap.transform.localRotation =  Quaternion.Euler(0, 0, 0);   // orient it the correct way
            curMap.transform.localScale = new Vector3(1f, 1f, 1f);
            
            curLevelCount = 0;
            
            // Counts children named LevelObject0, LevelObject1 and so on, in child order. A name
            // that is out of sequence is not counted. Three in-order children give 3.
            foreach (Transform t in mapPrefabParent.transform) {       // count the number of levels the map prefab contains
                if (t.gameObject.name == "LevelObject" + curLevelCount)
                    curLevelCount = curLevelCount + 1;
            }
            
            int activeButtons = 0;
            for (int i = 0; i < curLevelCount; i++) {
                // Levels below curMaxLevel are unlocked. With curMaxLevel 3, levels 0–2 are passed
                // and activeButtons becomes 3, capped by curLevelCount.
                if (i < curMaxLevel) {                                   // unlocked button
                    SetLevelPassedState(true, i, bikeSettings);
                    
                    activeButtons++;
                }
                else
                    SetLevelPassedState(false, i, bikeSettings);            // use different material for locked level buttons
            }
            
            // if no reference given for the radio button controller, try to find it in the scene
            if ( radioButtonController == null ) radioButtonController = GameObject.FindWithTag("MapRadioButtonController").GetComponent<RadioButtonController>();
            
            radioButtonController.ResetVariableButtons(activeButtons, mapPrefabParent);
        }
    }

    // unlocking levels as we complete them
    public void SetLevelPassedState(bool passed, int number, BikeSettings bikeSettings) {
        // Expects a child named LevelObject followed by the number under mapPrefabParent.
        // LoadCurrentMap must have set mapPrefabParent first.
        curTransform = mapPrefabParent.transform.Find("LevelObject" + number);    // which level are we on
        curTransform.gameObject.SetActiveRecursively(true);                       // activate the current level to show the user what they have unlocked
        
        // have to set the buttonNumber here cause it can't be updated from a serializefield in their prefabInstance
        MapButton levelButton = curTransform.GetComponent<MapButton>();
        if (levelButton != null) levelButton.buttonNumber = number;
  
        Renderer levelIcon = curTransform.GetComponent<Renderer>();   // active or passed
        
        if (passed) levelIcon.material = levelPassedMaterial;
        else levelIcon.material = levelNotPassedMaterial;
        
        curTransform.gameObject.layer = 2;                                            // getting it to render in the current camera
        
        // Reads the number of awards earned, or 0 if none was ever saved. A value of 2 lights the
        // first two of the three stars.
        int awardsEarned = PlayerPrefs.GetInt("AwardsEarned" + bikeSettings.bikeModel + number, 0);
        
        // Each level object is expected to hold AwardObject0 to AwardObject2.
        for ( int i = 0; i < 3; i++ ) {
            curAwardObject = curTransform.Find("AwardObject" + i);
            curAwardObject.gameObject.SetActiveRecursively(true);                     // activate the current level to show the user what they have unlocked
            
            if ( i < awardsEarned ) curAwardObject.renderer.material = activeStarMaterial;
            else curAwardObject.renderer.material = unactiveStarMaterial;
        }
    }
}
