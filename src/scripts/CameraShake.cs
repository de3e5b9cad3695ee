/*
 * Serializable data holders for camera shake settings, a running shake's timing and offsets, and a
 * zoom's start and end values with timing.
 */
using UnityEngine;


[System.Serializable]
public class CameraShakeParams {
	public float posMagnitude;
	/// <summary>
	/// By default only x and y have a range; z is zero.
	/// </summary>
	public Vector3 positionRange = new Vector3(.1f, .1f, 0f);
	public float angleMagnitude;
	public Vector3 angleRange = new Vector3(0, 0, 0f);
	public float duration = 1.0f;
}

[System.Serializable]
public class CameraShakeState {
	/// <summary>
	/// The @ prefix lets the C# keyword params be used as a field name.
	/// </summary>
	public CameraShakeParams @params;
	public float startTime;
	public float endTime;
	public Vector3 posOffset;
	public Vector3 angleOffset;
}

[System.Serializable]
public class CameraZoomState {
	public float startValue;
	public float endValue;
	public float duration = 1;
	public float startTime;
	public float endTime;
}
