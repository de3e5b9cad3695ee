/*
 * Shows a warning text and up to three lane overlays that fade in and can fade out.
 * SetLaneWarnings picks a material for each lane from its lane type, hides None lanes, zeroes
 * their alpha and marks the warning active. Update then moves a shared alpha toward 1 at four
 * units per second and scales each lane material's own alpha by it. DisableLaneWarnings either
 * starts a fade-out, which Update finishes by calling it again with immediate set, or hides
 * everything at once and resets the lane types to None. Awake must run before any other call
 * because it caches the three lane renderers.
 */
using UnityEngine;

[System.Serializable]
public class WarningIcon : MonoBehaviour {
    public GameObject warningTextObj;
    
    public GameObject[] lanes;
    
    private Renderer[] renderers;
    private AnimatedUv[] animatedUVs;
    
    public bool flashWarning = true;
    public float flashSpeed = 2.0f;
    
    public Material hazardLaneMaterial;
    public Material bonusLaneMaterial;
    
    public Color textColor;
    
    public playerScript plyr;
    
    private TextMesh warningText;
    private Renderer warningTextRenderer;
    
    private float timeStamp;
    
    public LaneTypes[] laneWarningTypes;
    
    public bool lanesAreActive = false;
    private bool lanesAreDeactivating = false;
    
    private float alpha;
    
    public void Update() {
        // Nothing runs while no lane is shown, and a fade-out stops here once
        // DisableLaneWarnings(true) clears the flag.
        if ( !lanesAreActive ) return;
        
        // Fading out: when alpha reaches zero the warning is torn down immediately, and the lane
        // colors are left untouched this frame.
        if ( lanesAreDeactivating ) {
            if ( alpha > 0 ) {
                alpha -= Time.deltaTime * 4;
            
                if ( alpha <= 0 ) {
                    alpha = 0;
                    DisableLaneWarnings(true);
                    return;
                }
            }
        }
        else {
            // Fading in at 4 per second takes about 0.25 s from 0 to full; at 60 fps each frame
            // adds about 0.067.
            if ( alpha < 1 ) {
                alpha += Time.deltaTime * 4;
            
                if ( alpha > 1 ) alpha = 1;
            }
        }

        // Each lane material's own alpha is scaled rather than replaced, so a hazard material with
        // alpha 0.5 peaks at 0.5; None lanes are skipped because they are hidden.
        for ( int i = 0; i < 3; i++ ) {
            LaneTypes storedLaneType = laneWarningTypes[i];
            
            if ( storedLaneType == LaneTypes.Hazard ) {
                float hazardAlpha = alpha * hazardLaneMaterial.color.a;
            
                Color curColorH = renderers[i].material.color;
                curColorH.a = hazardAlpha;
                renderers[i].material.color = curColorH;
            }
            else if  ( storedLaneType == LaneTypes.Bonus ) {
                float bonusAlpha = alpha * bonusLaneMaterial.color.a;
            
                Color curColor = renderers[i].material.color;
                curColor.a =  bonusAlpha;
                renderers[i].material.color = curColor;
            }
        }
    }
    
    public void Awake() {
        // Starts with no warnings so that Update always has three valid entries to read.
        laneWarningTypes = new LaneTypes[] {LaneTypes.None, LaneTypes.None, LaneTypes.None};
        
        renderers = new Renderer[3];
        animatedUVs = new AnimatedUv[3];
        
        // Assumes lanes holds at least three objects; the renderer and AnimatedUv are cached by
        // lane index.
        for ( int i = 0; i < 3; i++ ) {
            renderers[i] = lanes[i].renderer;
            animatedUVs[i] = lanes[i].GetComponent<AnimatedUv>();
        }
        
        warningText = warningTextObj.GetComponent<TextMesh>();
        warningTextRenderer = warningTextObj.GetComponent<Renderer>();
        
        DisableLaneWarnings(true);
    }
    
    public void Start() {
        Restart();
    }
    
    public void Restart() {
        DisableLaneWarnings(true);
    }
    
    /// <summary>
    /// Null or any length other than three becomes three None entries, so the per-lane loops can
    /// index 0 to 2; a valid array is returned as is.
    /// </summary>
    public LaneTypes[] CheckLaneType(LaneTypes[] laneTypes) {
        if ( laneTypes == null || laneTypes.Length != 3 ) {
            return new LaneTypes[] {LaneTypes.None, LaneTypes.None, LaneTypes.None};
        }
        
        return laneTypes;
    }
    
    public void SetLaneWarnings(LaneTypes[] myLaneTypes, string myWarningText, bool isJump ) {
        // Resets the text to the configured color but forces full opacity, whatever alpha
        // textColor has.
        warningTextRenderer.material.color = textColor;
        
        Color col = warningTextRenderer.material.color;
        
        col.a = 1;

        warningTextRenderer.material.color = col;
        
        laneWarningTypes = CheckLaneType(myLaneTypes);
        
        // Clearing both flags cancels any pending fade-out; lanesAreActive becomes true again only
        // if some lane is Hazard or Bonus, so a call with all None lanes leaves Update idle.
        lanesAreActive = false;
        lanesAreDeactivating = false;
        
        for ( int i = 0; i < 3; i++ ) {
            LaneTypes curLaneType = laneWarningTypes[i];
        
            if ( curLaneType == LaneTypes.None ) lanes[i].active = false;                         // leaving a warning lane with no creators can cause problems
            else if ( curLaneType == LaneTypes.Hazard ) {
                // Assigning the material resets the lane's color, then alpha is zeroed so that
                // Update can fade it in.
                renderers[i].material = hazardLaneMaterial;
                
                Color curColorH = renderers[i].material.color;
                curColorH.a = 0;
                renderers[i].material.color = curColorH;
                
                lanes[i].active = true;
                lanesAreActive = true;
            }
            else if  ( curLaneType == LaneTypes.Bonus ) {
                

                renderers[i].material = bonusLaneMaterial;
                
               Color curColor = renderers[i].material.color;
                curColor.a = 0;
                renderers[i].material.color = curColor;

                lanes[i].active = true;
                lanesAreActive = true;
            }
        }
        
        warningText.text = myWarningText;
        
        timeStamp = Time.time;
        
        if ( warningTextObj != null ) warningTextObj.active = true;
        
        // Jump warnings also notify the player.
        if ( isJump ) plyr.JumpComingUp();
    }
    
    public void DisableLaneWarnings(bool immediate) {
        // Without immediate, only this flag is set and the text hidden; Update then fades the
        // lanes out and calls back with immediate set.
        lanesAreDeactivating = true;
        
        if ( warningTextObj != null ) warningTextObj.active = false;
        
        // Immediate mode hides every lane object and returns to the idle state with all lane types
        // None.
        if ( immediate ) {
            foreach ( GameObject lane in lanes ) lane.active = false;                                           // turn off the warning lanes if they are on
            
            lanesAreActive = false;
            lanesAreDeactivating = false;
            
            laneWarningTypes = new LaneTypes[] {LaneTypes.None, LaneTypes.None, LaneTypes.None};
        }
    }
}
