/*
 * Fades this object's material alpha from 0 up to fadeDensity every time the component is enabled:
 * each frame adds fadeAmount per second, then alpha is set exactly to fadeDensity.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EndGameFilter : MonoBehaviour {
    public float localTime;
    public float fadeDensity=0.5F;
    public float fadeAmount=0.15F;

    public virtual IEnumerator LerpAlpha() {
        Color c=renderer.material.color;
        renderer.material.color=new Color(c.r,c.g,c.b,0.0F);
        // With the defaults of 0.5 and 0.15, this takes about 3.3 seconds.
        while (renderer.material.color.a<fadeDensity) {
            Color color = renderer.material.color; 
            color.a = renderer.material.color.a + Time.deltaTime * fadeAmount;
            renderer.material.color = color;
            yield return null;
        }
        Color fadedColor = renderer.material.color;
        fadedColor.a = fadeDensity;
        renderer.material.color = fadedColor;
    }

    public virtual void OnEnable() {
        StartCoroutine(LerpAlpha());
    }
}
