/*
 * Runs the bike's engine audio as a per-frame state machine, and also the rider's trick-pose
 * animations. Outside calls such as OnWheelie, OnJump, OnLand, Accelerate, Deaccel and OnBusted
 * set bikeSoundState, most of them after BikeStateChanged has silenced every source. Update then
 * acts on that state each frame until stopUpdate halts it. Looping engine clips alternate between
 * two sources and are crossfaded by SwitchAudioSource. One-shot effects go to a separate static
 * source and voice lines go to a voice source. Restart finds the sources by tag, loads clips from
 * BikeSettings and starts the takeoff clip, and UpdatePose runs at the top of every Update.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BikeState : MonoBehaviour
{
	public AudioSource audioSource1;
	public AudioSource audioSource2;
	public AudioSource staticAudioSource;
	public AudioSource voiceAudioSource;
	/// <summary>
	/// Whichever of audioSource1 and audioSource2 is currently faded in. SwitchAudioSource flips
	/// it, so code after a switch writes to the incoming source.
	/// </summary>
	public AudioSource curAudioSource;
	
	/// <summary>
	/// Sub-steps of the WheelieUp sequence. Both are reset by BikeStateChanged and by Restart, so
	/// every new wheelie starts at the blip.
	/// </summary>
	private bool playedBlip = false;
	private bool inWheelieLoop = false;
	/// <summary>
	/// When true, Update returns right after UpdatePose and leaves bikeSoundState untouched. The
	/// NoSound, Jump and MotoLoop hand-off steps set it. BikeStateChanged, OnLand, OnBusted and
	/// StopAllSound clear it.
	/// </summary>
	private bool stopUpdate = false;
	public BikeSoundState bikeSoundState = BikeSoundState.NoSound;
	
	public AudioClip wheelieStartSound;
	public AudioClip wheelieLoopSound;
	public AudioClip deaccelerateSound;
	public AudioClip suspensionShockSound;
	public AudioClip motorcycleLoopSound;
	public AudioClip motorcycleTakeoffSound;
	public AudioClip accellerateSound;
	public AudioClip jumpSound;
	public AudioClip landSound;
	public AudioClip brakeSound;
	
	public float wheelieBlipDelay;
	/// <summary>
	/// Play duration of the active clip in seconds, which is the clip length divided by pitch.
	/// Together with curTime it tells when the next clip should start.
	/// </summary>
	public float curAudioClipLength;
	public float curTime;
	/// <summary>
	/// How many seconds before a clip ends the next one begins, and also the length of each
	/// SwitchAudioSource fade.
	/// </summary>
	public float crossfadeTime;
	
	private float percent;
	public float pitchMultiplier = 0.003f;
	/// <summary>
	/// The speed at which UpdatePitch gives a pitch of exactly 1.
	/// </summary>
	private float startingSpeed = 28;
	private bool doingWheelie = false;
	
	private bool usesWheelieAnimations = false;
	private Animation curCharacterAnimation;
	private BikeSettings bikeSettings;
	private WheeliePoseAnimationBundle[] curPoseAnimations;
	/// <summary>
	/// Index into curPoseAnimations, rolled at random by StartPose and OnWheelie.
	/// </summary>
	private int curAnimationBundle;
	private float wheelieDownAnimationLength;
	private float wheelieStartTime;
	
	private PoseState poseState = PoseState.None;
	private float poseAnimEndTime;
	private float poseStartTime;
	private bool inPose = false;
	private bool crashed = false;
	/// <summary>
	/// Set by DoPose and treated like held trick input, until EndPose or Restart clears it.
	/// </summary>
	private bool doPose = false;
	
	public turnAndLean tal;
	public playerScript plyr;
	public GlobalState globalState;
	
	private int curGameMode;
	private bool hasBrakes = false;
	
	//VOCAL SOUNDS
	private VocalSampleType vocalSampleType = VocalSampleType.None;
	private AudioClip[] voiceGiftPickupSound;
	private AudioClip[] voiceJump;
	private AudioClip[] voiceLand;
	private AudioClip[] voicePulledOver;

	private AudioClip[] voiceNailWarningSound;
	private AudioClip[] voiceNailDeathSound;
	private int losingStreak = 0;
	//END VOCAL SOUNDS
	
	public void Start()
    {
    	curGameMode = PlayerPrefs.GetInt("GameMode", 0);
    }
    
	public void DoPose()
    {
    	doPose = true;
    }

	public void Restart () 
	{
		bikeSoundState = BikeSoundState.NoSound;
		bikeSettings = BikeSettings.GetBikeSettings();
		if(bikeSettings != null)
 		{
			wheelieStartSound = bikeSettings.wheelieStartSound; 
	 		wheelieLoopSound = bikeSettings.wheelieLoopSound; 
	 		deaccelerateSound = bikeSettings.deaccelerateSound; 
		 	suspensionShockSound = bikeSettings.suspensionShockSound; 
		 	motorcycleLoopSound = bikeSettings.motorcycleLoopSound;
		 	motorcycleTakeoffSound = bikeSettings.motorcycleTakeoffSound; 
		 	accellerateSound = bikeSettings.accellerateSound; 
		 	wheelieBlipDelay = bikeSettings.wheelieBlipDelay;
		 	hasBrakes = bikeSettings.hasBrakes;
		 	voiceGiftPickupSound = bikeSettings.voiceGiftPickupSound;
		 	voiceJump = bikeSettings.voiceJumpSound;
		 	voiceLand = bikeSettings.voiceLandSound;
		 	voicePulledOver = bikeSettings.voicePulledOverSound;
		 	voiceNailWarningSound = bikeSettings.voiceNailWarningSound;
		 	voiceNailDeathSound = bikeSettings.voiceNailDeathSound;
		}
		// The jump and land clips are replaced only when both are present; otherwise the clips
		// already assigned stay.
		if(bikeSettings != null && bikeSettings.jumpSound != null && bikeSettings.landSound != null)
		{
			jumpSound = bikeSettings.jumpSound;
			landSound = bikeSettings.landSound;
		}
		// Stops the sources from the previous run before they are looked up again.
		if(audioSource1)
			audioSource1.Stop();
		if(audioSource2)	
		 	audioSource2.Stop();
		if(staticAudioSource)
		 	staticAudioSource.Stop();
		doPose = false;
		
		audioSource1 = this.audio;
		audioSource2 = GameObject.FindWithTag("AudioSource2").GetComponent(typeof(AudioSource)) as AudioSource;
		staticAudioSource = GameObject.FindWithTag("StaticAudioSource").GetComponent(typeof(AudioSource)) as AudioSource;
		// Pitch returns to 1 here, so the takeoff duration below is the clip's raw length.
		audioSource1.pitch = 1;
		audioSource2.pitch = 1;
		staticAudioSource.pitch = 1;

		playedBlip = false;
		inWheelieLoop = false;
		stopUpdate = false;
		audioSource1.volume = 1;
		curAudioSource = audioSource1;
		curAudioSource.clip = motorcycleTakeoffSound;
		curAudioSource.Play();
		curTime = Time.time;
		curAudioClipLength = motorcycleTakeoffSound.length / curAudioSource.pitch;
		poseState = PoseState.None;
		crashed = false;
		inPose = false;
		poseAnimEndTime = 0; 
		wheelieStartTime = 0; 
		// Wheelie animations are enabled only when there is an animated rider and the story-mode
		// setting asks for them. Their clips are registered a short moment later by the coroutine.
		if(plyr.animatedRider != null && bikeSettings != null && bikeSettings.storyModeSettings.riderUsesWheelieAnimations)
		{
			usesWheelieAnimations = true;
			curCharacterAnimation = plyr.animatedRider.animation;
			curPoseAnimations = bikeSettings.storyModeSettings.riderPoseAnimations;
			StartCoroutine(AddCurrentAnimations());
		}
		bikeSoundState = BikeSoundState.Start;
	}

    /// <summary>
    /// Returns 0 whenever the rider has crashed, is not posing, or has no wheelie animations.
    /// </summary>
    public float CurrentPoseTime()
    {
    	return (crashed == false) ? ((inPose && usesWheelieAnimations) ? Time.time - poseStartTime : 0) : 0;
    }
    
    public string CurrentPoseName()
    {
    	return (crashed == false) ? ((inPose && usesWheelieAnimations) ? curPoseAnimations[curAnimationBundle].poseName : string.Empty) : string.Empty;
    }
    
	/// <summary>
	/// Registers the start, loop and end clip of every bundle under its own name, so the
	/// CrossFade-by-name calls can find them.
	/// </summary>
	public IEnumerator AddCurrentAnimations()
    {
    	//Delay to let the animations catch up to play, otherwise we get an error.
    	yield return new WaitForSeconds(0.05f);
    	for(int i = 0; i < curPoseAnimations.Length; i ++)
    	{
    	curCharacterAnimation.AddClip(curPoseAnimations[i].startAnimation, curPoseAnimations[i].startAnimation.name);
    	curCharacterAnimation.AddClip(curPoseAnimations[i].loopAnimation, curPoseAnimations[i].loopAnimation.name);
    	curCharacterAnimation.AddClip(curPoseAnimations[i].endAnimation, curPoseAnimations[i].endAnimation.name);
    	}
    }
    
    public void StartPose()
    {
    	// If the rolled bundle is not allowed for the current mode (wheelie or plain driving), the
    	// method returns with poseState still None. UpdatePose then rolls again on the next frame
    	// while input is held.
    	curAnimationBundle = Random.Range(0, curPoseAnimations.Length);
    	if(doingWheelie && !curPoseAnimations[curAnimationBundle].duringWheelie)
    		return;
    	
    	if(!doingWheelie && !curPoseAnimations[curAnimationBundle].duringDriving)
    		return;
    	
    	plyr.SetPoseSensitivity(curPoseAnimations[curAnimationBundle].poseSensitivity);		
		inPose = true;
	    poseState = PoseState.Start;
	    poseStartTime = Time.time;
		curCharacterAnimation.CrossFade(curPoseAnimations[curAnimationBundle].startAnimation.name);  
    	// Marks when the start clip finishes; UpdatePose switches to the loop clip once this time
    	// passes.
    	poseAnimEndTime = Time.time + curPoseAnimations[curAnimationBundle].startAnimation.length;
	   
    }
    
    public void LoopPose()
    {
    	poseState = PoseState.Loop;
    	curCharacterAnimation.CrossFade(curPoseAnimations[curAnimationBundle].loopAnimation.name);  
    }
    
    public void EndPose()
    {
    	poseState = PoseState.End;
    	// Clearing doPose here means a DoPose request produces one pose cycle.
    	doPose = false;
    	curCharacterAnimation.CrossFade(curPoseAnimations[curAnimationBundle].endAnimation.name);  
    	poseAnimEndTime = Time.time + curPoseAnimations[curAnimationBundle].endAnimation.length;
    }
    
    public void UpdatePose ()
    {
    	
    	// Input held means a DoPose request, two or more touches, or the Trick button. While it is
    	// held, None starts a pose and Start moves to Loop once its clip ends. Loop and End are
    	// left as they are.
    	if(doPose || Input.touchCount >= 2 || Input.GetButton("Trick"))
    	{
    		if(usesWheelieAnimations)
    		{
    			switch (poseState)
    			{
    				case PoseState.None: StartPose(); break;
    				case PoseState.Start: if(Time.time >= poseAnimEndTime) LoopPose(); break;
    				default: return;
    			}
    			return;
    		}
    	}

    	//END POSE
    	inPose = false;
    	switch (poseState)
   		{
   			case PoseState.None: return;
   			case PoseState.Start: EndPose(); break;
   			case PoseState.Loop: EndPose(); break;
   			case PoseState.End: if(Time.time >= poseAnimEndTime) { curCharacterAnimation.CrossFade("Driving"); poseState = PoseState.None; } break;
   		}	
    }

	public void Update () {
	
		UpdatePose();
		
		if(stopUpdate)
			return;

		switch(bikeSoundState)
		{
			case BikeSoundState.NoSound: //plays when you crash
				// Runs once, because stopUpdate is set; a later state change clears that flag.
				audioSource1.Stop();
				audioSource2.Stop();
				staticAudioSource.Stop();
				audioSource1.loop = false;
				audioSource2.loop = false;
				stopUpdate = true;
				return;
				
			case BikeSoundState.Start: //plays at start of race
				// Crossfades from takeoff to the accelerate clip crossfadeTime before takeoff
				// ends. For example, with a 4 s clip and a 0.5 s crossfade, the switch comes 3.5 s
				// after Restart.
				if(Time.time - curTime > curAudioClipLength - crossfadeTime)
				{
					// The coroutine swaps curAudioSource before its first yield, so the clip
					// assignment below lands on the incoming source.
					StartCoroutine(SwitchAudioSource());
					curAudioSource.clip = accellerateSound;
					curAudioSource.Play();
					curTime = Time.time;
					curAudioClipLength = accellerateSound.length/curAudioSource.pitch;
					bikeSoundState = BikeSoundState.MotoLoop;		
				}
				return;
				
			case BikeSoundState.MotoLoop: //In the middle of the race	
				// Once the transitional clip nearly ends, the looping engine clip plays on the
				// same source without a crossfade, and state processing stops. The state stays
				// MotoLoop, which DropLoopVolume checks.
				if(Time.time - curTime > curAudioClipLength - crossfadeTime)
  				{
  					stopUpdate = true;
					curTime = Time.time;
					curAudioSource.clip = motorcycleLoopSound;
					curAudioSource.loop = true; 
					curAudioSource.Play();	
					StartCoroutine(DropLoopVolume());
				} 
				return;
				
			case BikeSoundState.WheelieUp://start of wheelie
				// Spread over several frames. The first frame plays the blip, plus the brake sound
				// when the bike has brakes. After wheelieBlipDelay, curAudioClipLength is set to 0
				// so the third branch fires on the next frame. That branch then crossfades in a
				// fresh copy of the loop clip each time the current one nears its end.
				if(!playedBlip)
				{
					curTime = Time.time;
					staticAudioSource.PlayOneShot(wheelieStartSound);
					if(hasBrakes)
						staticAudioSource.PlayOneShot(brakeSound);
					playedBlip = true;
				}
				else if(Time.time - curTime > wheelieBlipDelay && !inWheelieLoop)
				{
					inWheelieLoop = true;
					curAudioClipLength = 0;
					curTime = Time.time;
				}
				else if(inWheelieLoop && Time.time - curTime > curAudioClipLength - crossfadeTime)
				{
					curTime = Time.time;
					curAudioClipLength = wheelieLoopSound.length/curAudioSource.pitch;
					StartCoroutine(SwitchAudioSource());
					curAudioSource.clip = wheelieLoopSound;
					curAudioSource.Play();
				}
				return;
				
			case BikeSoundState.WheelieDown://end of wheelie
				staticAudioSource.PlayOneShot(suspensionShockSound);
				StartCoroutine(SwitchAudioSource());
				// With brakes the engine goes back up through the accelerate clip; without them it
				// goes down through the decelerate clip. Either way MotoLoop then waits for that
				// clip to finish before the engine loop starts.
				if(bikeSettings.hasBrakes)
				{
					curAudioSource.clip = accellerateSound;
					curAudioSource.Play();
					curAudioClipLength = accellerateSound.length / curAudioSource.pitch;
				}
				else
				{
					curAudioSource.clip = deaccelerateSound;
					curAudioSource.Play();
					curAudioClipLength = deaccelerateSound.length / curAudioSource.pitch;
				}
				curTime = Time.time;
				bikeSoundState = BikeSoundState.MotoLoop; 			
				return;
				
			case BikeSoundState.Deaccelerate://Decelerate //Begin slowing down sound
				StartCoroutine(SwitchAudioSource());
				curAudioSource.clip = deaccelerateSound;
				curAudioSource.Play();
				curTime = Time.time;
				curAudioClipLength = deaccelerateSound.length / curAudioSource.pitch;
				bikeSoundState = BikeSoundState.MotoLoop;			
				return;
				
			case BikeSoundState.Accelerate://Accelerate //Begin going faster sound
				StartCoroutine(SwitchAudioSource());
				curAudioSource.clip = accellerateSound;
				curAudioSource.Play();
				curTime = Time.time;
				curAudioClipLength = accellerateSound.length / curAudioSource.pitch;
				bikeSoundState = BikeSoundState.MotoLoop;		
				return;
				
			case BikeSoundState.Jump:
				// The engine sources were already stopped by BikeStateChanged in OnJump, so only
				// the jump clip plays until OnLand restarts processing.
				staticAudioSource.PlayOneShot(jumpSound);
				curTime = Time.time;
				curAudioClipLength = jumpSound.length / curAudioSource.pitch;
				stopUpdate = true;
				return;
				
			case BikeSoundState.Land:
				staticAudioSource.PlayOneShot(landSound);
				// Without a wheelie, MotoLoop reuses the curTime and duration stored by the Jump
				// case. The engine loop therefore starts once the jump clip has almost played out.
				if(plyr.wheelie)
					plyr.FinishWheelie();
				else
					bikeSoundState = BikeSoundState.MotoLoop;
				return;
				
			// Crossfades to the decelerate clip and records its duration. BustedStop waits out
			// that duration and then hands over to NoSound, which stops every source.
			case BikeSoundState.Busted:
				StartCoroutine(SwitchAudioSource());
				curAudioSource.clip = deaccelerateSound;
				curAudioSource.Play();
				StartCoroutine(DropLoopVolume());
				curTime = Time.time;
				curAudioClipLength = deaccelerateSound.length / curAudioSource.pitch;
				bikeSoundState = BikeSoundState.BustedStop;
				return;
				
			case BikeSoundState.BustedStop:
				if(Time.time - curTime > curAudioClipLength)
					bikeSoundState = BikeSoundState.NoSound;
				return;
		}
	}
	
	/// <summary>
	/// Makes the other source current. Each frame it sets the old source's volume to 1 minus
	/// elapsed/crossfadeTime and the new one's to the rest. For example, 0.25 s into a 0.5 s fade,
	/// both are at 0.5. Once the old source falls to 0.001 or below, both volumes snap to exactly 0
	/// and 1.
	/// </summary>
	public IEnumerator SwitchAudioSource ()
	{
		float startTime = Time.time;
		if(curAudioSource == audioSource1)
		{
			curAudioSource = audioSource2;
			audioSource2.volume = 0;
			audioSource1.volume = 1;
			while( true )
			{
				// percent is shared with DropLoopVolume, but each loop recomputes it before use,
				// so no value carries over between coroutines.
				percent = Mathf.Min((Time.time - startTime) / (crossfadeTime), 1.0f);
				audioSource1.volume = 1 - percent;
				audioSource2.volume = percent;
				if(audioSource1.volume > 0.001f)
				    yield return null;
				else
				{	audioSource2.volume = 1;
					audioSource1.volume = 0;
					break;
				}
			}
		}
		else
		{
			curAudioSource = audioSource1;
			audioSource1.volume = 0;
			audioSource2.volume = 1;
			while( true )
			{
				percent = Mathf.Min((Time.time - startTime) / (crossfadeTime), 1.0f);
				audioSource2.volume = 1 - percent;
				audioSource1.volume = percent;
				if(audioSource2.volume > 0.001f)
				    yield return null;
				else
				{
					audioSource1.volume = 1;
					audioSource2.volume = 0;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Lowers curAudioSource linearly across 5 seconds and stops at half volume, which is reached
	/// after 2.5 s; for example, volume is 0.8 after 1 s. It restores full volume and exits as soon
	/// as the state is neither MotoLoop nor Busted.
	/// </summary>
	public IEnumerator DropLoopVolume()
	{
		float timeStamp = Time.time;
		while(true)
		{
			percent = Mathf.Min((Time.time - timeStamp) / (5f), 1.0f);
			curAudioSource.volume = 1 - percent;
			if(bikeSoundState != BikeSoundState.MotoLoop && bikeSoundState != BikeSoundState.Busted)
			{
				curAudioSource.volume = 1;
				yield break;
			}
			else if(curAudioSource.volume > 0.5f)
			    yield return null;
			else
			{
				curAudioSource.volume = 0.5f;
				yield break;
			}
		}	
	}
	
	public void StopVocalAudio()
	{
		voiceAudioSource.Stop();
	}
	
	public IEnumerator PlayVoiceDialog(VocalSampleType vocalSample)
	{
		// While the rider is dead, only the pulled-over line may play.
		if(!plyr.isAlive && vocalSample != VocalSampleType.PulledOver)
           yield break;
           
		int selectedVoice = 0;
		switch(vocalSample)
		{
			case VocalSampleType.Jump:
				// Jump, land and gift lines are gated by globalState.LessRandomRoll and wait half
				// a second. Stopping the voice source first means a new line cuts off any line
				// still playing.
				if(voiceJump.Length > 0 && globalState.LessRandomRoll(RandomCategory.JumpVocals,50))
				{
					yield return new WaitForSeconds(.5f);
					selectedVoice = GetRandomNumber(voiceJump.Length);
					voiceAudioSource.Stop();
					voiceAudioSource.PlayOneShot(voiceJump[selectedVoice]);
				}
			break;
			
			case VocalSampleType.Land:
				if(voiceLand.Length > 0  && globalState.LessRandomRoll(RandomCategory.LandedVocals,50))
				{
					yield return new WaitForSeconds(.5f);
					selectedVoice = GetRandomNumber(voiceLand.Length);
					voiceAudioSource.Stop();
					voiceAudioSource.PlayOneShot(voiceLand[selectedVoice]);
				}
			break;
			
			case VocalSampleType.PulledOver:
				if(voicePulledOver.Length > 0  && globalState.LessRandomRoll(RandomCategory.PulledOverVocals,75))
				{
					selectedVoice = GetRandomNumber(voicePulledOver.Length);
					voiceAudioSource.Stop();
					voiceAudioSource.PlayOneShot(voicePulledOver[selectedVoice]);
				}
			break;
			
			case VocalSampleType.GiftPickup:
				if(voiceGiftPickupSound.Length > 0 && globalState.LessRandomRoll(RandomCategory.GiftPickupVocals,40))
				{
					yield return new WaitForSeconds(.5f);
					// Checked again after the delay, because the rider may have died while
					// waiting.
					if(!plyr.isAlive)
						break;
					selectedVoice = GetRandomNumber(voiceGiftPickupSound.Length);
					voiceAudioSource.Stop();
					voiceAudioSource.PlayOneShot(voiceGiftPickupSound[selectedVoice]);
				}
			break;
			//These play regardless of an randomization
			case VocalSampleType.NailWarningVocals:
				if(voiceNailWarningSound.Length > 0)
				{
					selectedVoice = GetRandomNumber(voiceNailWarningSound.Length);
					voiceAudioSource.Stop();
					voiceAudioSource.PlayOneShot(voiceNailWarningSound[selectedVoice]);
				}
			break;
			
			case VocalSampleType.NailDeathVocals:
				if(voiceNailDeathSound.Length > 0)
				{
					selectedVoice = GetRandomNumber(voiceNailDeathSound.Length);
					voiceAudioSource.Stop();
					voiceAudioSource.PlayOneShot(voiceNailDeathSound[selectedVoice]);
				}
			break;
			
			case VocalSampleType.None:
			break;
		}
		
		yield break;
	}
	
	/// <summary>
	/// The int overload of Random.Range excludes max, so the result is always a valid index; max 3
	/// gives 0, 1 or 2.
	/// </summary>
	public int GetRandomNumber(int max)
	{
		return Random.Range(0,max);
	}

	public void StopAllSound()
	{
		// Clearing stopUpdate lets the NoSound step run on the next Update and stop every source.
		stopUpdate = false;
		bikeSoundState = BikeSoundState.NoSound;
	}

	public void PauseAudio()
	{
		curAudioSource.Pause();
	}
	
	public void ResumeAudio()
	{
		curAudioSource.Play();
	}
	
	public void OnCrashed()
	{
		// Setting crashed makes CurrentPoseTime and CurrentPoseName report no pose from now on.
		crashed = true;
		BikeStateChanged();
		bikeSoundState = BikeSoundState.NoSound;
	}
	
	public void OnBusted()
	{
		bikeSoundState = BikeSoundState.Busted;
		stopUpdate = false;
	}

	public void OnWheelie()
	{
		if(usesWheelieAnimations)
			curAnimationBundle = Random.Range(0, curPoseAnimations.Length);
		wheelieStartTime = Time.time;
		doingWheelie = true;
		BikeStateChanged();
		bikeSoundState = BikeSoundState.WheelieUp;
	}
	
	public void OnLand()
	{
		bikeSoundState = BikeSoundState.Land;
		stopUpdate = false;
	}
	
	public void OnJump()
	{
		bikeSoundState = BikeSoundState.Jump;
		doingWheelie = false;
		BikeStateChanged();
	}
	
	public void WheelieOff()
	{
		doingWheelie = false;
		BikeStateChanged();
		bikeSoundState = BikeSoundState.WheelieDown;
	}
	
	public void Accelerate()
	{
		UpdatePitch();
		// Pitch follows speed at all times, but the sound state changes only outside a wheelie, so
		// a wheelie loop is never interrupted by speed changes.
		if(!doingWheelie)
		{
			BikeStateChanged();
			bikeSoundState = BikeSoundState.Accelerate;
		}
	}
	
	public void Deaccel()
	{
		UpdatePitch();
		if(!doingWheelie)
		{
			BikeStateChanged();
			bikeSoundState = BikeSoundState.Deaccelerate;
		}
	}
	
	/// <summary>
	/// Stops every source and resets the wheelie steps, so whichever state is set next starts from
	/// silence with fresh flags.
	/// </summary>
	public void BikeStateChanged()
	{
		stopUpdate = false;
		inWheelieLoop = false;
		playedBlip = false;
		curAudioSource.loop = false;
		staticAudioSource.Stop();
		audioSource1.Stop();
		audioSource2.Stop();
	}
	
	public void SetStartingSpeed(float s)
	{
		startingSpeed = s;
	}
	
	public void UpdatePitch()
	{
		// For example, speed 38 with startingSpeed 28 and multiplier 0.003 gives pitch 1.03.
		// Speeds below startingSpeed give a pitch under 1. Clip durations computed later are
		// divided by this value.
		float newPitch = 1 + (plyr.speed - startingSpeed) * pitchMultiplier;
		tal.curPitch = newPitch;
		audioSource1.pitch = newPitch;
		audioSource2.pitch = newPitch;
		staticAudioSource.pitch = newPitch;
	} 

}
