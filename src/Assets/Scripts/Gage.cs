/*
 * Drives a dial needle whose rotation and tint follow a 0..1 percent and which fades in when the
 * value rises and fades out later. SetPercent sets the needle angle, recolours gageRenderer and
 * can start a fade-in. Update moves the shared alpha toward visible or hidden and turns the parent
 * toward the camera. FlashGage wiggles the parent and blocks colour changes and fade-in triggers
 * from SetPercent for a cooldown. Start caches the transforms and calls Restart, which Update
 * needs because it reads mainCameraTransform.
 */
using UnityEngine;

[System.Serializable]
public class Gage : MonoBehaviour {

	public Renderer gageRenderer;
	public Color upColor;
	public Color downColor;
	private Vector3 upRgb, downRgb;
	private Vector3 curRgb;
	public float percent = 0;
	/// <summary>
	/// Fade state: 1 fading in, -1 fading out, 0 idle.
	/// </summary>
	private int fadeDir = 0;
	private float fadeDuration = 1;
	private float fadeOutTime = 0;
	private float alpha =0;
	private Transform parentTransform;
	private Transform _transform;
	private Renderer _renderer;
	private playerScript playerObject;
	private Transform mainCameraTransform;
	public bool burstStyle = false;
	/// <summary>
	/// Until Time.time passes this, SetPercent leaves the gauge colour alone and does not retrigger
	/// fading.
	/// </summary>
	private float cooldownEndTime = 0;
		
	public virtual void Start() {
		_transform = transform;
		_renderer = renderer;
		parentTransform = _transform.parent;
		playerObject = GlobalState.GetInstance().playerObject;
		Restart();
	}
	public virtual void Restart() {
		upRgb = new Vector3(upColor.r, upColor.g, upColor.b);
		downRgb = new Vector3(downColor.r, downColor.g, downColor.b);
		transform.localEulerAngles = transform.localEulerAngles.WithZ(-140);
		gageRenderer.material.color = downColor;
		gageRenderer.material.color = gageRenderer.material.color.WithA(0);
		_renderer.material.color = _renderer.material.color.WithA(0);
		
		_renderer.enabled = true;
		gageRenderer.enabled = true;
		
		fadeDir = 0;
		percent = 0;
		alpha = 0;
		mainCameraTransform = Camera.main.transform;
		cooldownEndTime = 0;
		// Burst style fades fully in or out in 0.2 s instead of 1 s.
		if (burstStyle) fadeDuration = 0.2f;
		else fadeDuration = 1;
		
		// Forced so the angle and colour are applied even though percent is already 0; this also
		// starts a fade-in.
		SetPercent(0, true);
		
	}
	public virtual void SetPercent(float _percent, bool force) {
		var incr = false;
		_percent = Mathf.Clamp01(_percent);
		// An unchanged value is skipped unless forced.
		if (percent == _percent && !force) return;
		if (_percent > percent) incr = true;
		percent = _percent;
		if (Time.time > cooldownEndTime) {
			if (percent < 0.5f) {
				gageRenderer.material.color = downColor.WithA(alpha);
			} else {
				// Colour blends only over the upper half, e.g. percent 0.75 gives t 0.5, halfway
				// from downColor to upColor.
				curRgb = Vector3.Lerp(downRgb, upRgb, (percent-0.5f)*2);
				gageRenderer.material.color = new Color(curRgb.x, curRgb.y, curRgb.z, alpha);
			}
		}
		// Maps 0..1 onto -140..140 degrees, so 0.5 points straight at 0.
		var zAngle = 280 * percent - 140;
		_transform.localEulerAngles = _transform.localEulerAngles.WithZ(zAngle);
		
		if (incr || force) {
			if (Time.time >= cooldownEndTime) {
				fadeDir = 1;
			    // The gauge stays up for 1.5 s after the last rise before Update starts fading it
			    // out.
			    fadeOutTime =  Time.time + 1.5f;
			}
		}
	}
	public virtual void FlashGage(float cooldownTime) {
		cooldownEndTime = Time.time + cooldownTime;
		StartCoroutine(GarletecUtils.CustomWiggle(_transform.parent, cooldownTime, 20));
		fadeDir = 1;
		fadeOutTime =  Time.time + cooldownTime;
	}
	public virtual void Update() {
		// Once fadeOutTime is reached, fade-out is forced every frame and overrides any fade-in.
		if (Time.time >= fadeOutTime) fadeDir = -1;
		if (fadeDir == -1) {
			// Alpha changes by deltaTime/fadeDuration, so a full fade lasts fadeDuration seconds.
			alpha -= Time.deltaTime * (1/fadeDuration);
			if (alpha < 0) {
				fadeDir = 0;
				alpha = 0;
			}
			_renderer.material.color = _renderer.material.color.WithA(alpha);
			gageRenderer.material.color = gageRenderer.material.color.WithA(alpha);
			
		} else if (fadeDir == 1) {
			alpha += Time.deltaTime * (1/fadeDuration);
			if (alpha > 1) {
				fadeDir = 0;
				alpha = 1;
			}
			_renderer.material.color = _renderer.material.color.WithA(alpha);
			gageRenderer.material.color = gageRenderer.material.color.WithA(alpha);
		}
		// Points the parent away from the camera's view direction, so the dial keeps facing the
		// viewer.
		parentTransform.forward = -mainCameraTransform.forward;
	}
}
