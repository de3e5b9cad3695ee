/*
 * Empty MonoBehaviour component whose Update and Main methods do nothing.
 */
using UnityEngine;

[System.Serializable]
public class FloatingText2D : MonoBehaviour{
	// Public Fields
	public FloatingText2D () 
	{
	}
	
	public virtual   void  Update (){
	}
	
	public virtual   void  Main (){
	}
	
}
