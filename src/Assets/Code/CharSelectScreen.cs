/*
 * Keeps at most one character select screen open. Open is called on the prefab and returns a new
 * copy, or null if one already exists. The caller sets the delegate fields on that copy before
 * Start runs, and Start then hands those delegates to the buttons.
 */
using UnityEngine;

[System.Serializable]
public class CharSelectScreen : MonoBehaviour {

    public GameObject rideButtonDelegate;
    public GameObject backButtonDelegate;

    public RideButton rideButton;
    public CharSelectBackButton backButton;
    public CharIconSelector iconSelector;
    public ButtonType screenType;

    private static CharSelectScreen myInstance;

    public virtual void Start() {
        myInstance=this;
        // CharSelectScreen wires both buttons, Store wires only the back button, and any other
        // type leaves both unset.
        switch (screenType) {
            case ButtonType.CharSelectScreen:
                rideButton.@delegate=rideButtonDelegate;
                backButton.@delegate=backButtonDelegate;
                break;
            case ButtonType.Store:
                backButton.@delegate=backButtonDelegate;
                break;
        }
    }
    
    public virtual CharSelectScreen Open() {
        // The static instance is shared by all copies and the prefab, so a second call returns
        // null until the open screen is destroyed.
        if (myInstance) return null;
        else {
            myInstance=Instantiate(this) as CharSelectScreen;
            return myInstance;  
        }
    }

    public virtual void OnDestroy() {
        myInstance=null;
    }

}
