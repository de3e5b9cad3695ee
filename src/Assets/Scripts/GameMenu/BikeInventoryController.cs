/*
 * Drives a sideways-scrolling garage of bike cards. Start reads ownership from PlayerPrefs, forces
 * the first bike to be owned, and restores the saved bike through SetActiveBike, which ends in
 * UpdateBikeUi: on its first call it spawns one card per bike and places the strip, and later it
 * only refreshes the lock, price and button text. While garageIsActive, Update turns one-finger
 * swipes into NextLeft/NextRight, which change inventoryPos and tween this transform's x with
 * Scroll. BuyOrSelectBike either selects an owned bike and starts play, or runs the purchase
 * dialogs, spends cash and selects the new bike. The PlayerPrefs keys used are PlayerCash,
 * BikeBought_<id>, CurActiveBike, CurActiveBikePrefab and GameMode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
 * BikeInventoryController.cs
 * 
 * This is a huge class that handles the bike inventory (scrolling, touching, buying, selecting, etc)
 * 
 */
[System.Serializable]
public class BikeInventoryController : MonoBehaviour {
	
	private GameObject loadingText;
	/// <summary>
	/// Array order sets the card order and is what inventoryPos indexes; index 0 is the default
	/// bike that Start marks as owned.
	/// </summary>
	public BikePrefab[] bikes;
	public AudioClip posMoveSound;
	public AudioClip addCashSound;
	public AudioClip spendCashSound;
	public AudioClip selectBikeSound;
	
	// For Bike UI //
	public GameObject prefab;
	/// <summary>
	/// Local x distance between cards and also one scroll step: card i is centred when this
	/// transform's x is initialPos.x + prefabSpacing * i.
	/// </summary>
	public float prefabSpacing;
	
	public GameObject nextArrow;
	public GameObject prevArrow;
	
	private audioFade audFade;
	
	[HideInInspector]
	public bool garageIsActive;
	
	public StoryMap storyMap;
	
	// private vars //
	private Vector3 initialPos;
	private BikePrefab activeBike;
	
	
	private TextMesh curPriceTextMesh;
	private Transform curBuyButtonObject;
	private TextMesh curBuyButtonTextMesh;
	private Quaternion curRotation = Quaternion.Euler(0, 0, 0);
	
	/// <summary>
	/// Set only on the first UpdateBikeUi call and zero before it, so UpdateArrows must run after
	/// that call, as it does in Start.
	/// </summary>
	private int numOfBikes;
	/// <summary>
	/// Index of the centred card; NextLeft and NextRight keep it within 0 to numOfBikes - 1.
	/// </summary>
	private int inventoryPos;
	
	private GameObject curPrefab;
	
	private Transform bikeInventory;
	
	/// <summary>
	/// Time of the next Buy-button wiggle; UpdateArrows sets it to now so the new card wiggles at
	/// once after a scroll.
	/// </summary>
	private float nextWiggleTime;
	
	/// <summary>
	/// False until UpdateBikeUi has spawned the cards; afterwards the cards are reused through each
	/// bike's uiObject.
	/// </summary>
	private bool spawnedUi;
	
	private Vector2 touchDeltaPos1 = new Vector2();
	/// <summary>
	/// Allows one scroll per touch; it is cleared only once no finger is down.
	/// </summary>
	private bool inTouch;
	
	GameMode curGameMode;
	StoryPlayButton storyPlayButton;
	
	/// <summary>
	/// Written by the dialog coroutines and read by BuyOrSelectBike after it yields to them.
	/// </summary>
	bool cantAffordItemDialogResult;
	bool wantToBuyBikeResult;
	
