/*
 * On finger-up, sends the assigned waypoint follower toward the waypoint at waypointIndex.
 */
using UnityEngine;

[System.Serializable]
public class MoveToWaypointOnFingerUp : MonoBehaviour{
	// Public Fields
	public int waypointIndex ;
	public Waypoints waypointFollower ;
	public MoveToWaypointOnFingerUp () 
	{
	}
	
	public virtual   void  OnFingerUp (){
		// The coroutine is started on the follower, so it keeps running even if this button is
		// deactivated.
		waypointFollower.StartCoroutine_Auto(waypointFollower.MoveToWaypoint(waypointIndex)) ;
	}
	
	public virtual   void  Main (){
	}
	
}
