/*
 * Lets the player edit their stored name by tapping the text, which opens the on-screen keyboard.
 * While no keyboard is open, Update wiggles the label and its hint at intervals. While one is
 * open, Update mirrors sanitized input into the text, and when input finishes it saves a changed
 * name and notifies the player script. A non-null keyboard field marks editing in progress.
 * OnEnable records transforms that OnDisable restores, undoing any wiggle cut short.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NameField : MonoBehaviour{
	// Public Fields
	public playerScript plyr ;
	public string oldName ;
	public int stringLength ;
	public float nextBounceTime ;
	public Transform tapToChange;
	
	// Private Fields
	private iPhoneKeyboard keyboard ;
	private TextMesh textMesh ;
	private Vector3 tapToChangeScale ;
	private Quaternion tapToChangeRot ;
	private Vector3 myScale ;
	private Quaternion myRot ;
	public NameField () 
	{
	}
	
	public virtual   void  OnEnable (){
		int dfltKeyboard = PlayerPrefs.GetInt("DefaultKeyboard", 0) ;
		textMesh = (TextMesh)this.GetComponent(typeof(TextMesh));
		textMesh.text = PlayerPrefs.GetString("Player Name", GetDefaultNameChange());
		stringLength = textMesh.text.Length;
		nextBounceTime = Time.time + 1.8f;
		
		tapToChangeScale = tapToChange.localScale;
		myScale = transform.localScale;
		tapToChangeRot = tapToChange.localRotation;
		myRot = transform.localRotation;
	}
	
	public virtual   IEnumerator  WaitAndShowKeyboard (){
		yield return new WaitForSeconds(3f);
		OnFingerUp();
		PlayerPrefs.SetInt("DefaultKeyboard", 1);
	}
	
	public virtual   void  OnDisable (){
		if (tapToChange)
		{
			tapToChange.localScale = tapToChangeScale;
			tapToChange.localRotation = tapToChangeRot;
		}
		transform.localScale = myScale;
		transform.localRotation = myRot;
		if (!object.ReferenceEquals(keyboard, null)) 
		{
			keyboard.active = false;
			keyboard = null;
		}
	}
	
	/// <summary>
	/// Uses the Game Center player name when authenticated, otherwise a fixed title.
	/// </summary>
	public static   string GetDefaultNameChange (){
		return ((!GameCenter.IsPlayerAuthenticated())) ? "Lane Splitter" : GameCenter.GetPlayerName() ;
	}
	
	public virtual   void  OnFingerUp (){
		if (!object.ReferenceEquals(keyboard, null)) 
		{
			return ;
		}
		iPhoneKeyboard.autorotateToPortrait = false;
		iPhoneKeyboard.autorotateToPortraitUpsideDown = false;
		iPhoneKeyboard.autorotateToLandscapeRight = false;
		iPhoneKeyboard.autorotateToLandscapeLeft = false;
		// The old name is kept so an empty or unchanged entry can restore it; the text is cleared
		// so the keyboard opens blank.
		oldName = textMesh.text;
		textMesh.text = string.Empty;
		keyboard = iPhoneKeyboard.Open(textMesh.text, iPhoneKeyboardType.Default, false);
	}
	
	public virtual   IEnumerator  WiggleItJustALittleBit (){
		StartCoroutine(GarletecUtils.Wiggle(transform));
		yield return new WaitForSeconds(0.75f);
		StartCoroutine(GarletecUtils.Wiggle(tapToChange));
	}
	
	/// <summary>
	/// Trims, turns pipes and commas into periods and caps the result at 14 characters, so "
	/// Ann|Lee " becomes "Ann.Lee".
	/// </summary>
	public virtual   string FixName ( string name  ){
		string n = name.Trim();
		n = n.Replace("|", ".");
		n = n.Replace(",", ".");
		if (n.Length > 14)
		{
			n = n.Substring(0, 14);
		}
		return n;
	}
	
	public virtual   void  Update (){
		if (object.ReferenceEquals(keyboard, null)) 
		{
			if (Time.time >= nextBounceTime)
			{
				StartCoroutine_Auto(WiggleItJustALittleBit()) ;
				// The first wiggle comes 1.8 s after enabling, then one every 5 s while not
				// editing.
				nextBounceTime = Time.time + 5;
			}
			return ;
		}
		if (iPhoneKeyboard.visible)
		{
			keyboard.text = FixName(keyboard.text);
			textMesh.text = keyboard.text;
		}
		if (keyboard.done || !keyboard.active)
		{
			// An emptied entry reverts to the sanitized old name, which counts as unchanged unless
			// sanitizing altered it.
			if (keyboard.text == string.Empty)
			{
				keyboard.text = FixName(oldName);
			}
			if (keyboard.text != oldName) 
			{
				PlayerPrefs.SetString("Player Name", keyboard.text);
				if (plyr)
				{
					plyr.NameChanged();
				}
			}
			else
			{
				textMesh.text = oldName;
			}
			keyboard = null;
		}
	}
	
	public virtual   void  Main (){
	}
	
}
