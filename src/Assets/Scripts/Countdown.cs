/*
 * Shows either a "Ready" countdown or a "3, 2, 1" countdown, then "Go!", through a spinning-text
 * animation with a tick per step and a go sound. StartCountdown cancels any running countdown and
 * restarts DoCountdown by name. finishedCountdown turns true as "Go!" sounds, and the object
 * deactivates after the go clip ends.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class Countdown : MonoBehaviour
{
    public  TextMesh textMesh;
    public  spinningText spTxt;
    public  playerScript playerScript;
    public  AudioClip countSnd;
    public  AudioClip goSnd;
    public  AudioSource _audio;
    public  bool finishedCountdown;

    public virtual void Awake()
    {
        textMesh = (TextMesh)GetComponent(typeof(TextMesh));
        spTxt = (spinningText)GetComponent(typeof(spinningText));
    }

    public virtual IEnumerator DoCountdown(bool quickCountdown)
    {
        finishedCountdown = false;
        textMesh.text = String.Empty;

        // Each step takes one second: the animation starts, the tick plays 0.3 s later, then 0.7 s
        // pass. finishedCountdown is set about 2.3 s after the start on the quick path and about
        // 6.3 s on the full path.
        if (quickCountdown)
        {
            yield return new WaitForSeconds(1);

            spTxt.StartAnimation("Ready");
            yield return new WaitForSeconds(0.3f);
            _audio.PlayOneShot(countSnd);
            yield return new WaitForSeconds(0.7f);

        }
        else
        {
            yield return new WaitForSeconds(3);

            spTxt.StartAnimation("3");
            yield return new WaitForSeconds(0.3f);
            _audio.PlayOneShot(countSnd);
            yield return new WaitForSeconds(0.7f);

            spTxt.StartAnimation("2");
            yield return new WaitForSeconds(0.3f);
            _audio.PlayOneShot(countSnd);
            yield return new WaitForSeconds(0.7f);

            spTxt.StartAnimation("1");
            yield return new WaitForSeconds(0.3f);
            _audio.PlayOneShot(countSnd);
            yield return new WaitForSeconds(0.7f);
        }

        spTxt.StartAnimation("Go!");
        yield return new WaitForSeconds(0.3f);
        _audio.volume = 0.7f;
        _audio.PlayOneShot(goSnd);
        // finishedCountdown is raised before waiting out the go clip, so other code can react as
        // soon as "Go!" plays.
        finishedCountdown = true;
        yield return new WaitForSeconds(goSnd.length);
        _audio.volume = 1f;
        gameObject.active = false;
    }

    public virtual void StopCountdown()
    {
        // Stopping by name works only because StartCountdown starts the coroutine with its string
        // name.
        StopCoroutine("DoCountdown");
        gameObject.active = false;
    }

    public virtual void StartCountdown(bool quickCountdown)
    {
        StopCountdown();
        gameObject.active = true;
        StartCoroutine("DoCountdown", quickCountdown);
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
