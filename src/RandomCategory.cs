/*
 * Eight random categories, then NumCategories, whose value 8 equals that count.
 */
using UnityEngine;

public enum RandomCategory {
	Gifts,
	Vocals,
	JumpVocals,
	LandedVocals,
	GiftPickupVocals,
	PulledOverVocals,
	Scenarios,
	Cops,
	NumCategories
}