	void Update () {
		
		if ( ! garageIsActive ) return;
		
		if ( Time.time >= nextWiggleTime ) {
			
			// The button wiggles only when the centred bike is owned or affordable, then again
			// every 5 seconds.
			if ( bikes[inventoryPos].isBought || bikes[inventoryPos].price <= PlayerPrefs.GetInt("PlayerCash", 0) ){
				Transform wiggleObject = bikes[inventoryPos].uiObject.transform.Find("Buy");
				StartCoroutine(GarletecUtils.Wiggle(wiggleObject));	
				nextWiggleTime = Time.time + 5f;
			}
		} 
		
		int fingerCount = Input.touchCount;
		if (fingerCount == 1)
	    {
			if (Input.GetTouch(0).phase == TouchPhase.Moved 
				&& ! inTouch ) {
				
				touchDeltaPos1 = Input.GetTouch(0).deltaPosition;
				
				// deltaPosition is the movement in pixels since the last frame. A mostly
				// horizontal move counts as a swipe: for example (-45, 10) has x < -30 and |y| <
				// 60, so it calls NextLeft.
				if ( touchDeltaPos1.x < -30 && touchDeltaPos1.y < 60 && touchDeltaPos1.y > -60 && !inTouch) {
					NextLeft();
					inTouch = true;
				}
				if ( touchDeltaPos1.x > 30 && touchDeltaPos1.y < 60 && touchDeltaPos1.y > -60 && !inTouch) {
					NextRight();
					inTouch = true;
				}
			}
			
	    }
		
		// Ending the touch lets the next swipe scroll again.
		if (fingerCount == 0 && inTouch == true) { inTouch = false; }
	}
	
	void  Awake (){
		audFade = Camera.main.GetComponent(typeof(audioFade)) as audioFade;
	}
	
	public virtual void  SetCurrentGameMode ( GameMode mode  ){ 
		curGameMode = mode;
	}
	
	void  Start (){
		foreach ( BikePrefab curPrefab  in  bikes  )
			{
			curPrefab.isBought = IsBikeBought(curPrefab);
			}
		
		// Owning bikes[0], together with the key set below, means the fallback bike in
		// SetActiveBike can always be used.
		bikes[0].isBought = true;
		
		// Must be captured before SetActiveBike, because UpdateBikeUi places the strip from
		// initialPos on its first pass.
		initialPos = transform.localPosition;
		
		inventoryPos = 0;
		
		PlayerPrefs.SetInt("BikeBought_default", 1);
		
		SetActiveBike(PlayerPrefs.GetString("CurActiveBike", "default"), false);	
		
		UpdateArrows();
		
		// Gives the play button a reference back to this controller.
		storyPlayButton = GameObject.FindWithTag("StoryPlayButton").GetComponent(typeof(StoryPlayButton)) as StoryPlayButton;
		storyPlayButton.bikeInventoryController = this;
	}
	
	public virtual void  ActivateGarage (){
		garageIsActive = true;
	}
	
	public virtual void  DeactivateGarage (){
		garageIsActive = false;
	}
	
	/// <summary>
	/// Scrolls the garage down (by 0.7 in Story, 0.35 in Survival) and fades the camera audio out.
	/// It then waits 1.5 seconds, shows the activity indicator and waits one more frame so the
	/// indicator can draw before scene 2 loads.
	/// </summary>
	public virtual IEnumerator  PlayNow (){

		GarageObject garage = FindObjectOfType(typeof(GarageObject)) as GarageObject;
	
		if ( curGameMode == GameMode.Story ) {
			garage.ScrollDown(0.7f);
			PlayCurrentBikeRev();
		} else if ( curGameMode == GameMode.Survival ) {
			garage.ScrollDown(0.35f);
		}
		
		audFade.StartCoroutine(audFade.VolDown(0f));
		
		yield return new WaitForSeconds(0.5f);
		
		yield return new WaitForSeconds(1f);
		

		IOSUtils.ShowActivityIndicator(true);
		yield return null;
		Application.LoadLevel(2);
	}
	
	public virtual void  OpenStoryMap (){
		GarageObject garage = FindObjectOfType(typeof(GarageObject)) as GarageObject;
		
		if ( storyMap == null )
			storyMap = FindObjectOfType(typeof(StoryMap)) as StoryMap;
		
		storyMap.StartCoroutine(storyMap.LoadCurrentMap());

		garage.StartCoroutine(garage.ScrollUp() );
	}
	
	/*
	 * SetActiveBike - Sets the current bike to the selected item (based on the ID in the prefab)
	 * 
	 * bikeId - should be a string of the bike id (also in the prefab)
	 * playSelectSound - true/false. depending on if you want to play the bike's "select sound" on the initial select
	 */
	
