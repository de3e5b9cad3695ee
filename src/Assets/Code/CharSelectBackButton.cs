/*
 * Ends the character select screen: it notifies the delegate, waits for the scroll-back animation
 * to finish, and only then destroys the whole screen.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CharSelectBackButton : MonoBehaviour {
    public GameObject @delegate;
    public CharSelectScreen charSelectScreen;
    public CharIconSelector charSelector;

    public UIScrollingElement selectScreenScroller;

    public virtual IEnumerator OnFingerUp() {
        // RequireReceiver logs an error if the delegate has no OnCharSelectBackButtonPressed
        // handler.
        if (@delegate!=null) @delegate.SendMessage("OnCharSelectBackButtonPressed",null, SendMessageOptions.RequireReceiver);

        yield return selectScreenScroller.StartCoroutine(selectScreenScroller.DoScrollBack());

        // Destroying the screen runs CharSelectScreen.OnDestroy, which clears its single instance
        // so Open can create it again.
        Destroy(charSelectScreen.gameObject);
    }

    public virtual void Awake() {
    }
}
