/*
 * Calls AppStore.RestorePurchases each time an OnFingerUp message reaches this object.
 */
using System;
using UnityEngine;


[Serializable]
public class RestorePurchases : MonoBehaviour
{
    public GameObject adText;
    void  Start (){
    }

    void  OnFingerUp (){
        AppStore.RestorePurchases();
    }
}
