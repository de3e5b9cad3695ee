/*
 * Animates a text label each time it is enabled: it starts at twenty times its base scale, shrinks
 * back, then hands off to GarletecUtils.Wiggle. ChangeText swaps the string shown.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BustedText : MonoBehaviour 
{
	private Transform _transform;
	private float initialScale;
	private float scale;
	private TextMesh textMesh;
	
	public void Awake ()
	{
		_transform = transform;
		textMesh = gameObject.GetComponent(typeof(TextMesh)) as TextMesh;
		initialScale = _transform.localScale.x;
	}
	
	
	public IEnumerator DoScaleEffect ()
	{
		scale = initialScale * 20;
		while(scale != initialScale)
		{
			// MoveTowards lands exactly on initialScale, so the loop ends. At 0.5 units per
			// second, a base scale of 0.1 shrinks from 2.0 in 3.8 s.
			scale = Mathf.MoveTowards(scale, initialScale, Time.deltaTime * .5f);
			_transform.localScale = new Vector3(scale, scale, scale);
			yield return null;
		}
		StartCoroutine(GarletecUtils.Wiggle(_transform));
	}

	public void OnEnable ()
	{
		// Cancels any earlier scale or wiggle, so re-enabling always restarts the effect from the
		// large size.
		StopAllCoroutines();
		StartCoroutine("DoScaleEffect");
	}
	
	public void ChangeText ( string text)
	{
		print ("ChangingText");
		textMesh.text = text;
	}
	
	
}
