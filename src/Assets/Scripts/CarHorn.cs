/*
 * Plays an occasional random horn clip soon after the object is enabled. OnEnable arms the horn
 * and picks a start time from the player's speed. Update then rolls for a clip, at most once per
 * enable, when that time passes.
 */
using UnityEngine;
using System;

[Serializable]
public class CarHorn : MonoBehaviour
{
    public AudioClip[] hornSnd;
    private int horn;
    private AudioSource _audio;
    private bool honkHorn;
    private float hornTime;
    private playerScript plyr;

    // Update is called once per frame
    public virtual void Update()
    {
        if (honkHorn && Time.time > hornTime)
        {
            // The integer Range excludes 18, so horn is 0 to 17 and only 0 to 3 play, about a 4 in
            // 18 chance. hornSnd therefore needs at least four clips.
            horn = UnityEngine.Random.Range(0, 18);
            if (horn <= 3)
                _audio.PlayOneShot(hornSnd[horn]);

            honkHorn = false;
        }
    }

    public virtual void Awake()
    {
        _audio = audio;
        honkHorn = false;
        plyr = (playerScript)GameObject.FindWithTag("Player").GetComponent(typeof(playerScript));
    }

    public virtual void OnEnable()
    {
        honkHorn = true;

        // The faster the player is, the sooner the horn will sound
        if (plyr.playerSpeed > 50)
            hornTime = 0;
        else
        {
            // At speed 25 the delay falls between 0 and 2 seconds, and higher speeds shrink it.
            hornTime = Time.time + UnityEngine.Random.Range(0, 50 / plyr.playerSpeed);
        }
    }

    public virtual void PauseAudio()
    {
        _audio.Pause();
    }
    public virtual void ResumeAudio()
    {
        _audio.Play();
    }
    public virtual void Main() { }
}
