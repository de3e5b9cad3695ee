/*
 * Hides this object's renderer once, when the script starts.
 */
using System;
using UnityEngine;


[Serializable]
public class RenderingOff : MonoBehaviour
{
    void  Start (){
        renderer.enabled = false;
    }
}
