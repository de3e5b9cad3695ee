/*
 * Plays nail-warning and flat-tire sounds on the object's audio source and fades its volume toward
 * a target each frame. Start reads the bike settings to decide whether warnings are spoken through
 * the bike state's voice dialogs instead of clips. StartWarning sets the target to full and
 * EndWarning to zero, and Update moves the volume toward it. Restart reruns Start, which resets
 * the volume to zero.
 */
using UnityEngine;
using System;

[Serializable]
public class FlatTireAudio : MonoBehaviour
{

    public float volumeRate;
    public AudioClip nailWarningSound;
    public AudioClip flatTireSound;

    public BikeState bikeState;

    private AudioSource _audio;
    private BikeSettings bikeSettings;
    private bool warningIsVoice;
    private float curVolume;
    private float targetVolume;

    public FlatTireAudio()
    {
        volumeRate = 5.0f;
    }

    public virtual void Awake()
    {
        _audio = audio;
    }

    public virtual void Start()
    {
        bikeSettings = BikeSettings.GetBikeSettings();

        // Any voice nail-warning entry switches warnings to voice dialogs, so PlayWarningSound
        // then plays nothing.
        if (bikeSettings.voiceNailWarningSound.Length > 0)
            warningIsVoice = true;
        else
            warningIsVoice = false;

        curVolume = 0;
        targetVolume = 0;
    }

    public virtual void Restart()
    {

        Start();

    }

    public virtual void PlayWarningSound()
    {
        if (warningIsVoice)
            return;

        _audio.PlayOneShot(nailWarningSound);
    }

    public virtual void Update()
    {
        if (curVolume != targetVolume)
        {
            if (curVolume < targetVolume)
            {
                // Each frame the volume moves by volumeRate*8*deltaTime: with the default 5 and a
                // 0.02 s frame that is 0.8. Targets here are only 0 or 1, so clamping lands
                // exactly on the target and ends the fade.
                curVolume += (volumeRate) * (Time.deltaTime * 8);
                curVolume = MathS.Clamp(curVolume, 0.0f, 1.0f);
                _audio.volume = curVolume;
            }
            else
            {
                curVolume -= (volumeRate) * (Time.deltaTime * 8);
                curVolume = MathS.Clamp(curVolume, 0.0f, 1.0f);
                _audio.volume = curVolume;
            }
        }
    }

    public virtual void StopAudio()
    {
        _audio.Stop();
    }

    public virtual void StartWarning()
    {
        if (_audio != null)
        {
            _audio.Stop();

            if (warningIsVoice)
                bikeState.StartCoroutine(bikeState.PlayVoiceDialog(VocalSampleType.NailWarningVocals));
            else
                _audio.PlayOneShot(flatTireSound);


            targetVolume = 1;
        }
    }
    public virtual void EndWarning()
    {
        targetVolume = 0;

        if (warningIsVoice)
            bikeState.StopVocalAudio();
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