	public virtual void  SetActiveBike ( string bikeId , bool playSelectSound ){
		// Selects the first owned bike whose id matches. If none matches, activeBike keeps its
		// earlier value, and only when it is still null does it fall back to bikes[0] and
		// "default".
		int pos = 0;
		
		foreach ( BikePrefab curPrefab in bikes ) {
			if ( curPrefab.id == bikeId && curPrefab.isBought ) {
				inventoryPos = pos;
				activeBike = curPrefab;
				break;
			}
			
			pos++;
		}
		
		if ( activeBike == null ) {
			PlayerPrefs.SetString("CurActiveBike", "default");
			activeBike = bikes[0];
		} else {
			PlayerPrefs.SetString("CurActiveBike", activeBike.id);
		}
		
		// set the prefab (for use in game)
		PlayerPrefs.SetString("CurActiveBikePrefab", activeBike.prefabName);
		
		if ( garageIsActive ) {
			// The select sound plays only while the garage is showing, so restoring the bike in
			// Start stays silent.
			if ( playSelectSound ) audio.PlayOneShot(activeBike.uiSelectSound);	// sets the bike select sound
		}
		
		UpdateBikeUi();
	}
	
	/*
	 * UpdateBikeUi - Called after a new bike is selected or bought
	 *  Sets up the text, pictures, etc for the bikes
	 */
	
	public virtual void  UpdateBikeUi (){
	
		bikeInventory = GameObject.FindWithTag("BikeInventory").GetComponent(typeof(Transform )) as Transform;
		
		// Local position of the first card; x grows by prefabSpacing for each card spawned.
		Vector3 spawnPos = new Vector3(0.491f, -0.97f, -0.006f);

		Renderer bikePicture = null;
		JPGImage bikeJpeg = null;
		TextMesh bikeName = null;
		TextMesh bikeDescription = null;
		TextMesh bikeDescriptionBg = null;
		TextMesh bikeClass = null;
		
		int activeIndex = 0;
		for (int i=0; i < bikes.Length; i++){
			
			if ( activeBike == bikes[i] ) activeIndex = i;
			
			if ( ! spawnedUi ){
				
				curPrefab = Instantiate(prefab, Vector3.zero, curRotation) as GameObject;
				
				// pass the uo back into the variable
				bikes[i].uiObject = curPrefab;
				
				curPrefab.transform.parent = bikeInventory;
				curPrefab.transform.localPosition = spawnPos;
				curPrefab.transform.localRotation = Quaternion.Euler(0, 180, 0);
				
				bikePicture = curPrefab.transform.Find("BikePicture").gameObject.renderer;
				bikeJpeg = curPrefab.transform.Find("BikeJpeg").GetComponent(typeof(JPGImage)) as JPGImage;
				bikeName = curPrefab.transform.Find("Name").GetComponent(typeof(TextMesh)) as TextMesh;
				bikeDescription = curPrefab.transform.Find("Description").GetComponent(typeof(TextMesh)) as TextMesh;
				bikeDescriptionBg = curPrefab.transform.Find("DescriptionBackground").GetComponent(typeof(TextMesh)) as TextMesh;
				bikeClass = curPrefab.transform.Find("Class").GetComponent(typeof(TextMesh)) as TextMesh;
				
				bikePicture.material = bikes[i].bikePicture;
				bikeJpeg.SetImage(bikes[i].bikeJpegName, false);
				
				// A card shows the JPEG when a JPEG name is set and the material picture
				// otherwise, never both.
				if ( bikeJpeg.GetImageName() != string.Empty ) {
					bikeJpeg.Load();
					bikePicture.gameObject.active = false;
				}
				else {
					
					bikeJpeg.gameObject.active = false;
					bikePicture.gameObject.active = true;
				}
				
				bikeName.text = bikes[i].name;
				
				bikeClass.text = bikes[i].bikeClass.ToString();
				// The text and its background get the same 28-character wrapping so they line up.
				bikeDescription.text = GarletecUtils.WordWrapText(bikes[i].description, 28);
				bikeDescriptionBg.text = GarletecUtils.WordWrapText(bikes[i].description, 28);
				
				curBuyButtonObject = curPrefab.transform.Find("Buy");
				// Stores the button's spawn x so later shifts are measured from it and do not add
				// up.
				bikes[i].buttonPositionX = curBuyButtonObject.localPosition.x;
				
				spawnPos.x += prefabSpacing;
				
			} else {
				
				curPrefab = bikes[i].uiObject;
				curBuyButtonObject = curPrefab.transform.Find("Buy");
			}
			
			curBuyButtonTextMesh = curBuyButtonObject.GetComponent(typeof(TextMesh)) as TextMesh;
			curPriceTextMesh = curPrefab.transform.Find("Price").GetComponent(typeof(TextMesh)) as TextMesh;
			
			Transform lockIcon = curPrefab.transform.Find("LockIcon");
			
			if ( bikes[i].isBought ) {
				lockIcon.gameObject.active = false;
				curPriceTextMesh.text = string.Empty;
			}
			else {
				lockIcon.gameObject.active = true;
				curPriceTextMesh.text = string.Format("${0}", bikes[i].price);
			}
			
			if ( bikes[i].isBought ) {
					
					// move the button a little to the right
					float xMove = 0.075f;
					// The Ride button sits at spawn x + 0.076 (0.001 + 0.075). Because it is
					// worked out from the stored value, repeated refreshes leave it in the same
					// place.
					float initButtonPos = bikes[i].buttonPositionX + 0.001f;
					float curXpos = initButtonPos + xMove;
					Vector3 curPos = curBuyButtonObject.localPosition;
				curPos.x = curXpos;
				curBuyButtonObject.localPosition = curPos;
				
					curBuyButtonTextMesh.text = "Ride!";
					// add wiggle effect
					StartCoroutine(GarletecUtils.Wiggle(curBuyButtonTextMesh.transform));
					
					
			} else {
					curBuyButtonTextMesh.text = "Buy";
			}
		}
		
		// On the first pass only, the strip snaps to the active card: for example, initialPos.x 0,
		// spacing 2 and active index 3 give x = 6.
		if ( ! spawnedUi ) {
		numOfBikes = bikes.Length;
			
		inventoryPos = activeIndex;
		
		float initPos = this.initialPos.x + (prefabSpacing * inventoryPos);
		Vector3 localPos = transform.localPosition;
		localPos.x = initPos;
		transform.localPosition = localPos;
		}
		
		spawnedUi = true;
	}
	
	
	/// <summary>
	/// The result becomes false after one frame, so BuyOrSelectBike does not call AddCash after
	/// this dialog.
	/// </summary>
	public virtual IEnumerator CantAffordItemDialog(){
		yield return null;
		
		// simulate result //
		cantAffordItemDialogResult = false;
	}
	
