/*
 * Serializable name and score pair that starts with the name "Player" and an empty score.
 */
using System;

[Serializable]
public class PlayerScore
{
	public string playerName;

	public string score;

	public PlayerScore()
	{
		playerName = "Player";
		score = string.Empty;
	}

}
