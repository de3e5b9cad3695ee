/*
 * Runs a horizontally scrolling carousel of child objects named Icon0, Icon1 and so on, and shows
 * the details of whichever icon sits at local x 0. Start collects the icons and InitIconTransforms
 * caches their parts, works out the score achievement flags and centres the saved bike's icon.
 * Only the first icon is ever moved, by finger drags or by velocity in Update. AlignIcons then
 * rebuilds every other icon's position from it, and UpdateIconTransforms scales, dims and picks
 * centerIcon. Update coasts, decays and snaps the row, and UpdateCharDescription refreshes the
 * labels, image and purchase panels once it settles.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityScript.Lang;

/*
A screen which allows you to navigate your way between different icons.
Drag your finger left to right to scroll through them and move them
smoothly. Icons that aren't selected are smaller. As you reach
the center the control slows down and snaps to the center.
*/

[System.Serializable]
public class CharIconSelector : MonoBehaviour {
    private Vector3 dragStartPos;
    private Vector3 lastDragPos;
    /// <summary>
    /// World-space gap from the touch point to the first icon, taken on finger down so a drag keeps
    /// its grip point instead of jumping the icon under the finger.
    /// </summary>
    private Vector3 dragOffset;
    private Transform firstIconTransform;
    private Transform lastIconTransform;
    private Renderer firstIconRenderer;

    /// <summary>
    /// Depth of the icons in front of the GUI camera, used as the z for ScreenToWorldPoint so
    /// touches map onto the icons' plane.
    /// </summary>
    private float zDistance;
    private float velocity; // Movement velocity from finger movement

    private float delta;
        //Horizontal distance from last frame to this frame.

    private GameObject[] icons; // Icon objects

    private Transform[] iconTransforms;
    private Renderer[] iconRenderers;
    private CharDescription[] iconCharDescs;

    private float iconSpacing=0.005f; // Gap between icons
    /// <summary>
    /// Both scales are read from the authored sizes of Icon0 and Icon1 before InitIconTransforms
    /// resets every icon to the small size.
    /// </summary>
    private float iconLargeScale; // The scale of icons at the center
    private float iconSmallScale; // The scale of other icons
    private float iconScalingWindow=0.15f; // Distance over which icons are resized and fade

    /// <summary>
    /// Stays -1 until UpdateIconTransforms first runs; afterwards it is the index of the icon
    /// nearest local x 0.
    /// </summary>
    private int centerIcon=-1; // Currently displayed icon
    private int oldCenterIcon=-1; // Previous displayed icon

    private bool snappingToCenter; // The current icon is moving to the center
    private float snapSpeed=7f; // Speed with which it moves to center

    private bool fingerIsDown;
    private float fudgeDistance=0.2f;
    /// <summary>
    /// Helper transform created in InitIconTransforms beside the icons; its x follows the finger
    /// while dragging.
    /// </summary>
    private Transform dragReference;
    private float deltaTime = 0.033f; // Suport for fixed framerate; allows us to move at a specified speed rather than faster the higher the framerate is

    public GameObject charSelectScreen;
    private AudioSource _audio;
    public AudioClip nextIconSound;

	/// <summary>
	/// Lets the upgrade prompt wiggle at most once a second.
	/// </summary>
	private float lastWiggleTime;
	
    private int autoMoveDir;
    /// <summary>
    /// Time before which the scroll tick is not replayed, so fast scrolling doesn't stack sounds.
    /// </summary>
    private float audioSupressionTime;

    private float fingerDownTime;
    
    [HideInInspector]
    public bool playerScore5kAchievementPossible = true;
    [HideInInspector]
    public bool playerScore10kAchievementPossible = true;
	[HideInInspector]
    public CharDescription charDesc;
	
    public Camera guiCamera;
    public TextMesh charName, charTextDescription;
    public JPGImage charImage;
    public TextMesh charAbilityList, charHighScoreText;
    public GameObject charHighScoreObj;
    public GameObject upgradeNow;
    public Transform upgradeNowText;
    public GameObject comingSoon;

    public RideButton rideButton;

