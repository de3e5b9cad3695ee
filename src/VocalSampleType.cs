/*
 * Vocal sample types, from None at 0 through NailDeathVocals at 6.
 */
using UnityEngine;

public enum VocalSampleType {
	None,
	GiftPickup,
	Jump,
	Land,
	PulledOver,
	NailWarningVocals,
	NailDeathVocals
}
