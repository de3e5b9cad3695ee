/*
 * Five car names, from Sedan at 0 through Semi at 4.
 */
using UnityEngine;

public enum CarName {
	Sedan,
	Tahoe,
	Mustang,
	Lotus,
	Semi
}