    /// <summary>
    /// Reset to false and set again by every InitIconTransforms call.
    /// </summary>
    public static bool give5kAchievement = false;
    public static bool give10kAchievement = false;
    
    /// <summary>
    /// Walks Icon0, Icon1 and so on until the first missing index. It returns the shared material
    /// of the first icon whose bikeSettingsName matches the saved bike case-insensitively, or null
    /// if none matches.
    /// </summary>
    public virtual Material GetCurrentIconMaterial() {
        string currentBikeModel = PlayerPrefs.GetString("CurActiveBikePrefab","default");
        
        int i = 0;
        Transform icon = transform.Find(("Icon" + i));
        while (icon != null) {
            CharDescription iconCharDesc = icon.GetComponent(typeof(CharDescription)) as CharDescription;
            if ( iconCharDesc.bikeSettingsName.ToLower() == currentBikeModel.ToLower()) {
                
                return icon.renderer.sharedMaterial;
            }
            i = (i + 1);
            icon = transform.Find(("Icon" + i));
        }
        return null;
    }
    
    /// <summary>
    /// The icon loop stops at the first missing IconN, so numbering must run without gaps from 0.
    /// </summary>
    public virtual void Start() {
        if (guiCamera==null) guiCamera=Camera.main;
        _audio=charSelectScreen.audio;
        
        List<GameObject> iconsList = new List<GameObject>();
        int i = 0;
        for(;;)
        {
        	Transform icon = transform.Find(("Icon" + i));
        	if(icon == null)
        		break;
        	iconsList.Add(icon.gameObject);
        	++i;
        }
        icons = iconsList.ToArray();
        if (icons.Length==0) Debug.LogError("No character icons found");
        
        // Both panels start hidden until UpdateCharDescription picks which one to show.
        upgradeNow.SetActiveRecursively(false);
        comingSoon.SetActiveRecursively(false);
        
        InitIconTransforms();
    }
    
    /// <summary>
    /// Needs at least two icons, because the small scale is read from index 1.
    /// </summary>
    public virtual void InitIconTransforms() {
        List<Transform> transforms=new List<Transform>();
        List<Renderer> renderers=new List<Renderer>();
        List<CharDescription> descLists=new List<CharDescription>();
        string currentBikeModel=PlayerPrefs.GetString("CurActiveBikePrefab", "default");
        int activeId=0;
        int i=0;
            
        int score5kCount = 0;
        int score10kCount = 0;
	
		playerScore5kAchievementPossible=true;
		playerScore10kAchievementPossible=true;
		give5kAchievement=false;
		give10kAchievement=false;
	
        foreach (GameObject icon in icons) {
            transforms.Add(icon.transform);
            renderers.Add(icon.renderer);
            CharDescription charDesc=icon.GetComponent(typeof(CharDescription)) as CharDescription;
            descLists.Add(charDesc);
            // The match is exact here; with no match activeId stays 0, and if several match the
            // last one wins.
            if (charDesc.bikeSettingsName==currentBikeModel) activeId=i;
            i++;
            if (PlayerPrefs.GetInt("CharHighScore_" + charDesc.bikeSettingsName)>5000) score5kCount++;
            if (PlayerPrefs.GetInt("CharHighScore_" + charDesc.bikeSettingsName)>10000) score10kCount++;
        }
        
        // Example: with three characters above 5000 the achievement stays possible but isn't
        // given; four or more gives it, unless ReceivedScoreAchievement5k is already 1. The 10k
        // check works the same way with five and six.
        if (score5kCount<3 || PlayerPrefs.GetInt("ReceivedScoreAchievement5k",0)==1) playerScore5kAchievementPossible=false;
        else if (score5kCount>=4) give5kAchievement=true;
        if (score10kCount<5 || PlayerPrefs.GetInt("ReceivedScoreAchievement10k",0)==1) playerScore10kAchievementPossible=false;
        else if (score10kCount>=6) give10kAchievement=true;
       

        iconTransforms=transforms.ToArray();
        iconRenderers=renderers.ToArray();
        iconCharDescs=descLists.ToArray();

        iconLargeScale=iconTransforms[0].localScale.x;
        iconSmallScale=iconTransforms[1].localScale.x;

        
        firstIconTransform=iconTransforms[0];
        firstIconRenderer=iconRenderers[0];
        lastIconTransform=iconTransforms[(iconTransforms.Length-1)];
        GameObject go=new GameObject();
        dragReference=go.transform;
        dragReference.parent=firstIconTransform.parent;
        dragReference.position=firstIconTransform.position;
        dragReference.rotation=firstIconTransform.rotation;
        // The ray runs from the first icon back toward the camera and hits the plane through the
        // camera, so the hit distance is the icon's depth.
        Ray ray=new Ray(firstIconTransform.position, -guiCamera.transform.forward);
        Plane plane=new Plane(guiCamera.transform.forward, guiCamera.transform.position);
        plane.Raycast(ray, out zDistance);
        
        foreach (Transform iconTransform in iconTransforms) {
            iconTransform.localScale=new Vector3(iconSmallScale, iconSmallScale, iconSmallScale);
        }
        Transform activeIcon=iconTransforms[activeId];
        activeIcon.localScale=new Vector3(iconLargeScale, iconLargeScale, iconLargeScale);

        // The first pass uses the new scales, so the enlarged active icon's bounds count. Shifting
        // every icon by the active icon's x puts it at 0, and the second pass rebuilds the rest
        // from the moved first icon.
        AlignIcons();

        float offset=activeIcon.localPosition.x;
        foreach (Transform iconTransform in  iconTransforms) {
            float newPos=iconTransform.localPosition.x-offset;
            Vector3 iconPos=iconTransform.localPosition;
            iconPos.x = newPos;
            iconTransform.localPosition=iconPos;
        }

        AlignIcons();
        // The first Update then pulls the centre icon exactly onto 0.
        snappingToCenter=true;
        UpdateIconTransforms();
        UpdateCharDescription(activeId, true);
        // This keeps Update from playing the tick sound for the starting selection.
        oldCenterIcon=centerIcon;
    }
    