	/// <summary>
	/// The result is true before the first yield, so a purchase that is affordable goes ahead.
	/// </summary>
	public virtual IEnumerator WantToBuyBikeDialog ( string name , int price  ){
		
		wantToBuyBikeResult = true;
		
		yield return null;
	}
	
	
	public virtual void  AddCash (){
		// Adds 10000 to the stored cash and plays the cash sound.
		PlayerPrefs.SetInt("PlayerCash", PlayerPrefs.GetInt("PlayerCash", 0) + 10000);
		audio.PlayOneShot(addCashSound);
	}

	public virtual void  BoughtBucks (){
		audio.PlayOneShot(addCashSound);
	}
	
	
	public virtual void  SpendCash ( int amount  ){
		// No lower bound is applied here; BuyOrSelectBike checks cash against the price before
		// calling it.
		PlayerPrefs.SetInt("PlayerCash", PlayerPrefs.GetInt("PlayerCash", 0) - amount);
		audio.PlayOneShot(spendCashSound);
	}
	
	public virtual IEnumerator BuyOrSelectBike (){
		bool yes;
		yes = true;
			
		// An owned bike is selected, then Story opens the map (GameMode 1) and Survival starts
		// PlayNow (GameMode 0).
		if ( bikes[inventoryPos].isBought ) {
			SetActiveBike(bikes[inventoryPos].id, true);
			
			if ( curGameMode == GameMode.Story ){
				OpenStoryMap();
				
				PlayerPrefs.SetInt("GameMode", 1);
				
			} else if ( curGameMode == GameMode.Survival ) {
				StartCoroutine(PlayNow());
				
				PlayerPrefs.SetInt("GameMode", 0);
			}
			
		
		}
		else {
			
			int cashAvailable = PlayerPrefs.GetInt("PlayerCash", 0);
			
			if ( cashAvailable < bikes[inventoryPos].price )  {
				
				yield return StartCoroutine(CantAffordItemDialog());
				
				if ( cantAffordItemDialogResult == yes ) AddCash();
				
			}
			else {
				if ( ! bikes[inventoryPos].isBought ) {
					yield return StartCoroutine(WantToBuyBikeDialog(bikes[inventoryPos].name, bikes[inventoryPos].price));
					
					// Cash is spent and the bike stored as owned before SetActiveBike, whose UI
					// refresh then shows "Ride!" and hides the lock.
					if ( wantToBuyBikeResult == yes ) {
						SpendCash(bikes[inventoryPos].price);
						SetBikeBought(bikes[inventoryPos]);
						SetActiveBike(bikes[inventoryPos].id, false);
					}
				}
			}
		}
	}
	
