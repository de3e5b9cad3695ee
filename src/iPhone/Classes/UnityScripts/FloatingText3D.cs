/*
 * Shows a short-lived 3D text popup. SetText sets text, colour, velocity, scale, sound and an
 * optional delay, then activates the object. Update moves it each frame and deactivates it when
 * its lifetime ends. Awake caches the components that SetText and Update rely on.
 */
using UnityEngine;

[System.Serializable]
public class FloatingText3D : MonoBehaviour{
	// Public Fields
	[HideInInspector]
	public Renderer _renderer ;
	[HideInInspector]
	public Transform _transform ;
	
	// Private Fields
	private AudioSource _audio ;
	private TextMesh textMesh ;
	private float lifeTime ;
	private Vector3 vel ;
	private float startTime ;
	private bool fade ;
	private Color col ;
	private float scale ;
	private BigFontSelector bigFontSelector ;
	public FloatingText3D () 
	{
	}
	
	public virtual   void  Awake (){
		_renderer = renderer;
		_transform = this.transform;
		_audio = this.audio;
		textMesh = (TextMesh)this.GetComponent(typeof(TextMesh));
		bigFontSelector = (BigFontSelector)this.GetComponent(typeof(BigFontSelector));
	}
	
	public virtual   void  SetText ( string txt  ,   Vector3 _vel  ,   float _lifeTime  ,   Color _color  ,   bool _fade  ,   float _scale  ,   AudioClip audioClip  ,   float audioPitch  ,   float _delay  ){
		textMesh.text = txt;
		vel = _vel;
		lifeTime = _lifeTime;
		fade = _fade;
		// Start time is shifted by the delay and Update does nothing before it; with a positive
		// delay the renderer stays hidden until then, though the sound plays at once.
		startTime = Time.time + _delay;
		col = _color;
		scale = _scale;
		_renderer.material.color = col;
		if (this.bigFontSelector)
		{
			scale *= bigFontSelector.GetScaleMultiplier();
		}
		_transform.localScale = new Vector3(scale, scale, scale) ;
		_audio.pitch = audioPitch;
		_audio.PlayOneShot(audioClip);
		if (_delay > 0)
		{
			_renderer.enabled = false;
		}
		this.gameObject.active = true;
	}
	
	public virtual   void  Update (){
		if (Time.time >= startTime)
		{
			if (!_renderer.enabled)
			{
				_renderer.enabled = true;
			}
			// t is the fraction of lifetime elapsed: 0.5 s into a 2 s life gives 0.25, so a fading
			// popup has alpha 0.75.
			float t = MathS.Clamp01((Time.time - startTime) / lifeTime) ;
			if (Time.time >= startTime + lifeTime)
			{
				this.gameObject.active = false;
			}
			else
			{
				_transform.localPosition = _transform.localPosition + (vel * Time.deltaTime) ;
				if (fade)
				{
					_renderer.material.color = new Color(col.r, col.g, col.b, 1.0f - t) ;
				}
			}
		}
	}
	
	public virtual   void  Main (){
	}
	
}
