/*
 * Shows an animated "Submitting" message until another component sets submitted. It then switches
 * to "Score Submitted", wiggles once after the scrolling element finishes, and hides itself three
 * seconds after the switch. The flags are reset on each enable. The object hides itself at once
 * when auto submit is off or when the game mode read in Awake is 1.
 */
using UnityEngine;

[System.Serializable]
public class SubmittingScoreText : MonoBehaviour {
 
    public bool submitted = false;
    private TextMesh textMesh;
 
    private float startTime;
    private float finishTime;
    
    private bool wiggled = false;
    
    private UIScrollingElement scrolling;
    
    private bool autoSubmit = true;
    
    private int curGameMode;
    
    public void Awake() {
        textMesh = (TextMesh)GetComponent(typeof(TextMesh));
        scrolling = (UIScrollingElement)GetComponent(typeof(UIScrollingElement));
        curGameMode = PlayerPrefs.GetInt("GameMode", 0);
    }
    
    public void OnEnable() {
        // AutoSubmit defaults to 1 when the key is missing, so only a stored 0 turns it off.
        autoSubmit = ( PlayerPrefs.GetInt("AutoSubmit", 1) == 0 ) ? false : true ;
        submitted = false;
        wiggled = false;
    }
    
    public void Update () {
        // only show for story and endless
        if ( !autoSubmit || curGameMode == 1 ) gameObject.active = false;
        else if ( submitted ) {
            // The text check makes this branch run once per submission, fixing the hide time three
            // seconds later.
            if ( textMesh.text != "Score Submitted" ) {
                finishTime = Time.time + 3.0f;
                
                textMesh.text = "Score Submitted";
            }
            else if ( scrolling.finishedScrolling && !wiggled){
                // Resets the rotation so that the wiggle starts from rest.
                transform.localEulerAngles = Vector3.zero;
                
                StartCoroutine ( GarletecUtils.Wiggle ( transform ) );
                
                wiggled = true;
            }
            else if ( Time.time >= finishTime ) gameObject.active = false;
        }
        else {
            // Three steps per second cycling through six, so the dots grow from one to six and
            // wrap every two seconds; at 1.5 s the index is 4 % 6 = 4, which gives five dots.
            int n = (int)(Time.time * 3) % 6;
            switch (n) {
                case 0: textMesh.text = "Submitting.";     break;
                case 1: textMesh.text = "Submitting..";    break;
                case 2: textMesh.text = "Submitting...";   break;
                case 3: textMesh.text = "Submitting....";   break;
                case 4: textMesh.text = "Submitting.....";   break;
                case 5: textMesh.text = "Submitting......";   break;
            }
        }
    }
}
