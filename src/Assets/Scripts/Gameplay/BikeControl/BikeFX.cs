/*
 * Holds inspector references to a bike's exhaust, wheelie and overheat particle emitters.
 */
using UnityEngine;
 
[System.Serializable]
public class BikeFX : MonoBehaviour {
	public ParticleEmitter exhaustNormal;
	public ParticleEmitter exhaustWheelie;
	public ParticleEmitter overheatEffect;
}
