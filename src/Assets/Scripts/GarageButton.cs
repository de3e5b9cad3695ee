/*
 * On finger down, plays a gear clip once; on release, plays the source's own clip, then scrolls
 * the menu and the garage object up.
 */
using UnityEngine;

[System.Serializable]
public class GarageButton : MonoBehaviour {

	public AudioClip bikeInGear;
	public ScrollTextUi mainMenu;
	public GarageObject garageObject;
	
	public virtual void DoButton () {
    	if (mainMenu) mainMenu.ScrollUp();
		if (garageObject) garageObject.StartCoroutine(garageObject.ScrollUp());
	}
	public virtual void OnFingerDown() {
		audio.PlayOneShot(bikeInGear);
	}
	public virtual void OnFingerUp() {
		audio.Play();
		DoButton();
	}
}
