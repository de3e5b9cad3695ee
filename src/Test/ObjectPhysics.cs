/*
 * Drives a road cone that scrolls toward +z at the player's speed until something enters its
 * trigger. On a hit it becomes a solid rigidbody, is knocked away with random impulses, plays an
 * impact sound and bounces along the ground in FixedUpdate until a timer or a z limit deactivates
 * it. Restart returns it to the untouched trigger state for reuse. While slalom is allowed, Update
 * reports once which side the player passed on.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[Serializable]
public class ObjectPhysics : MonoBehaviour
{
	private bool allowPhysics;
	private playerScript plyr;
	public AudioClip[] impactSnd;
	public float deactivateOnPosZ = 15.0f;
	public float coneCheckZ; 
	public float deactivateSecondsAfterCollision = 5.0f;
	public ConeHandler coneHandler;
	
	[HideInInspector]
	public float slalomValue;
	
	public ConeOrientation curConeOrientation;
	
	public ConeType coneType;
	
	private bool allowSlalom;
	
	private Transform _transform;
	private Rigidbody _rigidbody;
	private Collider _collider;
	private AudioSource audioSource;
	
	private float timeToStart;
	private float deactivateTime;
	private bool onGround;
	private bool canPlayImpact = true;
	private bool didCollide;
	
	private int startLayer;
	
	private int impactSndIndex;
	private float impactPitch;
	private float groundCenter;
	
	private bool checkConePosition;
	private bool passedCone;
	private float playerPosZ;
	
	/// <summary>
	/// This runs once per hit until Restart clears didCollide. It turns the trigger into a solid
	/// body on layer 13 and pushes it up, back and sideways by 3 to 8 units, with the sign set by a
	/// 0-99 roll above 50.
	/// </summary>
	public virtual void OnTriggerEnter()
	{
		if(didCollide)
		{
			return;
		}

		plyr.ResetSlalomBonus();
		
		allowSlalom = false;
		checkConePosition = false;

		didCollide = true;
		_collider.isTrigger = false;
		gameObject.layer = 13;
		_rigidbody = (Rigidbody)(gameObject.AddComponent(typeof(Rigidbody)));
		_rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		float slideAmt = UnityEngine.Random.Range(3.0f, 8.0f);
		int dir = UnityEngine.Random.Range(0, 100);
		if(dir > 50)
			slideAmt*= -1;
		_rigidbody.AddForce(new Vector3(slideAmt, UnityEngine.Random.Range(8.0f, 10.0f),UnityEngine.Random.Range(-2.0f, -3.0f)), ForceMode.Impulse);
		_rigidbody.AddTorque(new Vector3(UnityEngine.Random.Range(-5,5),UnityEngine.Random.Range(-5,5),UnityEngine.Random.Range(-5,5)), ForceMode.Impulse);
		
		if(impactSnd.Length > 0)
		{
			impactSndIndex = UnityEngine.Random.Range(0, impactSnd.Length);
			impactPitch = UnityEngine.Random.Range(1.0f, 1.5f);
			audio.pitch = impactPitch;
			audio.PlayOneShot(impactSnd[impactSndIndex]);
		}
		
		allowPhysics = true;
		// FixedUpdate ignores the body for 0.5 s, so the launch impulse acts before ground checks
		// begin.
		timeToStart = Time.time + 0.5f;
		deactivateTime = Time.time + deactivateSecondsAfterCollision;
	}
	
	public virtual void AllowSlalom()
	{
		allowSlalom = true;
	}
	
	public virtual void DeactivateSlalom()
	{
		allowSlalom = false;
	}

	public virtual void Start()
	{
		coneHandler = GameObject.FindWithTag("ConeHandler").GetComponent(typeof(ConeHandler)) as ConeHandler;
		CheckConeType();
	}
	
	public virtual void CheckConeType()
	{
		coneType = transform.GetComponent(typeof(ConeType)) as  ConeType;
		
		if(coneType == null)
		{
			return;
		}
		
		if(coneType != null && (coneType.curConeType == GameConeType.Red || coneType.curConeType == GameConeType.Orange))
			checkConePosition = true;
	}
	
	/// <summary>
	/// Restores the pre-hit state: trigger collider, original layer, no rigidbody and cleared
	/// physics timers.
	/// </summary>
	public virtual void Restart()
	{
		CheckConeType();
		
		gameObject.layer = startLayer;
		
		didCollide = false;
		_collider.isTrigger = true;
		if(_rigidbody)
			UnityEngine.Object.Destroy(_rigidbody);
		allowPhysics = false;
		timeToStart = 0;
		deactivateTime = 0;
		canPlayImpact = true;
		onGround = false;
		passedCone = false;
	}

	public virtual void Awake()
	{
		_transform = transform;
		_collider = collider;
		startLayer = gameObject.layer;
		plyr = GlobalState.GetInstance().playerObject;
		// The position is zeroed before groundCenter is taken. For example, a bounds center of (0,
		// 0.4, 0) gives a max of 0.4, plus 0.15 = 0.55.
		_transform.position = Vector3.zero;
		
		groundCenter = (Mathf.Max( Mathf.Max(collider.bounds.center.y, collider.bounds.center.x), collider.bounds.center.z ) + 0.15f);
	}
	
	public virtual void FixedUpdate()
	{

		if(!allowPhysics)
		{
			return;
		}
		
		if(Time.time < timeToStart)
		{
			return;
		}
		if(Time.time >= deactivateTime)
		{
			gameObject.SetActiveRecursively(false);
		}
		
		impactSndIndex = UnityEngine.Random.Range(0, impactSnd.Length);
		// Ground contact means the collider center has dropped to the height recorded in Awake.
		// The first contact plays one impact sound, bounces the cone up by 80% of its fall speed
		// and forward by the player's speed, then pauses checks for 0.25 s. Staying on the ground
		// keeps pushing it forward.
		if(_collider.bounds.center.y <= groundCenter)
		{
			if(!onGround)
			{
				if(canPlayImpact && impactSnd.Length > 0)
				{
					impactPitch = UnityEngine.Random.Range(1.0f, 1.5f);
					audio.pitch = impactPitch;
					audio.PlayOneShot(impactSnd[impactSndIndex]);
					canPlayImpact = false;
				}
				
				onGround = true;
				_rigidbody.AddForce(new Vector3(0, Mathf.Abs(_rigidbody.velocity.y*0.8f), plyr.playerSpeed*0.15f), ForceMode.Impulse);
				_rigidbody.AddTorque(new Vector3(plyr.playerSpeed*0.15f, plyr.playerSpeed*0.15f, plyr.playerSpeed*0.15f), ForceMode.Impulse);
				timeToStart = Time.time + 0.25f;
			}
			else
			{
				_rigidbody.AddForce(new Vector3( 0,0, plyr.playerSpeed*0.05f), ForceMode.Impulse);
			}
		}
		else
		{
			onGround = false;
			if(_transform.position.y > 4)
			{	
				canPlayImpact = true;
			}
		}
	}
	
	public virtual void Update()
	{
		// This holds this object's own z, not the player's.
		playerPosZ = _transform.position.z;
		
		if(allowSlalom && !passedCone)
		{
			float coneMinZ = collider.bounds.min.z;
			// A pass counts once the cone's rear edge reaches the player's rear position while the
			// player is alive. A player at larger x passes on the Left.
			if(coneMinZ >= plyr.playerRearPos && plyr.isAlive)
			{
				if(plyr._transform.position.x > _transform.position.x)
				{
					passedCone = true; //don't allow the player to pass the cone again to get multiple bonuses
					plyr.CheckSlalomObject(CarPassSide.Left, _transform.position, slalomValue);
				}
				else
				{
					passedCone = true; //don't allow the player to pass the cone again to get multiple bonuses
					plyr.CheckSlalomObject(CarPassSide.Right, _transform.position, slalomValue);
				}
			}
		}
		
		// For red or orange cones, this reports to the handler once, when the cone reaches
		// coneCheckZ.
		if(checkConePosition && (playerPosZ >= coneCheckZ))
		{
			checkConePosition = false;
			if(coneHandler != null)
				coneHandler.CheckAndSortConePositions(_transform.position,curConeOrientation,coneType.curConeType);
		}
		
		if(playerPosZ >= 3 && !didCollide)
		{
			coneHandler.playerObject.ResetConeBonus();
		}

		if(playerPosZ >= deactivateOnPosZ)
		{
			gameObject.SetActiveRecursively(false);
		}
		
		// Until it is hit, the cone is moved by hand each frame. After a hit the rigidbody moves
		// it instead.
		if(!allowPhysics)
		{
			float newZ = _transform.position.z + plyr.playerSpeed*Time.deltaTime;
			Vector3 newPosition = _transform.position;
			newPosition.z = newZ;
			_transform.position = newPosition;
		}		
	}

	public virtual void Main()
	{
	}
}
