/*
 * Level select button: on release it stores its level number in PlayerPrefs under CurrentLevel,
 * then starts PlayNow as a coroutine on the inventory controller.
 */
using UnityEngine;

[System.Serializable]
public class StoryPlayButton : MonoBehaviour {
    public BikeInventoryController bikeInventoryController;
    public int curLevel;

    // hooked up to the GuiButton in the prefab
    public void OnFingerUp () {
        PlayerPrefs.SetInt("CurrentLevel", curLevel);
        bikeInventoryController.StartCoroutine(bikeInventoryController.PlayNow());
    }
    
    public void SetLevel ( int buttonNumber ) {
        curLevel = buttonNumber;
    }
}
