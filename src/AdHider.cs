/*
 * Destroys its own object seven seconds after Start, first hiding the ad only if Admob's last
 * cycle update is over 11 frames away.
 */
using UnityEngine;

[System.Serializable]
public class AdHider : MonoBehaviour {

	public float createTime;
	public float destroyTime;
	
	public virtual void Start () {
		createTime = Time.time;
		destroyTime = createTime + 7.0f;
	}
		
	public virtual void Update () {
		if( Time.time > destroyTime ) {
			if( Mathf.Abs(Time.frameCount - Admob.lastCycleUpdateFrame) > 11 )
				Admob.HideAd();
			Destroy(gameObject);
		}
	}
}
