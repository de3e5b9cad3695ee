/*
 * Lists four bike categories, numbered 0 to 3 in declared order.
 */
using UnityEngine;

public enum BikeClass {
	Cruisers,
	Sportbikes,
	OldSchool,
	Novelty
}
