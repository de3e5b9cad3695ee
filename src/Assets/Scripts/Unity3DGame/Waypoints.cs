/*
 * Moves this object's local position through the waypoints' local positions in order, each leg
 * taking timeToTravel seconds with smooth or linear easing. On enable it can snap to the first
 * waypoint and, after a delay, travel on from the second. isMoving stays true while a move runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Waypoints : MonoBehaviour {
    [HideInInspector]
    public bool isMoving = false;
    /// <summary>
    /// Each MoveToPos call bumps this count; an older move that sees a newer count stops, so the
    /// latest move wins.
    /// </summary>
    private int moveCount = 0;
    private Transform _transform;
    public float timeToTravel = 0.15f;
    public Transform[] waypoints;
    public bool startAtFirstWaypoint = true;
    public bool moveToSecondWaypointOnStart = true;
    public float yieldOnStartTime = 0;
    public bool moveSmooth = true;
	public virtual IEnumerator MoveToWaypoint(int index) {
		for (; index < waypoints.Length; ++index) {
			var waypoint = waypoints[index];
			yield return StartCoroutine(MoveToPos(waypoint.localPosition, timeToTravel));
		}
	}
	public virtual IEnumerator MoveToPos(Vector3 end, float timeToTravel){
        isMoving = true;
        ++moveCount;
        var myMoveCount = moveCount;
        var startTime = Time.time;
        var start = transform.localPosition;
        for (;;) {
            if (moveCount != myMoveCount) { yield break; }
			// Elapsed share of the leg: 0.075 s into 0.15 s gives 0.5. Clamping makes the last
			// frame land exactly on end.
			var t = Mathf.Clamp((Time.time - startTime) / timeToTravel, 0f, 1f);
            Vector3 p;
            if (moveSmooth) {
                p.x = Mathf.SmoothStep(start.x, end.x, t);
                p.y = Mathf.SmoothStep(start.y, end.y, t);
                p.z = Mathf.SmoothStep(start.z, end.z, t);
            } else {
                p.x = Mathf.Lerp(start.x, end.x, t);
                p.y = Mathf.Lerp(start.y, end.y, t);
                p.z = Mathf.Lerp(start.z, end.z, t);
            }
            _transform.localPosition = p;
			if (t >= 1) { break; }
			yield return null;
		}
        isMoving = false;
	}
	public virtual IEnumerator DoInitialMove() {
        yield return new WaitForSeconds(yieldOnStartTime);
        // Starts at index 1 because index 0 is where OnEnable may have placed it.
        yield return StartCoroutine(MoveToWaypoint(1));
	}
	public virtual void OnEnable() {
        if (startAtFirstWaypoint && waypoints.Length > 0) {
            _transform.localPosition = waypoints[0].localPosition;
        }
        if (moveToSecondWaypointOnStart) { StartCoroutine(DoInitialMove()); }
	}
	public virtual void Awake() {
        _transform = transform;
    }
}
