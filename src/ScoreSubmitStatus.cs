/*
 * Score submit statuses, from None at 0 through Success at 6.
 */
using UnityEngine;

public enum ScoreSubmitStatus {
	None,
	WaitingForSessionId,
	GotSessionId,
	ErrorGettingSessionId,
	Submitting,
	SubmitError,
	Success
}
