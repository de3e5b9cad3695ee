/*
 * Keeps separate left and right pools of gift objects; GetFreeGift picks a pool by side and
 * returns its first inactive object, or null.
 */
using UnityEngine;
[System.Serializable]
public class GiftType {
	public GiftStruct gifts;
	public int poolSize = 2;
	internal GameObject[] leftGiftPool;
	internal GameObject[] rightGiftPool;
	public virtual GameObject GetFreeGift(GiftSide side){
		switch (side) {
		case GiftSide.Left:
			foreach (var current in leftGiftPool) {
				if (!current.active)
					return current;
			}
			Debug.LogWarning(("Ran out of free gifts in pool for current character"));
			break;
		case GiftSide.Right:
			for (int index = 0; index < leftGiftPool.Length; index++) {
				if (!rightGiftPool[index].active)
					return rightGiftPool[index];
			}
			Debug.LogWarning(("Ran out of free gifts in pool for current character"));
			break;
		}
		// Also reached for a side value that matches neither case.
		return null;
	}
}
