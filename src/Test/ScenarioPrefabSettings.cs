/*
 * Serializable set of scenario options with defaults: lane changing, lane speed, audio and slalom.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class ScenarioPrefabSettings
{
	public bool allowLaneChange = false;
	public bool useLaneSpeed = false;
	public float speed = 0;
	public bool useAudio = true;
	public bool disableSlalom = false;
}
