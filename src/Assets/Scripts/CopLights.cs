/*
 * Runs a police pursuit with flashing red and blue lights, siren audio and a distancePercent from
 * 0 to 1 that rises as the cop closes in. A cop with onBike set plays the pull-over sound and,
 * once past z 10, hands off to the tagged follower object and deactivates its own parent. The
 * follower tracks the player's X within screen bounds and fades its light alpha and volume with
 * distance. Its chase ends in a bust at 1 or an evasion at 0. Restart, run from OnEnable, resets
 * the chase state on each enable.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class CopLights : MonoBehaviour
{

    public Color redLightColor;
    public Color blueLightColor;
    public GameObject blueLight;
    public GameObject redLight;
    public float flashTiming;
    public AudioClip copLoopSound;
    public AudioClip pulloverSound;
    public AudioClip copCrashSound;
    public AudioClip copSkidSound;
    public AudioSource copMotorcycleAudio;
    public AudioClip copEvadeBonusSound;
    public playerScript player;
    public float getawayVar;
    public float catchupVar;
    public bool onBike;
    public BonusText bonusText;
    /// <summary>
    /// 1 means the cop has caught the player and 0 means the player got away. The value also drives
    /// light alpha and siren volume.
    /// </summary>
    [HideInInspector]
    public float distancePercent;
    [HideInInspector]
    public int distanceFromPlayer;
    public GameObject copMeter;
    /// <summary>
    /// Extra pixels kept between the cop's clamp bounds and the screen edges, added to half the
    /// meter's on-screen width.
    /// </summary>
    public int clampMargin;

    private GameObject copFollowerObject;
    private float lastFlashTime;
    private Renderer redRenderer;
    private Renderer blueRenderer;
    /// <summary>
    /// The last value sent to the materials and audio, so SetCopDistance runs only when
    /// distancePercent changes.
    /// </summary>
    private float lastPercent;
    private Transform _transform;
    private bool busted;
    /// <summary>
    /// Set once the crash sound starts. After that Update returns before flashing, following or
    /// changing distance.
    /// </summary>
    private bool crashed;
    /// <summary>
    /// Stops SetCopDistance from overwriting the volume once crash or evade audio has taken over.
    /// </summary>
    private bool stopVolume;
    private AudioSource _audio;
    private bool activatedFollower;
    private bool evaded;
    private bool stoppedSiren;
    /// <summary>
    /// False while the lights fade in from alpha 0. Afterwards SetCopDistance ties alpha directly
    /// to distance.
    /// </summary>
    private bool fadedUpAlpha;
    private BikeSettings bikeSettings;
    private float motorcycleLoopCycle;
    private bool following;
    private int screenPixelWidth;
    /// <summary>
    /// World points at the right and left clamp margins. Update treats maxPosR.x as the lower X
    /// limit for following and maxPosL.x as the upper one.
    /// </summary>
    private Vector3 maxPosR;
    private Vector3 maxPosL;
    private bool playerIsRicky;
    [HideInInspector]
    public int evadedCount;
    [HideInInspector]
    public float fastestEvadeTime;
    /// <summary>
    /// The time the follower chase began, used for fastestEvadeTime and the 15-second achievement.
    /// </summary>
    private float copStartEvadeTime;

    public CopLights()
    {
        clampMargin = 20;
        following = true;
    }

    public virtual void ResetCopStats()
    {
        evadedCount = 0;
        fastestEvadeTime = 10000;
    }

    public virtual void Awake()
    {
        _transform = transform;
        _audio = audio;
    }

    public virtual void Start()
    {
        ResetCopStats();

        Restart();

        // Inspector values are entered in hundred-thousandths. With catchupVar 10 the rate becomes
        // 0.0001, and at 60 fps Update adds 0.0001 × 3 = 0.0003 per frame, about 0.018 per second.
        catchupVar *= 0.00001f;
        getawayVar *= 0.00001f;

        redRenderer = (Renderer)redLight.GetComponent(typeof(Renderer));
        blueRenderer = (Renderer)blueLight.GetComponent(typeof(Renderer));

        // The pull-over cop only needs the follower to hand off to. The follower computes its
        // clamp bounds, applies its starting distance and hides until it is enabled.
        if (onBike)
            copFollowerObject = GameObject.FindWithTag("CopFollowObject");

        else
        {
            screenPixelWidth = Screen.width;
            CalculatePixelOffsetAndClampBounds();
            SetCopDistance(distancePercent);
            gameObject.SetActiveRecursively(false);
        }
    }

    public virtual void CalculatePixelOffsetAndClampBounds()
    {

        Vector3 leftPixelSpace = Camera.main.WorldToScreenPoint(new Vector3(copMeter.transform.position.x + copMeter.renderer.bounds.extents.x, copMeter.transform.position.y, copMeter.transform.position.z));
        Vector3 rightPixelSpace = Camera.main.WorldToScreenPoint(new Vector3(copMeter.transform.position.x - copMeter.renderer.bounds.extents.x, copMeter.transform.position.y, copMeter.transform.position.z));
        Vector3 copMeterScreenPosition = Camera.main.WorldToScreenPoint(copMeter.transform.position);
        // This is the meter's width in pixels, and the margin is half of it plus clampMargin. A
        // 100-pixel meter with a margin of 20 keeps the cop 70 pixels from each edge.
        float pixelOffset = rightPixelSpace.x - leftPixelSpace.x;
        float pixelWidthMargin = (pixelOffset / 2) + clampMargin;
        // Unprojecting at the cop's own distance from the camera keeps the bounds in the plane the
        // cop moves in.
        float camZ = Vector3.Distance(Camera.main.transform.position, transform.position);
        maxPosR = Camera.main.ScreenToWorldPoint(new Vector3(screenPixelWidth - pixelWidthMargin, copMeterScreenPosition.y, camZ));            
        maxPosL = Camera.main.ScreenToWorldPoint(new Vector3(pixelWidthMargin, copMeterScreenPosition.y, camZ));
    }

    public virtual IEnumerator CrashCop()
    {
        // A cop that has already busted or lost the player ignores the crash.
        if (evaded || busted)
            yield break;

        // stopVolume keeps SetCopDistance from lowering the skid and crash audio, and the volume
        // is raised to at least 0.5 so both stay audible.
        stopVolume = true;
        if (_audio.volume < 0.5f)
            _audio.volume = 0.5f;

        //play skidding noise
        _audio.clip = copSkidSound;
        _audio.loop = false;
        _audio.Play();
        yield return new WaitForSeconds(copSkidSound.length);

        //play crash noise
        crashed = true;
        _audio.clip = copCrashSound;
        _audio.loop = false;
        _audio.Play();
        // Zeroing alpha and applying it here hides both lights. Once crashed is set, Update
        // returns before calling SetCopDistance, so nothing else would update the materials.
        redLightColor.a = 0;
        blueLightColor.a = 0;
        redRenderer.material.SetColor("_TintColor", redLightColor);
        blueRenderer.material.SetColor("_TintColor", blueLightColor);

        yield return new WaitForSeconds(copCrashSound.length);
        // After the crash, the chase ends the same way as an evasion by outrunning.
        StartCoroutine(EvadeCop());
    }

    public virtual IEnumerator DisableCopMeter()
    {
        // have a slight delay before disabling
        yield return new WaitForSeconds(0.5f);
        copMeter.active = false;
    }
    // increment the evaded cop counter
    // display the bonus for evaded the cops
    public virtual IEnumerator EvadeCop()
    {
        // disable the copMeter again
        StartCoroutine(DisableCopMeter());
        
        evadedCount++;
        bonusText.StartBonus("Evaded the cops!", null, false, 0);

        stopVolume = true;
        // Stopping the looped siren and setting full volume lets the bonus clip play alone.
        _audio.Stop();
        _audio.volume = 1f;
        _audio.PlayOneShot(copEvadeBonusSound);
        yield return new WaitForSeconds(copEvadeBonusSound.length);
        // The cop stays hidden until it is enabled again, which reruns OnEnable and Restart.
        gameObject.SetActiveRecursively(false);
    }

    public virtual void Restart()
    {
        activatedFollower = false;
        bikeSettings = BikeSettings.GetBikeSettings();

        // Bikes with brakes start the chase closer to a bust (0.9) than bikes without brakes
        // (0.5).
        if (bikeSettings.hasBrakes)
            distancePercent = 0.9f;
        else
            distancePercent = 0.5f;

        if (bikeSettings.bikeModel.name == "FriscoChopper")
            playerIsRicky = true;
        else
            playerIsRicky = false;

        busted = false;
        stopVolume = false;
        crashed = false;

        lastFlashTime = 0;
        evaded = false;
        stoppedSiren = false;
        fadedUpAlpha = false;
        // Alpha starts at 0 so Update can fade the lights in up to distancePercent.
        redLightColor.a = 0;
        blueLightColor.a = 0;
        motorcycleLoopCycle = 0;
        following = true;
    }

    public virtual void OnEnable()
    {
        if (!onBike)
        {
            // grab "star time"
            copStartEvadeTime = Time.time;

            // The follower loops the chase siren and fades out a separate motorcycle engine source
            // over about three seconds.
            _audio.clip = copLoopSound;
            _audio.loop = true;
            _audio.Play();

            if (copMotorcycleAudio != null)
            {
                copMotorcycleAudio.volume = 1f;
                StartCoroutine(FadeSecondAudioSource());
            }
        }
        else
        {
            _audio.clip = pulloverSound;
            _audio.Play();
        }

        // Restart runs after the audio setup on every enable, so a reused cop starts with fresh
        // distance and flags.
        Restart();
    }

    public virtual void SetPositionX(float curX)
    {

        Vector3 position = transform.position;
        position.x = curX;
        transform.position = position;
    }

    // Update is called once per frame
    public virtual void Update()
    {
        CopLights followerLights;

        if (!activatedFollower && onBike && copFollowerObject != null)
        {
            // Handoff: the pull-over cop activates the follower at its own X, then deactivates its
            // parent, which also deactivates this object. activatedFollower keeps the handoff from
            // repeating.
            if (_transform.position.z > 10)
            {
                copFollowerObject.SetActiveRecursively(true);
                followerLights = ((CopLights)copFollowerObject.GetComponentInChildren(typeof(CopLights)));

                followerLights.SetPositionX(transform.position.x);
                activatedFollower = true;
                transform.parent.gameObject.SetActiveRecursively(false);
            }
        }

        if (!fadedUpAlpha)
        {
            // Alpha climbs 0.5 per second, so reaching a distancePercent of 0.5 takes about one
            // second.
            if (redLightColor.a < distancePercent)
            {
                redLightColor.a += Time.deltaTime * 0.5f;
                blueLightColor.a += Time.deltaTime * 0.5f;
            }
            else
                fadedUpAlpha = true;
        }

        if (crashed)
            return;

        // The lights toggle each time flashTiming seconds have passed since the last switch.
        if (Time.time - lastFlashTime > flashTiming)
            SwitchLightCycle();

        if (player != null)
        {
            if (distancePercent != lastPercent)
                SetCopDistance(distancePercent);

            if (following)
            {
                // Eases the cop's X toward the player's X, with the 8 × deltaTime factor scaling
                // the pull to frame time.
                float smoothedX = MathS.SmoothStep(_transform.position.x, player._transform.position.x, 8 * Time.deltaTime);
                Vector3 position = _transform.position;
                position.x = smoothedX;
                _transform.position = position;
            }


            // determine following mode
            if (_transform.position.x >= maxPosL.x)
            {
                // stop following if we've 
                // traveled outside the bounds.
                if (following)
                    following = false;
            }

            else if (_transform.position.x <= maxPosR.x)
            {
                // always stop following if we've 
                // traveled outside the bounds.
                if (following)
                    following = false;
            }

            else
            {
                // cop is inside the bounds: follow the player
                following = true;
            }

            // resume following if the player is inside the bounds
            if (!following)
            {
                // Once the cop is outside the bounds, it resumes following only when the player is
                // strictly between maxPosR.x and maxPosL.x.
                if (player._transform.position.x < maxPosL.x)
                {
                    if (player._transform.position.x > maxPosR.x)
                        following = true;
                }
            }


            if (!busted && !evaded)
            {
                // 180 × deltaTime is about 3 per frame at 60 fps, which scales the tiny catchup
                // and getaway rates.
                float delta = Time.deltaTime * 180;

                // Without brakes, wheelies and jumps pull away and normal riding lets the cop
                // gain. With brakes, only a wheelie lets the cop gain.
                if (!player.hasBrakes)
                {
                    if (player.wheelie || player.inJump)
                        distancePercent = MathS.Clamp01(distancePercent - getawayVar * delta);
                    else
                        distancePercent = MathS.Clamp01(distancePercent + catchupVar * delta);
                }
                else
                {
                    if (player.wheelie)
                        distancePercent = MathS.Clamp01(distancePercent + catchupVar * delta);
                    else
                        distancePercent = MathS.Clamp01(distancePercent - getawayVar * delta);
                }
                // Set Distance from the player
                distanceFromPlayer = Mathf.CeilToInt((1.0f - distancePercent) * 500);

                // A distancePercent of 0.5 reports a distance of 250, and 1 reports 0. At 1 the
                // player is busted, and the busted flag stops this block from running again.
                if (distancePercent >= 1)
                {
                    busted = true;

                    if (player.isAlive)
                        player.StartCoroutine(player.GotBusted());
                }
                else if (distancePercent <= 0)
                {
                    // evaded is set even if the player has died, so the siren branch below still
                    // runs.
                    evaded = true;

                    if (player.isAlive)
                    {
                        // check if this is the fastest evade time
                        if (Time.time - copStartEvadeTime < fastestEvadeTime)
                            fastestEvadeTime = Time.time - copStartEvadeTime;

                        // achievements for evading in Ricky (quick: 15 seconds)
                        if (playerIsRicky && Time.time - copStartEvadeTime < 15)
                            player.achievementUI.ShowAchievement("EvadeCopIn15Seconds");

                        StartCoroutine(EvadeCop());
                    }
                }
            }
            else
            {
                // After the chase ends either way, the siren is stopped once, eight seconds later,
                // and the pull-over clip plays.
                if (!stoppedSiren)
                {
                    StartCoroutine(StopSiren());
                    stoppedSiren = true;
                }
            }
        }
    }

    public virtual IEnumerator FadeSecondAudioSource()
    {
        // At 0.33 per second the volume falls from 1 to 0 in about three seconds. If the player
        // dies, the source stops at once.
        while (copMotorcycleAudio.volume > 0)
        {
            copMotorcycleAudio.volume -= Time.deltaTime * 0.33f;

            if (!player.isAlive)
            {
                copMotorcycleAudio.Stop();
                yield break;
            }

            yield return null;
        }
    }


    public virtual IEnumerator StopSiren()
    {
        yield return new WaitForSeconds(8);
        _audio.Stop();

        _audio.PlayOneShot(pulloverSound);
    }

    public virtual void SwitchLightCycle()
    {
        // The lights alternate, so exactly one of them is active after each switch.
        if (!blueLight.active)
        {
            blueLight.active = true;
            redLight.active = false;
        }
        else
        {
            blueLight.active = false;
            redLight.active = true;
        }

        lastFlashTime = Time.time;
    }

    /// <summary>
    /// The parameter hides the field, so alpha and volume follow the value passed in.
    /// </summary>
    public virtual void SetCopDistance(float distancePercent)
    {
        // During the fade-in, Update controls alpha, and only the current colors are sent to the
        // materials.
        if (fadedUpAlpha)
        {
            redLightColor.a = distancePercent;
            blueLightColor.a = distancePercent;
        }

        redRenderer.material.SetColor("_TintColor", redLightColor);
        blueRenderer.material.SetColor("_TintColor", blueLightColor);

        if (!stopVolume)
        {
            // While this method sets the volume it never goes below 0.1, so the siren stays
            // faintly audible at long range.
            if (distancePercent < 0.1f)
                _audio.volume = 0.1f;
            else
                _audio.volume = distancePercent;
        }

        lastPercent = distancePercent;
    }
    public virtual void Main() { }
}
