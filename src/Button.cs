/*
 * Button is a touch button: finger-down enlarges it by buttonScaleMultiplier and finger-up or
 * finger-out returns it to startScale, with the world position saved and reassigned around each
 * scale change. Radio buttons skip this; a press hands them to radioButtonController, and
 * OnRadioSelect/OnRadioUnselect set their scale and material color. Awake records startScale after
 * any BigFontSelector resize, so every later reset returns to that size. Back buttons publish
 * themselves through the static currentBackButton while visible.
 */
using UnityEngine;

[System.Serializable]
public class Button : MonoBehaviour {
	
	Transform _transform;
	public AudioSource _audio;
	public AudioClip buttonUpSound;
	public AudioClip buttonDownSound;
	Renderer _renderer;
		
	public bool useScalingFX = true;
	public bool reverseRadioButtonScale;
	public float buttonScaleMultiplier = 1.25f;
	public bool radioButton;
	public bool useAudio;
	
	Vector3 startScale;
	public Color startColor = new Color(1f, 1f, 1f);
	public Color highLightColor = new Color(1.0f, 0.419f, 0.027f);
	
	public RadioButtonController radioButtonController;

	public bool doFontScaleAdjustment = true;
	
	public bool isBackButton;
	public static Button currentBackButton;

	public virtual void Awake () {
		
		_transform = transform;
		if( Camera.main != null && !_audio )
			_audio =  Camera.main.GetComponent(typeof(AudioSource)) as AudioSource;
		
		_renderer = renderer;
		
		BigFontSelector bfs = (BigFontSelector) GetComponent(typeof(BigFontSelector));
		if( bfs ) {
			float mult = bfs.GetScaleMultiplier();
			
			// A parent with its own BigFontSelector sets mult to 1, so the enlargement is not
			// applied twice.
			if( _transform.parent && (BigFontSelector) _transform.parent.gameObject.GetComponent(typeof(BigFontSelector)) )
				mult = 1.0f;
			
			// Children without their own selector are shrunk by mult to cancel the parent's
			// enlargement, e.g. mult 1.5 turns child scale 1 into 0.667. World positions are saved
			// first and restored afterward because scaling the parent moves its children.
			Vector3[] originalChildPositions = new Vector3[_transform.childCount];
			int count = 0;
			foreach (Transform t in _transform) {
				originalChildPositions[count] = t.position;
				if( !(BigFontSelector) t.gameObject.GetComponent(typeof(BigFontSelector)) ) {
					t.localScale = t.localScale / mult;
				}
				++count;
			}
			_transform.localScale = _transform.localScale * mult;
			count = 0;
			foreach (Transform t in _transform) {
				t.position = originalChildPositions[count];
				++count;
			}
			
		}
	
		startScale = _transform.localScale;
	}
	
	public virtual void Start() {
		BoxCollider bc = (BoxCollider)GetComponent(typeof(BoxCollider));
		if( bc ) {
			BigFontSelector bfs = (BigFontSelector) GetComponent(typeof(BigFontSelector));
			if( bfs )
				bc.size = bc.size * (1.0f / bfs.GetScaleMultiplier());
		}
	}
	
	public virtual void OnFingerUp () {
		
		if( radioButton )
			return;

		if( useScalingFX ) {
			Vector3 p = _transform.position;
			_transform.localScale = startScale;
			_transform.position = p;
		}
		
		if( useAudio && buttonUpSound )
			_audio.PlayOneShot(buttonUpSound);
		
	}
	
	public virtual void OnFingerDown () {
		
		if( useAudio && buttonDownSound )
			_audio.PlayOneShot(buttonDownSound);

		// Radio buttons still play the down sound but ignore up and out events.
		if( radioButton ) {
			radioButtonController.SelectRadioButton(this);
			return;	
		}
				
		if( useScalingFX ) {
			Vector3 p = _transform.position;		
			_transform.localScale = startScale * buttonScaleMultiplier;
			_transform.position = p;
		}
	}

	public virtual void OnFingerOut() {

		if( radioButton )
			return;

		if( useScalingFX ) {
			Vector3 p = _transform.position;
			_transform.localScale = startScale;
			_transform.position = p;
		}
		
	}

	public virtual void OnFingerUpButOut() {
		OnFingerOut();
		
	}
	
	public virtual void OnRadioSelect () {
		
		Vector3 p = _transform.position;

		// reverseRadioButtonScale flips which state is enlarged. Normally the selected button sits
		// at startScale and unselected ones are enlarged.
		if( reverseRadioButtonScale )
			_transform.localScale = startScale * buttonScaleMultiplier;
		else							
			_transform.localScale = startScale;
		_transform.position = p;
		
		_renderer.material.color = highLightColor;
		
	}
	
	public virtual void OnRadioUnselect () {

		Vector3 p = _transform.position;		
		if( !reverseRadioButtonScale )
			_transform.localScale = startScale * buttonScaleMultiplier;
		else
			_transform.localScale = startScale;
		_transform.position = p;
		
		_renderer.material.color = startColor;
		
	}
	
	/// <summary>
	/// Only back buttons register, and the most recently visible one wins. Becoming invisible or
	/// disabled clears the slot only if it still points to this button.
	/// </summary>
	public virtual void OnBecameVisible() {
		if( !isBackButton )
			return;
		currentBackButton = this;
	}
	
	public virtual void OnBecameInvisible() {
		if( !isBackButton )
			return;
		if( currentBackButton == this )
			currentBackButton = null;
	}
	
	public virtual void OnDisable() {
		if( currentBackButton == this )
			currentBackButton = null;
	}
}