    /// <summary>
    /// Places icons toward negative local x, each one's near edge iconSpacing from the previous far
    /// edge. Example: first icon at 0 with half-width 0.05 gives lastExtent -0.05; a next
    /// half-width of 0.03 puts it at -0.085 and lastExtent at -0.115.
    /// </summary>
    public virtual void AlignIcons() {
        float lastExtent=firstIconTransform.localPosition.x-firstIconRenderer.bounds.extents.x;
        for (int i=1; i<iconTransforms.Length; i++) {
            float currExtent=iconRenderers[i].bounds.extents.x;
            float newPos=lastExtent-currExtent-iconSpacing;
            Vector3 iconPos=iconTransforms[i].localPosition;
            iconPos.x = newPos;
            iconTransforms[i].localPosition=iconPos;
            lastExtent=newPos-currExtent;
        }
    }
    
    /// <summary>
    /// The icon with the smallest |x| becomes centerIcon, and ties keep the lower index.
    /// </summary>
    public virtual void UpdateIconTransforms() {
        float closest = 9999.0f;
        for (int i=0; i<iconTransforms.Length; i++) 
        {
            Transform icon_trans = iconTransforms[i];
            Renderer icon_rend = iconRenderers[i];
            float dist=Mathf.Abs(icon_trans.localPosition.x);
            if (dist<closest) {
                closest=dist;
                centerIcon=i;
            }
            if (dist<iconScalingWindow) 
            {
                // Example: x 0.075 gives param 0.5, a scale midway between large and small, and
                // brightness 0.5; x 0.03 gives param 0.2 and brightness 0.8.
                float param=Mathf.Abs( icon_trans.localPosition.x * (1.0F / iconScalingWindow));
                float scale=Mathf.SmoothStep(iconLargeScale, iconSmallScale, param);
                icon_trans.localScale=new Vector3(scale, scale, scale);
                float brightness = Mathf.Clamp( 1.0f-param, 0.5f, 1.0F );
                icon_rend.material.color=new Color(brightness,brightness,brightness,1.0F);
            } else 
            {
                icon_trans.localScale=new Vector3(iconSmallScale, iconSmallScale, iconSmallScale);
                icon_rend.material.color=new Color(0.5F, 0.5F, 0.5F, 1.0F);
            }
        }

        // Scale changes alter bounds widths, so the row is re-laid after them.
        AlignIcons();
    }
    
