/*
 * Tilts the object each frame from its sideways movement and drives engine and screech sounds from
 * the same speed. Horizontal movement since the last frame, scaled to a 60 fps frame, sets yaw and
 * roll targets, while targetPitch sets pitch. Current angles ease toward those targets and are
 * added to the angles captured in Restart. Awake caches the transform and player and calls
 * Restart, and Start calls Restart again. Updates stop while the player is dead or nailDeath is
 * set.
 */
using UnityEngine;
using System.Collections;
public class turnAndLean : MonoBehaviour {

	
	
	Transform _transform;
	
	float oldx = 0f;
	Vector3 initialAngles;
	public float leanStrength = 100.0f;
	public float turnStrength = 100.0f;
	public float smoothing = 0.1f;
	/// <summary>
	/// Truncated reciprocal of smoothing set in Restart, e.g. smoothing 0.3 gives 3, not 3.33.
	/// </summary>
	int invSmoothing = 10;
	Vector3 curAngles;
	Vector3 targetAngles;
	
	public AudioSource loopingSoundObject;
	public AudioSource loopingSoundObject2;
	
	public float screechThreshold = 0.1f;
	
	public bool screechHappened = false;
	public AudioSource screechSoundObject;
	public playerScript plyr;
	
	public float targetPitch = 0.0f;
	public float pitchSmoothing = 20.0f;
	float invPitchSmoothing = 0.05f;
	public bool enablePitchShift = false;
	public bool startPitchShift = true;
	public float curPitch = 1.0f;
	
	private bool firstFrame = true;
	private float leanPercent;
	private bool isPlayerObject;
	public bool noScreechSound;
	
	public IEnumerator Start ()
	{
		if (gameObject.name == "PlayerObject")
			isPlayerObject = true;
		// The isPlayerObject check above is not done yet when Awake calls Restart, so bike lean
		// and turn strengths only take effect here.
		Restart();
		yield return new WaitForSeconds(12);
		if (startPitchShift)
			enablePitchShift = true;
	}
	
	public void Update ()
	{	
		//don't adjust the angle while we're crashing...the crash script is handling that right now		
		if (plyr) {
			if (!plyr.isAlive)
				return;
			if (plyr.nailDeath)
				return;
		}
		
		var ft = playerScript.smoothDeltaTime;
		var x = 0f;
		if (firstFrame)
			x = 0;
		else
			x = (_transform.position.x - oldx) / (ft * 60);
		
		targetAngles.x = targetPitch;
		targetAngles.y = -x * turnStrength;
		targetAngles.z = -x * leanStrength;
		
		if (smoothing <= 0 || firstFrame == true) {
			curAngles.y = targetAngles.y;
			curAngles.z = targetAngles.z;
		} else {
			// At 60 fps with invSmoothing 10, tt is about 0.17, so each frame closes a sixth of
			// the gap. Because the lerp is unclamped, a frame longer than 0.1 s overshoots.
			var tt = ft * invSmoothing;
			curAngles.y = MathS.LerpUnclamped(curAngles.y, targetAngles.y, tt);
			curAngles.z = MathS.LerpUnclamped(curAngles.z, targetAngles.z, tt);
			if (plyr) {
				//normalize the values so they don't get too small
				if (Mathf.Abs(curAngles.y) < 0.001f)
					curAngles.y = 0f;
				if (Mathf.Abs(curAngles.z) < 0.001f)
					curAngles.z = 0f;
			}
		}
		
		if (pitchSmoothing <= 0 || firstFrame == true) {
			curAngles.x = targetAngles.x;
		} else {
			curAngles.x = MathS.LerpUnclamped(curAngles.x, targetAngles.x, ft * invPitchSmoothing);
			if (plyr) {
				if (Mathf.Abs(curAngles.x) < 0.001f)
					curAngles.x = 0f;
			}
		}
		
		
		
		if (screechSoundObject != null && !noScreechSound) {
			var mx = Mathf.Abs(x);
			// For example, x = 0.2 gives volume 0.7 and a pitch drop of 0.06.
			var screechVolume = Mathf.Clamp(mx * 3.5f, 0f, 1.0f);
			var pitchDrop = Mathf.Clamp(mx * 0.3f, 0f, 1.0f);
			screechSoundObject.volume = screechVolume;
			if (enablePitchShift) {
				loopingSoundObject.pitch = curPitch - pitchDrop;
				loopingSoundObject2.pitch = curPitch - pitchDrop;
			}
			// The latch plays the screech once per crossing and rearms only after speed falls back
			// below the threshold.
			if (mx >= screechThreshold && screechHappened == false) {
				screechHappened = true;
				screechSoundObject.Play();
			} else if (mx < screechThreshold && screechHappened == true) {
				screechHappened = false;
			}
		}
		
		_transform.eulerAngles = initialAngles + curAngles;
		
		oldx = _transform.position.x;
		firstFrame = false;
	}
	
	public void SetTargetPitch (float p) {
		targetPitch = p;
	}
	
	public void Awake () {
		_transform = transform;
		plyr = GetComponent<playerScript>();
		Restart();
	}
	
	public void Restart () {
		//grab lean values from bike settings
		if (isPlayerObject) {
			var bikeSettings = BikeSettings.GetBikeSettings();
			// Returning here skips the rest of the reset.
			if (bikeSettings == null)
				return;
			leanStrength = bikeSettings.leanStrength;
			turnStrength = bikeSettings.turnStrength;
		}
		
		
		enablePitchShift = true;
		curPitch = 1f;
		// The current rotation becomes the base that curAngles offsets in Update.
		initialAngles = curAngles = targetAngles = _transform.eulerAngles;		
		firstFrame = true;
		oldx = _transform.position.x;
		screechHappened = false;
		targetPitch = 0;
		
		if (smoothing > 0)
			invSmoothing = (int)(1.0f / smoothing);
		
		if (pitchSmoothing > 0)
			invPitchSmoothing = 1f / pitchSmoothing;
	}
	
	/// <summary>
	/// This also clears startPitchShift, so Start's delayed enable does nothing, and WheelieOff
	/// turns shifting back on.
	/// </summary>
	public void OnWheelie () {
		startPitchShift = false;
		enablePitchShift = false;
	}
	
	public void WheelieOff () {
		enablePitchShift = true;
	}
}