	public bool IsBikeBought ( BikePrefab bike ){
		string key = string.Format("BikeBought_{0}", bike.id);
		// A stored 1 means owned; a missing key reads as 0, which means not owned.
		return PlayerPrefs.GetInt(key, 0) == 1 ? true : false;
	}
	
	public void SetBikeBought ( BikePrefab bike ) {
		bike.isBought = true;
		
		string key = string.Format("BikeBought_{0}", bike.id);
		PlayerPrefs.SetInt(key, 1);
	}
	
	/// <summary>
	/// t is the elapsed time divided by duration, clamped to 0..1, so the last frame lands exactly
	/// on end. For example, with a duration of 0.1 and 0.05 seconds elapsed, t = 0.5 and SmoothStep
	/// gives the midpoint.
	/// </summary>
	public virtual IEnumerator Scroll ( float start , float end , float duration , bool smooth  ){
		float startTime = Time.time;
		
		while ( true ) {
			float t = Mathf.Clamp((Time.time - startTime)/ duration, 0, 1);
			
			
			if ( smooth ) {
				Vector3 smoothPos = transform.localPosition;
				smoothPos.x = Mathf.SmoothStep(start, end, t);
				transform.localPosition = smoothPos;
			}else {
				Vector3 linearPos = transform.localPosition;
				linearPos.x = Mathf.Lerp(start, end, t);
				transform.localPosition = linearPos;
			}
			
			if ( t < 1) {
				yield return null;
			} else {
				break;
			}
			
		}
	}
	
	public virtual void  UpdateArrows (){

		// The next arrow hides on the last card and the previous arrow on the first.
		if ( inventoryPos >= (numOfBikes -1) ) nextArrow.active = false;
		else nextArrow.active = true;
		
		if ( inventoryPos > 0 ) prevArrow.active = true;
		else prevArrow.active = false;
		
		nextWiggleTime = Time.time;
	}
	
	public virtual void  PlayCurrentBikeRev (){
		// Plays the bike's select sound through the AudioSource clip rather than PlayOneShot, so
		// this call replaces the clip in use.
		audio.clip = bikes[inventoryPos].uiSelectSound;
		audio.Play();
	}
	
	public virtual void  NextLeft (){
		if ( inventoryPos >= (numOfBikes - 1) ) return;
	
		inventoryPos ++;
		
		// The scroll starts from the current x, so a swipe during a running scroll carries on from
		// wherever the strip is.
		StartCoroutine (Scroll(transform.localPosition.x, initialPos.x + (prefabSpacing * inventoryPos), 0.1f, true));
		
		UpdateArrows();

		audio.clip = bikes[inventoryPos].uiSelectSound;
		audio.Play();
	}
	
	public virtual void  NextRight (){
		// Stops at the first card; the arrows and sound change only when the index actually moves.
		if ( inventoryPos <= 0 ) return;
		
		inventoryPos --;
		
		StartCoroutine (Scroll(transform.localPosition.x, initialPos.x + (prefabSpacing * inventoryPos), 0.1f, true));
		
		UpdateArrows();
		
		audio.clip = bikes[inventoryPos].uiSelectSound;
		audio.Play();
	}
	
	void Main () {
		  
	}
}
