using UnityEngine;
using System.Collections;

[System.Serializable]
public class EndGameFilter : MonoBehaviour {
    public float localTime;
    public float fadeDensity=0.5F;
    public float fadeAmount=0.15F;

    public virtual IEnumerator LerpAlpha() {
        float aV, bV;
        Color c=renderer.material.color;
        renderer.material.color=new Color(c.r,c.g,c.b,aV=bV=0.0F);
        while (renderer.material.color.a<fadeDensity) {
            float aV2, bV2;
            Color color = renderer.material.color; 
            float temp2 = renderer.material.color.a + Time.deltaTime * fadeAmount;
            bV2 = aV2 = temp2;
            Color aTemp = color;
            aTemp.a = bV2;
            float temp = bV2;
            color.a = temp;
            renderer.material.color = aTemp;
            yield return null;
        }
        float aV3, bV3;
        float temp3 = fadeDensity;
        bV3 = aV3 = temp3;
        Color color2 = renderer.material.color;
        Color temp4 = color2;
        float temp5 = bV3;
        temp4.a = temp5;
        Color aTemp2 = temp4;
        float temp6 = bV3;
        color2.a = temp6;
        renderer.material.color = aTemp2;
    }

    public virtual void OnEnable() {
        StartCoroutine(LerpAlpha());
    }
}
