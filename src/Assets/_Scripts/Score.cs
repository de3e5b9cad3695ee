/*
 * Shows a score that counts up toward the player's score at 1000 points a second and never goes
 * past it. Start switches to the larger font and material when GarletecUtils.ShouldUseBigFont
 * returns true.
 */
using UnityEngine;

[System.Serializable]
public class Score : MonoBehaviour
{
	public GUIText _guiText;
	
	public playerScript playerObject;
	
    public float scoreCounter;
    public Font bigFont;
    public Material bigMtl;
    
    public virtual void Start() {
        _guiText = this.guiText;
        if (GarletecUtils.ShouldUseBigFont())
        {
            _guiText.font = bigFont;
            _guiText.material = bigMtl;
        }
    }
    
	// Update is called once per frame
	public virtual void Update () {
		scoreCounter += Time.deltaTime * 1000;
		if (scoreCounter > playerObject.score)
			scoreCounter = playerObject.score;
		
		int score = (int)scoreCounter;
		_guiText.text = score.ToString();
	}
}