    public virtual void PlayCharSound() {
        if( !charDesc ) { return; }
        _audio.PlayOneShot(charDesc.selectSound);
    }
    
    /// <summary>
    /// Plays the first description whose name matches case-insensitively, and nothing if none does.
    /// </summary>
    public virtual void PlayCharSound(string bikeSettingsName) {        
        foreach (CharDescription cD in iconCharDescs)
        {
            if ( cD.bikeSettingsName.ToLower() == bikeSettingsName.ToLower() ) {
                _audio.PlayOneShot(cD.selectSound);  
                break;
            }    
        }
    }
    
    public virtual void UpdateCharDescription(int iconIndex, bool playSound) {        
        CharDescription iconCharDesc=iconTransforms[iconIndex].GetComponent(typeof(CharDescription)) as CharDescription;
        // Returning here means repeated calls for the same icon don't replay the sound or reload
        // the image. charDesc is assigned before the null check, so a missing component clears it.
        if (iconCharDesc==charDesc) return;
        
        charDesc = iconCharDesc;
        if (charDesc==null) {
            Debug.LogError("No CharDescription component on icon");
            return;
        }

        charName.text=charDesc.characterName;
        charTextDescription.text=charDesc.textDescription;
        charAbilityList.text=charDesc.abilityList;
        int charHighScoreValue=PlayerPrefs.GetInt( "CharHighScore_" + charDesc.bikeSettingsName ,0);
        // A stored score of 0 counts as no score and hides the score box.
        if (charHighScoreValue!=0) {
            charHighScoreObj.SetActiveRecursively(true);
            charHighScoreText.text=charHighScoreValue.ToString();
        } else charHighScoreObj.SetActiveRecursively(false);
        
        charImage.SetImage(charDesc.jpgImageName,true);
        
        // Three exclusive states: coming soon, not purchased (upgrade panel, no ride button) or
        // purchased (ride button only).
        if( charDesc.comingSoon )
        {
            upgradeNow.SetActiveRecursively(false);
            comingSoon.SetActiveRecursively(true);
            rideButton.gameObject.active=false;
        } else if( !LaneSplitterPurchases.IsBikePurchased( charDesc.bikeSettingsName ) )
        {
            upgradeNow.SetActiveRecursively(true);
            comingSoon.SetActiveRecursively(false);
            rideButton.gameObject.active=false;
            if( !(Time.time <= lastWiggleTime+1) )
            {
            	StartCoroutine_Auto(GarletecUtils.Wiggle(upgradeNowText.transform));
            	lastWiggleTime=Time.time;
            }
        } else
        {
            upgradeNow.SetActiveRecursively(false);
            comingSoon.SetActiveRecursively(false);
            rideButton.gameObject.active=true;
        }

        if (playSound)
        {
            if( charDesc.selectSound ) { _audio.PlayOneShot(charDesc.selectSound); }
        }
    }
    
