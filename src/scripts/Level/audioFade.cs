using UnityEngine;

// Fade in and out the main theme music when we change to and from the garage scene
[System.Serializable]
public class audioFade : MonoBehaviour {
    public float fadeTime; // a dtermine of how fast we want to fade in and out
    private float percent;
    private bool volumeDown;
    private bool volumeUp;
    private float curVolume ;

    // starts the theme music at a default
    public void Start() {
        audio.volume = 1.0f;
    }
    
    // gradually raise the volume, if volume is already raising, it is stopped, and a different routine restarts the raise
    public System.Collections.IEnumerator VolUp( float amount ) {
  
        float startTime = Time.time;
    
        volumeUp = true;
        volumeDown = false;
        
        curVolume = audio.volume;
        
        if ( curVolume < amount ) {
            
            while ( audio.volume < amount ) {
                
                if ( volumeDown ) yield break;
                
                percent = Mathf.Min( (Time.time - startTime) / fadeTime, amount - curVolume );
 
                audio.volume = curVolume + percent;

                if (audio.volume >= amount) {
                    break;
                }
                
                yield return null;
            }
            
            volumeUp = false;
            
            audio.volume = amount;
        }
    }
    
    // gradually lower the volume, if volume is already lowering, it is stopped, and a different routine restarts the lowering
    public System.Collections.IEnumerator VolDown( float amount ) {
        
        float startTime = Time.time;
        
        volumeDown = true;
        volumeUp = false;
        
        curVolume = audio.volume;
        
        if ( curVolume > amount ) {
            
            while ( audio.volume > amount ) {
                
                if ( volumeUp ) yield break;
                
                percent = Mathf.Min( (Time.time - startTime) / fadeTime, curVolume - amount );
                
                audio.volume = curVolume - percent;
                
                if (audio.volume <= amount) {
                    break;
                }
                
                yield return null;
            }
            
            volumeDown = false;
            
            audio.volume = amount;
        }
    }
}
