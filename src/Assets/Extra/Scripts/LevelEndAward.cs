/*
 * Shows an award of 0–3 coins by switching each of the child objects BonusObj0–BonusObj2 to the on
 * or off material.
 */
using UnityEngine;

[System.Serializable]
public class LevelEndAward : MonoBehaviour
{
	public Material coinOnMaterial;
	public Material coinOffMaterial;

	virtual public void SetCurrentAward (int awardAmount)
	{
		for (int i = 0; i < 3; i++)
		{ 
			Transform nodeIcon = this.transform.Find("BonusObj"+i);		
			nodeIcon.gameObject.SetActiveRecursively(true);
			
			// Example: awardAmount 2 lights i=0 and i=1 and leaves i=2 off.
			if (awardAmount - 1 >= i)
			{
				
				nodeIcon.gameObject.renderer.material = coinOnMaterial;
			}
			else
			{
				
				nodeIcon.gameObject.renderer.material = coinOffMaterial;
			}
		}//for
	}
}
