using UnityEngine;

[System.Serializable]
public class SetConeType : MonoBehaviour
{
	public GameConeType curConeType = GameConeType.Orange;
	
	// is it possible to make this enum get referenced properly in the UnityEditor?
	public ConeOrientation curConeOrientation;
	
	public float coneSlalomValue = 10;
	
	public float deactivateZ = 5;
}
