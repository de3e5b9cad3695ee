/*
 * Pairs the left and right gift objects for one gift type.
 */
using UnityEngine;
[System.Serializable]
public class GiftStruct {
	public GameObject leftGift;
	public GameObject rightGift;
}
