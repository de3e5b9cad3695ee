/*
 * Plays the intro clip one second after start, then switches to the looping clip as the intro
 * ends.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MenuMusic : MonoBehaviour
{

	public AudioClip musicIntro;
	public AudioClip musicLoop;

	virtual public IEnumerator WaitForRealSeconds (float realSeconds)
	{
        // Real time is used so the wait ignores Time.timeScale; it ends early if playback stops.
        float endTime = Time.realtimeSinceStartup + realSeconds;
		
		while (Time.realtimeSinceStartup < endTime)
        {
			if (!this.audio.isPlaying)
				yield break;
			
			yield return null;
        }
	}

	virtual public IEnumerator Start ()
	{
		yield return new WaitForSeconds(1.0F);
		this.audio.clip = musicIntro;		
		this.audio.Play();
		// The wait stops 0.05 s before the intro's length.
		yield return StartCoroutine_Auto(WaitForRealSeconds(musicIntro.length - 0.05F));

		this.audio.clip = musicLoop;
		this.audio.loop = true;
		this.audio.Play();
	}

	virtual public void Main ()
	{
	}

}
