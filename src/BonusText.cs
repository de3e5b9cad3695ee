/*
 * Shows a short bonus text that animates from StartBonus until bonusDuration runs out, then clears
 * it. Awake caches components and calls Restart, which needs the cached renderer. Style 0 wobbles,
 * then spins and shrinks away. Style 1 grows slowly and fades. Style 2 grows, stays, then fades.
 * Each frame the big-font factor from BigFontSelector is applied last.
 */
using UnityEngine;

[System.Serializable]
public class BonusText : MonoBehaviour {

	TextMesh textMesh;
	
	float bonusStartTime;
	/// <summary>
	/// Recomputed by StartBonus; with the defaults, styles 0 and 1 last 1.4 + 0.5 = 1.9 seconds.
	/// </summary>
	float bonusDuration = 1.0f;
	
	public float pulseDuration = 1.4f;
	public float pulseAmplitude = 0.15f;
	public float stayDuration = 1.0f;
	public float fadeDuration = 0.5f;
	public int style;
	public Color color = new Color(0.5f, 1.0f, 0.5f);
	
	Vector3 startPos;
	Color startColor;
	public Vector3 startScale;
	
	string noText = "";

	public BigFontSelector bigFontSelector;

	[HideInInspector] public Transform _transform;
	Renderer _renderer;
	public AudioSource _audio;
	
	bool gotInitialCharScale;
	float initialCharScale = 1.0f;
	
	public virtual void Awake () {
		
		textMesh = (TextMesh) GetComponent(typeof(TextMesh));
		// Must be cached before Restart runs below, which writes the material color through
		// _renderer.
		_transform = transform;
		_renderer = renderer;
		bigFontSelector = (BigFontSelector) GetComponent(typeof(BigFontSelector));
		
		startPos = _transform.localPosition;
		
		Restart();
	}
	
	/// <summary>
	/// The first call records the base character size, so scales do not compound: with base 0.1,
	/// scale 2 gives 0.2, and a later scale 3 gives 0.3.
	/// </summary>
	public virtual void AdjustTextScale (float scale) {
		if( !gotInitialCharScale ) {
			initialCharScale = textMesh.characterSize;
			gotInitialCharScale = true;
		}
		textMesh.characterSize = scale * initialCharScale;
	}
	
	public virtual void Update () {
		
		float delta = Time.time - bonusStartTime;
		// After the bonus ends, the text is blanked every frame while the object stays active.
		if( delta > bonusDuration ) {
						
			textMesh.text = noText;
			
		}
		else {
			float mult;
			mult = 0.0f;
			
			if( style == 0 ) {
				float spin = 0;
				if( delta < pulseDuration ) {
					// The wobble amplitude falls linearly to zero at pulseDuration; afterwards the
					// scale drops from 1 to 0 over fadeDuration while spinning at 500 degrees per
					// second.
					mult = 1.0f + Mathf.Sin(delta * 20.0f) * MathS.LerpUnclamped(pulseAmplitude, 0f, delta / pulseDuration);
					spin = Mathf.Sin(delta * 10.0f) * MathS.LerpUnclamped(pulseAmplitude *5.0f, 0f, delta / pulseDuration);
				}
				else {
					mult = 1.0f - (delta - pulseDuration) / fadeDuration;
					spin = (delta - pulseDuration) * 500.0f;
				}
				_transform.localScale = new Vector3(mult,mult,mult);
				_transform.localEulerAngles = new Vector3(0.0f,0.0f,spin);
			
			}
			else if( style == 1 ) {
				
				float t = delta / bonusDuration;
				
				// The scale rises from 1 to 1 + pulseAmplitude across the whole duration.
				mult = 1.0f + t * pulseAmplitude;
				
				_transform.localScale = new Vector3(mult,mult,mult);
				
				if( delta > pulseDuration ) {
				
					float alpha = MathS.Clamp(1.0f - (delta - pulseDuration) / fadeDuration, 0f,1f);
					Color c = _renderer.material.color;
					c.a = alpha;
					_renderer.material.color = c;
				}
				
			}
			else if( style == 2 ) {
				// Grow and stay

				if( delta < pulseDuration ) {
					
					// grow
					mult = MathS.SmoothStep(0f,1.0f,delta / pulseDuration);
					_transform.localScale = new Vector3(mult,mult,mult);
					
				}
				else if( delta < pulseDuration + stayDuration ) {
					
					// stay
					_transform.localScale = Vector3.one;
				}
				else {
				
					_transform.localScale = Vector3.one;
					
					// The fade starts only after the grow and stay phases are over.
					float alpha = MathS.Clamp(1.0f - (delta - (pulseDuration+stayDuration)) / fadeDuration, 0f,1f);
					Color c = _renderer.material.color;
					c.a = alpha;
					_renderer.material.color = c;
					
				}

			}
			
			if( bigFontSelector )
				_transform.localScale = _transform.localScale * bigFontSelector.GetScaleMultiplier();
			
		}
		
	}
	
	public virtual void Restart() {
		if( !textMesh )
			return;
		textMesh.text = "";
		gameObject.active = true;
		// The configured color becomes startColor, which StartBonus restores so that earlier fades
		// do not carry over.
		_renderer.material.color = startColor = color;
		
	}
	
	// change y pos means the text is being dropped from above
	public virtual void StartBonus(string txt, AudioClip sound, bool changeYPos, float posY) {
	
		textMesh.text = txt;
		bonusStartTime = Time.time;
		if( style == 2 )
			bonusDuration = pulseDuration + stayDuration + fadeDuration;
		else
			bonusDuration = pulseDuration + fadeDuration;
		
		_transform.localPosition = startPos;
		if( changeYPos ) {
			Vector3 pos = _transform.localPosition;
			pos.y = posY;
			_transform.localPosition = pos;
		}
		
		if( style == 2 ) {
			// Style 2 starts from zero scale so it can grow in.
			_transform.localScale = Vector3.zero;
		}
		else {
			_transform.localScale = Vector3.one;
		}
		_renderer.material.color = startColor;
			
		if( sound != null )
			_audio.PlayOneShot(sound);
			
		// Runs one frame of animation at once, so the starting pose shows without waiting for the
		// next Update.
		Update();
	}
}
