/*
 * Plays a random clip from one of three clip arrays through the object's AudioSource, and shakes
 * the player camera on landing. Start must run before any Play method, since it caches the
 * AudioSource and global state.
 */
using UnityEngine;

[System.Serializable]
public class KryptonManSound : MonoBehaviour
{
	public AudioClip[] footstepSounds;
	public AudioClip[] jumpSounds;
	public AudioClip[] landSounds;

	private AudioSource _audio;
	private GlobalState glblState;

	virtual public void PlayFootstep() {
		// Integer Random.Range excludes its maximum, so any element can be chosen.
		var index = Random.Range(0, footstepSounds.Length);
        _audio.PlayOneShot(footstepSounds[index]);
	}

	virtual public void PlayJump() {
		var index = Random.Range(0, jumpSounds.Length);
        _audio.PlayOneShot(jumpSounds[index]);
	}

	virtual public void PlayLand() {
		var index = Random.Range(0, landSounds.Length);
        _audio.PlayOneShot(landSounds[index]);
        glblState.playerObject.CameraShake(new Vector3(0.1f,0.1f,0), new Vector3(0,0,0), 0.5f);
		
	}

	virtual public void Start () {
		_audio = this.audio;
		glblState = GlobalState.GetInstance();
	}
}
