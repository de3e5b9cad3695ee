/*
 * Advances the Admob ad cycle each frame; when disabled, it creates an AdHider object.
 */
using UnityEngine;

[System.Serializable]
public class CycleAds : MonoBehaviour {

    public virtual void OnDisable() {
        GameObject adHiderObj = new GameObject("AdHider", new System.Type[]{typeof(AdHider)});
    }

    public virtual void Update() {
        Admob.UpdateAdCycle();
    }
}
