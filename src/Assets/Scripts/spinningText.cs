/*
 * Animates a TextMesh after StartAnimation sets its text and start time. Update grows or shrinks
 * it from startScale to endScale and rotates z from startSpin to endSpin. Nothing happens while
 * the text is empty.
 */
using UnityEngine;

[System.Serializable]
public class spinningText : MonoBehaviour {
    public float startScale;
    public float endScale = 0.3f;
    public float startSpin;
    public float endSpin;
    public float startTime;
    public float spd = 3;
    
    public TextMesh textMesh;
	public virtual void Update(){
        if (textMesh.text == string.Empty) return;
        var runningTime = Time.time - startTime;
        // The animation completes after 1/spd seconds, e.g. spd 3 finishes in about 0.33 s.
        var t = Mathf.Clamp(runningTime*spd, 0, 1);
        var fromScale = new Vector3(startScale, startScale, startScale);
        var toScale = new Vector3(endScale, endScale, endScale);
        var z = MathS.LerpUnclamped(startSpin, endSpin, t);
        transform.localScale = Vector3.Lerp(fromScale, toScale, t);
        transform.localEulerAngles = new Vector3(0, 0, z);
	}
    public virtual void Start() {
    	textMesh = (TextMesh) GetComponent(typeof(TextMesh));
    }
    public virtual void StartAnimation(string txt) {
        transform.localScale = new Vector3(startScale, startScale, startScale);
        startTime = Time.time;
        textMesh.text = txt;
    }
}
