/*
 * Holds an inspector-assigned reference to a head bone Transform.
 */
using UnityEngine;

[System.Serializable]
public class HeadFinder : MonoBehaviour
{
	public Transform headBone;
}
