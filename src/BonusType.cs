/*
 * Ten bonus kinds; None comes last, so it holds value 9, not 0.
 */
using UnityEngine;

public enum BonusType {
	Car,
	Wheelie,
	Jump,
	JumpTrick,
	LandedJump,
	Slalom,
	BonusCone,
	HazardCone,
	Gift,
	None
}
