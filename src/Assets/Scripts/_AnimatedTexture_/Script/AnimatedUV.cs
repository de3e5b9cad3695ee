/*
 * Scrolls the main texture offset over time on the U axis, the V axis or both, wrapping at 1.
 */
using UnityEngine;

[System.Serializable]
public class AnimatedUv : MonoBehaviour {
    public float scrollSpeed  =  0.5f;
    public bool u;
    public bool v;
  
    public virtual void Update () {
        var on  =  true;
        // For example, at time 3 with speed 0.5 the offset is 1.5 % 1 = 0.5.
        float offset  =  Time.time * scrollSpeed % 1;
        if (u==on && v == on){
            renderer.material.SetTextureOffset ("_MainTex", new Vector2(offset, offset));                       
        }else if (u==on){
            renderer.material.SetTextureOffset ("_MainTex", new Vector2(offset, 0));
        }else if (v==on){
            renderer.material.SetTextureOffset ("_MainTex", new Vector2(0, offset));        
        }
    }
}
