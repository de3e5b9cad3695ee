/*
 * Raises a helmet count stored in PlayerPrefs under "HCovNam" by one per tap, up to 20. When the
 * cap is reached, the button reads full.
 */
using UnityEngine;

[System.Serializable]
public class GetHelmets : MonoBehaviour {
	
	private int helmetAmount;
	public TextMesh buttonText;
	
	public virtual void OnFingerUp() {
		if (helmetAmount < 20) {
			PlayerPrefs.SetInt("HCovNam", helmetAmount + 1);
			helmetAmount += 1;
		}
		if (helmetAmount >= 20) buttonText.text = "Helmets \n Full";
	}
	public virtual void Awake() {
		helmetAmount = PlayerPrefs.GetInt("HCovNam", 0);
		if (helmetAmount >= 20) buttonText.text = "Helmets \n Full";
		else buttonText.text = "Get \n helmets";
	}
}
