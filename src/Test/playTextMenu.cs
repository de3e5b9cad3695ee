/*
 * A menu button that scrolls the main menu and lowers the music, then opens either the
 * character-select or the store screen. It passes itself as the target for that screen's back
 * button and, for character select, its ride button.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class playTextMenu : MonoBehaviour
{
	public menuStats MenuStats;
	public menuOptions MenuOptions;
	public audioFade audFade;
	public ScrollTextUi mainMenu;
	public GameObject loadingText;
	public CharSelectScreen charSelectScreenPrefab;
	public CharSelectScreen storeSelectScreenPrefab;
	public ButtonType buttonType = ButtonType.CharSelectScreen;
	
	private float startY;
	private float targetY;
	
	public virtual void Start()
	{
		if(mainMenu != null)
		{
			startY = mainMenu.transform.localPosition.y;
			// Character select scrolls the menu down 1.25 units and the store scrolls it up. The
			// back button reverses the same move.
			if(buttonType == ButtonType.CharSelectScreen)
				targetY = mainMenu.transform.localPosition.y - 1.25f;
			else
				targetY = mainMenu.transform.localPosition.y + 1.25f;
		}
	}
	
	public virtual IEnumerator OnRideButtonPressed()
	{
		// Starts a ride: fades the music out, shows loading text and an ad, shows the activity
		// indicator, waits one frame, then loads scene index 2.
		PlayerPrefs.SetInt("GameMode",0);
		audFade.StartCoroutine(audFade.VolDown(0));
		yield return new WaitForSeconds(0.5f);
		loadingText.active = true;
		Admob.ShowAd();
		yield return new WaitForSeconds(1);
		IOSUtils.ShowActivityIndicator(true);
		yield return null;
		Application.LoadLevel(2);
	}
	
	public virtual void OnCharSelectBackButtonPressed()
	{
		if(mainMenu != null)
			mainMenu.StartCoroutine(mainMenu.ScrollY(targetY,startY,0.15f,true));
		audFade.StartCoroutine(audFade.VolUp(1));
	}
	
	public virtual void OnFingerUp()
	{
		if(mainMenu != null)
			mainMenu.StartCoroutine(mainMenu.ScrollY(startY,targetY,0.15f,true));
		audFade.StartCoroutine(audFade.VolDown(0.5f));
		switch(buttonType)
		{
		case ButtonType.CharSelectScreen:
			CharSelectScreen charSelectScreen = charSelectScreenPrefab.Open();
			// By this point the scroll and the fade have already started.
			if(charSelectScreen == null) {return;}
			charSelectScreen.rideButtonDelegate = gameObject;
			charSelectScreen.backButtonDelegate = gameObject;
			charSelectScreen.screenType = buttonType;
			break;
		
		case ButtonType.Store:
			CharSelectScreen storeSelectScreen = storeSelectScreenPrefab.Open();
			if(storeSelectScreen == null) {return;}
			storeSelectScreen.backButtonDelegate = gameObject;
			storeSelectScreen.screenType = buttonType;
			break;
		}
	}

	public virtual void Main()
	{
	}
}
