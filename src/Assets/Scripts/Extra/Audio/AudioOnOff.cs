/*
 * Sets global audio volume from the saved VolumePercent preference, defaulting to full.
 */
using UnityEngine;
 
[System.Serializable]
public class AudioOnOff : MonoBehaviour {
 
    public virtual void Start () {
        AudioListener.volume = PlayerPrefs.GetFloat("VolumePercent", 1f);
    }
}
