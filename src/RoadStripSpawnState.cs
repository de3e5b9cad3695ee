/*
 * Road strip spawn states: RoadSequenceIndex is 0 and Tunnel is 1.
 */
using UnityEngine;

public enum RoadStripSpawnState {
	RoadSequenceIndex,
	Tunnel
}
