/*
 * Plays the Driving animation while enabled and stops animation when disabled.
 */
using UnityEngine;

[System.Serializable]
public class ActivateAnimation : MonoBehaviour {

    public  virtual void  OnEnable (){
        animation.Play("Driving");
    }
    
    public virtual void  OnDisable (){
        animation.Stop();
    }
}
