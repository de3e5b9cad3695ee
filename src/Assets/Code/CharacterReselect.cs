/*
 * Reopens the character select screen from an in-game button. GUI interaction stays off while the
 * screen is open. The ride and back callbacks turn it back on, and the ride callback also shows
 * the chosen bike's icon.
 */
using UnityEngine;

[System.Serializable]
public class CharacterReselect : MonoBehaviour
{
    public CharSelectScreen charSelectScreenPrefab;

    public virtual void OnRideButtonPressed() 
    {
        GlobalState.GetInstance().guiInteraction.enabled=true;
        
        // Shows the icon material that the prefab's selector currently reports.
        renderer.material=charSelectScreenPrefab.iconSelector.GetCurrentIconMaterial();
        BikeSettings.GetBikeSettings();
    }

    public virtual void OnCharSelectBackButtonPressed() 
    {
        GlobalState.GetInstance().guiInteraction.enabled=true;
    }

    public virtual void OnFingerUp() 
    {
        // Saves the local stats to PlayerPrefs before leaving, but only when the player object is
        // not alive.
        if( !GlobalState.GetInstance().playerObject.isAlive ) {
            GlobalState.GetInstance().playerObject.CommitLocalStatsToPlayerPrefs();
        }

        CharSelectScreen newInstance=charSelectScreenPrefab.Open();
    
        // Open returns null when a screen is already showing, so nothing is changed.
        if (!newInstance) return;
        
        // These are set before the new screen's Start runs, so its buttons get this object as
        // their delegate.
        newInstance.rideButtonDelegate=this.gameObject;
        newInstance.backButtonDelegate=this.gameObject;    
        
        GlobalState.GetInstance().guiInteraction.enabled=false;
        
    }
    

    public virtual void OnEnable()
    {
        renderer.material=charSelectScreenPrefab.iconSelector.GetCurrentIconMaterial();    
    }
}
