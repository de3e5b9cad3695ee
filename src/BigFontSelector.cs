/*
 * Swaps a TextMesh to a big font and material when forced or when GarletecUtils asks for big
 * fonts, and can shrink the object to compensate. Scaling happens only at the top of a chain of
 * selectors, and each non-selector child keeps its world size and position. BonusText reads
 * GetScaleMultiplier to apply the same factor to its animated scale.
 */
using UnityEngine;

[System.Serializable]
public class BigFontSelector : MonoBehaviour {

	public Font bigFont;
	public Material bigMaterial;
	public bool forceBigFont;
	public TextMesh textMesh;
	public bool createdHeirarchy;
	public bool autoAdjustScale;
	
	public virtual void Awake () {
		textMesh = (TextMesh) GetComponent(typeof(TextMesh));
		
		if( !textMesh )
			return;
			
		bool useBigFont = forceBigFont || GarletecUtils.ShouldUseBigFont();
		if( useBigFont ) {
			renderer.material = bigMaterial;
			textMesh.font = bigFont;
			
			// security to force mesh rebind to font
			string s = textMesh.text;
			textMesh.text = "";
			textMesh.text = s;
		}

		if( autoAdjustScale ) {
			
			Transform p = transform.parent;
			// Only a selector whose parent has no selector scales, so nested selectors are not
			// scaled twice.
			if( !p || !(BigFontSelector) p.gameObject.GetComponent(typeof(BigFontSelector)) ) {
				float mult = GetScaleMultiplier();
				
				// With mult 0.5, a child at local scale 1 becomes 2 while the parent goes from 1
				// to 0.5, so its world scale stays 1; saved world positions are then restored so
				// the children do not move.
				Vector3[] originalChildPositions = new Vector3[transform.childCount];
				int count = 0;
				foreach (Transform t in transform) {
					originalChildPositions[count] = t.position;
					if( !(BigFontSelector) t.gameObject.GetComponent(typeof(BigFontSelector)) ) {
						t.localScale = t.localScale / mult;
					}
					++count;
				}
				transform.localScale = transform.localScale * mult;
				count = 0;
				foreach (Transform t in transform) {
					t.position = originalChildPositions[count];
					++count;
				}
			}
		}
		
	}
	
	public virtual float GetScaleMultiplier() {
		// Gives 0.5 when the big font is in use and 1 otherwise.
		return ((forceBigFont || GarletecUtils.ShouldUseBigFont())) ? 0.5f : 1.0f;
	}
	
}
