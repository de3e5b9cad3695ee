/*
 * Serializable pair of a player's name and score, with the score starting at zero.
 */
using UnityEngine;

[System.Serializable]
public class LocalScore {
	
	public int score = 0;
	public string playerName;
}
