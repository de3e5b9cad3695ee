/*
 * Drag slider for master volume. A touch becomes a point on the bar between leftSide and
 * rightSide, and its fraction along the bar is saved as VolumePercent and applied to
 * AudioListener.volume. The marker is then placed and recolored from the saved value. OnFingerDown
 * must come before drags because it records the screen row the drag is pinned to, and the marker
 * grows 1.5 times while held.
 */
using UnityEngine;

[System.Serializable]
public class VolumeSlider : MonoBehaviour {
 
    public Transform leftSide;
    public Transform rightSide;
    public Transform marker;
    public Material markerOnMaterial;
    public Material markerOffMaterial;
    
    public Vector3 markerScale;
    
    private float screenY;

    public void Start() {
        markerScale = marker.localScale;
        RefreshSlider();
    }
    
    public void SetVolumePref ( float percent ) {
        PlayerPrefs.SetFloat("VolumePercent",percent);
        
        AudioListener.volume = percent;
    
        RefreshSlider();
    }
    
    public void RestoreOptionsDefaults() {
        SetVolumePref(1.0f);
    }
 
    public void OnFingerDrag (Vector2 touchPos) {
        
         // Stop the sphere from drifting off the touch point due to floating point error.
         // We projected the drag in 3D so floating point errors can slip the position off the plane
         touchPos.y = screenY;
         marker.localScale = markerScale * 1.5f;
        // A ray from leftSide toward the camera meets the camera plane, giving leftSide's depth so
        // the touch is unprojected at the bar's distance.
        Ray camRay = new Ray( leftSide.position, -Camera.main.transform.forward );
        Plane plane = new Plane( Camera.main.transform.forward, Camera.main.transform.position);
        
        float distance;
        
        plane.Raycast(camRay, out distance);
 
        Vector3 touchPos3D = Camera.main.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, distance));
        
        Vector3 barLength = rightSide.position - leftSide.position;
        
        touchPos3D -= leftSide.position;

        // A touch left of leftSide in world x means zero; the magnitude below has no sign, so
        // without this check such a touch would raise the volume.
        if ( touchPos3D.x < 0 ) {
            SetVolumePref(0);
            return;
        }
       
        // Distance from leftSide over bar length, so 3 units along a 4-unit bar gives 0.75; values
        // within 0.025 of either end snap to 0 or 1.
        float volume = Mathf.Clamp01( touchPos3D.magnitude / barLength.magnitude );
        
        if ( volume < 0.025f ) volume = 0;
        if ( volume > 0.975f ) volume = 1;
        
        SetVolumePref(volume);

    }
 
    public void OnFingerDown ( Vector2 touchPos ) {
        screenY = touchPos.y;
        OnFingerDrag( touchPos );
    }

    public void OnFingerUp() {
        marker.localScale = markerScale;
    }
    
    public void OnFingerUpButOut() {
        OnFingerUp();
    }

    public void RefreshSlider() {
        Vector3 barLength = rightSide.position - leftSide.position;
        
        float volume = PlayerPrefs.GetFloat("VolumePercent", 1.0f);
        
        // The off material shows only for exactly zero volume.
        if ( volume > 0 ) marker.renderer.material = markerOnMaterial;
        else marker.renderer.material = markerOffMaterial;
        
        // The marker sits along the bar in world space at the saved fraction, so 0.5 places it
        // halfway.
        marker.position = leftSide.position +  barLength * volume;
    }
}
