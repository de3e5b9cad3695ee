/*
 * Turns off on-screen keyboard autorotation for all four orientations once, when the object
 * starts.
 */
using System;
using UnityEngine;

[System.Serializable]
public class StopAutorotateKeyboard : MonoBehaviour {
    public virtual void Start() {
        iPhoneKeyboard.autorotateToPortrait = false;
        iPhoneKeyboard.autorotateToPortraitUpsideDown = false;
        iPhoneKeyboard.autorotateToLandscapeRight = false;
        iPhoneKeyboard.autorotateToLandscapeLeft = false;
    }
}
