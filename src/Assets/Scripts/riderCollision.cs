/*
 * After a quarter-second delay, while the rider is at or below height 1, this slows the player and
 * pushes and spins the rider; an impact sound plays on landing and is re-armed only once the rider
 * rises above height 4.
 */
using UnityEngine;
[System.Serializable]
public class riderCollision : MonoBehaviour {
	public AudioClip[] impactSnd;
	private Transform _transform;
	private Rigidbody _rigidbody;
	private bool crashed;
	private int lastCrashSoundTime = 0;
	private AudioSource audioSource;
	private playerScript plyr;
	private float timeToStart;
	private bool onGround;
	private bool canPlayImpact = true;
	public virtual void Start (){
		_transform = transform;
		_rigidbody = rigidbody;
		plyr = GlobalState.GetInstance().playerObject;
		timeToStart = Time.time+0.25f;
	}
	public virtual void FixedUpdate (){
		if (Time.time < timeToStart) return;
		var impactNum = Random.Range(0, impactSnd.Length);
		if (_transform.position.y <= 1f) {
			// Slows the player by 20 units per second, clamped at zero.
			plyr.playerSpeed -= Time.deltaTime*20;
			if (plyr.playerSpeed <= 0)
				plyr.playerSpeed = 0;
			if (!onGround) {
				if (canPlayImpact) {
					audio.PlayOneShot(impactSnd[impactNum]);
					canPlayImpact = false;
				}
				onGround = true;
				// The first grounded step gives a forward impulse of half the speed (speed 30
				// gives 15); later steps give 7.5 plus a torque of 4.5 on each axis.
				_rigidbody.AddForce(new Vector3(0, 0, plyr.playerSpeed*0.5f),ForceMode.Impulse);
			}
			else {
				_rigidbody.AddForce(new Vector3(0, 0, plyr.playerSpeed*0.25f),ForceMode.Impulse);
				_rigidbody.AddTorque(new Vector3((plyr.playerSpeed*0.15f), (plyr.playerSpeed*0.15f), (plyr.playerSpeed*0.15f)),ForceMode.Impulse);
			}
		}	
		else {
			onGround = false;
			if (_transform.position.y > 4f)
				canPlayImpact = true;
		}
	}
}
