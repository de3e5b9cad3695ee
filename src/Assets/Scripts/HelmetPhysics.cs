/*
 * Lets a helmet drop as a trigger until its collider centre falls to height 1, then turns it into
 * a physics body knocked away with random impulses and a random impact sound. After a half-second
 * delay, FixedUpdate adds a bounce and a forward push scaled by player speed each time it reaches
 * the ground. It keeps nudging the helmet forward while it stays down. Restart removes the body
 * and resets the flags so the drop can run again.
 */
using UnityEngine;

[System.Serializable]
public class HelmetPhysics : MonoBehaviour
{
	public AudioClip[] impactSnd;
	public bool startPhysics;
	
	private bool allowPhysics;
	private Transform _transform;
	private Rigidbody _rigidbody;
	private Collider _collider;
	private playerScript plyr;
	private AudioSource audioSource;
	
	private float timeToStart;
	private bool onGround;
	private bool canPlayImpact = true;
	private int startLayer;
	private int impactSoundIndex;
	private float impactPitch;
	
	
	public virtual void Update() 
	{
		if(startPhysics)
		{
			if(_collider.bounds.center.y <= 1)
			{
				FirstCollision();
				startPhysics = false;
			}
		}
	}
	
	
	public virtual void FirstCollision()
	{
		_collider.isTrigger = false;
		gameObject.layer = 13;

		_rigidbody = gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
		_rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		
		float xForce = Random.Range(3F, 8F);
		int randNum = Random.Range(0, 100);
		// Values 51 to 99 make the sideways push negative, so 49 of the 100 values do.
		if(randNum > 50) xForce *= -1;
		_rigidbody.AddForce(xForce, Random.Range(8F, 10F), Random.Range(-2F, -3F), ForceMode.Impulse);
		// Integer overload, so each torque axis gets a whole number from -5 to 4.
		_rigidbody.AddTorque(Random.Range(-5, 5), Random.Range(-5, 5), Random.Range(-5, 5), ForceMode.Impulse);	

		if(impactSnd.Length > 0)
		{
			impactSoundIndex = Random.Range(0, impactSnd.Length);
		
			impactPitch = Random.Range(1.0f, 1.5f);
			audio.pitch = impactPitch;
			audio.PlayOneShot(impactSnd[impactSoundIndex]);
		}

		allowPhysics = true;
		timeToStart = Time.time + 0.5f;
	}
	
	
	public virtual void Restart()
	{
		gameObject.layer = startLayer;
		if(_rigidbody) Destroy(_rigidbody);
		allowPhysics = false;
		timeToStart = 0;
		canPlayImpact = true;
		onGround = false;
		startPhysics = false;
	}
	
	
	public virtual void Awake()
	{
		_transform = transform;
		_collider = collider;
		startLayer = gameObject.layer;
		plyr = GlobalState.GetInstance().playerObject;
		
		_transform.position = Vector3.zero;
	}
	
	
	public virtual void FixedUpdate() 
	{
		//If not true or time since collision is not far enough from original collision then dont apply forces
		if(!allowPhysics) return;
		if(Time.time < timeToStart) return;
		
		
		impactSoundIndex = Random.Range(0, impactSnd.Length);
		
		if(_collider.bounds.center.y <= 1)
		{
	
			//if we hit the ground for the first time then apply forces
			if(!onGround)
			{
				
				// The impact sound plays only if the helmet has risen above height 4 since the
				// last one, so small bounces stay silent.
				if(canPlayImpact && impactSnd.Length > 0)
				{
					impactPitch = Random.Range(1.0f, 1.5f);
					audio.pitch = impactPitch;
					audio.PlayOneShot(impactSnd[impactSoundIndex]);
					canPlayImpact = false;
				}
			
				onGround = true;
				// The upward impulse is 0.8 times the current vertical speed, plus a forward push
				// and spin of 0.15 times playerSpeed. The 0.25-second wait below skips ground
				// handling while the helmet bounces away.
				_rigidbody.AddForce(0, Mathf.Abs(_rigidbody.velocity.y * 0.8f), plyr.playerSpeed * 0.15f, ForceMode.Impulse);
				_rigidbody.AddTorque(plyr.playerSpeed * 0.15f, plyr.playerSpeed * 0.15f, plyr.playerSpeed * 0.15f, ForceMode.Impulse);
				timeToStart = Time.time + 0.25f;
			}
			//if we hit the ground after already having been on the ground, then keep pushing forward
			else
				_rigidbody.AddForce(0 , 0 , plyr.playerSpeed * 0.05f, ForceMode.Impulse);
		}
		else
		{
			onGround = false;
			
			if(_transform.position.y > 4)
				canPlayImpact = true;
		}
	}
}
