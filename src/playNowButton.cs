/*
 * Plays a gear sound on touch; on release, fades audFade's audio, plays this object's clip and
 * starts a timed load of scene 2.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class playNowButton : MonoBehaviour {

	public AudioClip motoRev;
	public AudioClip bikeInGear;


	public menuStats MenuStats;
	public menuOptions MenuOptions;

	public audioFade audFade;
	

	public GameObject loadingText;

	// Garage Obj
	public GarageObject garageObject;
	

	public virtual IEnumerator DoButton() {
		yield return new WaitForSeconds(0.5f);
	
		loadingText.active = true;

		Admob.ShowAd();
		yield return new WaitForSeconds(1);

		IOSUtils.ShowActivityIndicator(true);


		// Waits one frame before the scene load, about 1.5 seconds after release.
		yield return null;

		Application.LoadLevel(2);	
	}

	public virtual void OnFingerDown () {
		audio.PlayOneShot(bikeInGear);
	}

	public virtual void OnFingerUp () {
		audFade.StartCoroutine( audFade.VolDown(0) );
		audio.Play();

		StartCoroutine(DoButton());
	}




}
