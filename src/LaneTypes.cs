/*
 * Lane kinds None, Hazard and Bonus, valued 0 to 2 in order.
 */
using UnityEngine;

public enum LaneTypes {
	None,
	Hazard,
	Bonus
}