    /// <summary>
    /// The order is: move the first icon by velocity and re-lay the row; if coasting, apply
    /// friction, and once below 0.001 start snapping and refresh the description; if snapping, set
    /// velocity from the centre icon's offset.
    /// </summary>
    public virtual void Update() {
    
        // Capping the step at 0.07 s keeps a long frame from jumping the motion.
        deltaTime=Mathf.Min(Time.deltaTime, 0.07f);
        
        if (velocity!=0) {
            Vector3 iconPos=firstIconTransform.localPosition;
            iconPos.x = firstIconTransform.localPosition.x + velocity;
            firstIconTransform.localPosition=iconPos;
            UpdateIconTransforms();
            if (!snappingToCenter) {
                // Example: at 0.033 s per frame velocity drops about 0.005 a frame, so a maximum
                // flick of 0.025 stops in about five frames.
                velocity=Mathf.MoveTowards(velocity, 0, deltaTime*0.15f);
                if (Mathf.Abs(velocity)<0.001f) {
                    velocity=0;
                    snappingToCenter=true;
                    UpdateCharDescription(centerIcon, true);
                }
            }
        }
        if (snappingToCenter) {
            float centerOffset=iconTransforms[centerIcon].localPosition.x;
            float absOffset=Mathf.Abs(centerOffset);
            if (absOffset>0.001f) {
                // Example: offset 0.1, deltaTime 0.033 and snapSpeed 7 give factor 0.231 and
                // velocity -0.0231, so the gap shrinks about 23% each frame.
                velocity=-centerOffset * Mathf.Clamp01( deltaTime * snapSpeed ) ;
                
            } else snappingToCenter=false;
        }
        
        if (centerIcon!=oldCenterIcon) {
            if (Time.time>audioSupressionTime) {
                _audio.PlayOneShot(nextIconSound);
                audioSupressionTime=Time.time+0.07f;
            }
            oldCenterIcon=centerIcon;
        }

    	// If the bike gets purchased while the upgrade panel is showing, it is swapped for the
    	// ride button.
    	if( upgradeNow.active )
        {
	        if( LaneSplitterPurchases.IsBikePurchased( charDesc.bikeSettingsName ) )
    	    {
    	    	upgradeNow.SetActiveRecursively(false);
    	    	rideButton.gameObject.SetActiveRecursively(true);
    	    }
        }
	}


    /// <summary>
    /// True while local x 0 lies between the first icon and the last, meaning the row has not been
    /// dragged past either end.
    /// </summary>
    public virtual bool IsInsideRange() {
        return firstIconTransform.localPosition.x >= 0 && lastIconTransform.localPosition.x <= 0;
    }

    public virtual void OnFingerDown(Vector2 touchPos) {
        velocity=0;
        snappingToCenter=false;
        fingerIsDown=true;
        delta=0;

        Vector3 curPos=guiCamera.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, zDistance));
        dragOffset=firstIconTransform.position-curPos;

        lastDragPos=curPos+dragOffset;
        dragReference.position=firstIconTransform.position;
        fingerDownTime = Time.time;
    }

    public virtual void OnFingerDrag(Vector2 touchPos) {
        autoMoveDir=0;
        Vector3 curPos=guiCamera.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, zDistance));
        curPos+=dragOffset;
        delta=curPos.x-lastDragPos.x;
        lastDragPos=curPos;
        Vector3 referencePos=dragReference.position;
        referencePos.x = curPos.x;
        dragReference.position=referencePos;

        // Past either end the row follows only half the finger's movement, which gives a
        // rubber-band resistance.
        if (IsInsideRange()) {
            Vector3 iconPos=firstIconTransform.position;
            iconPos.x = firstIconTransform.position.x+delta;
            firstIconTransform.position=iconPos;
        } else {
            Vector3 iconPos=firstIconTransform.position;
            iconPos.x = firstIconTransform.position.x+delta*0.5f;
            firstIconTransform.position=iconPos;
        }

        UpdateIconTransforms();
    }

    public virtual void OnFingerStay(Vector2 touchPos) {
        // Holding the finger still decays delta, so lifting after a pause gives little flick.
        delta=Mathf.MoveTowards(delta, 0, deltaTime*4);
    }

    public virtual void OnFingerUpButOut(Vector2 touchPos) {
        OnFingerUp(touchPos);
    }
    
    
    public virtual void OnFingerUp(Vector2 touchPos) {
        
        fingerIsDown=false;

        // Example: delta 0.05 at 0.033 s gives velocity -0.0165, within the ±0.025 clamp. Outside
        // the range velocity is 0, so snapping pulls the row back.
        if (IsInsideRange()) velocity=Mathf.Clamp(-delta*deltaTime * 10, - 0.025f, 0.025f);
        else velocity=0;
        if (Mathf.Abs(velocity)<0.001f) {
            // Mathf.Sign(0) is 1, so a zero delta gives +0.001; snapping is switched on so the row
            // settles on the nearest icon.
            velocity=Mathf.Sign(-delta)*0.001f;
            snappingToCenter=true;
        }
    }

}
