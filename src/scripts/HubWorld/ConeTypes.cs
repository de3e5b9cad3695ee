/*
 * Tints a cone by its type when enabled and, on a trigger entry, scores the cached player for that
 * type; None cones stay white and never score.
 */
using System;
using UnityEngine;


[Serializable]
public class ConeType : MonoBehaviour
{
    public GameConeType curConeType = GameConeType.Orange;
    public Color redColor;
    public Color greenColor;
    public float orangePointValue;
    public float redPointValue;
    public float greenPointValue;
    private playerScript plyr;

    void  OnEnable (){
        // Cached here for OnTriggerEnter, which returns early while it is null.
        plyr = (playerScript)GameObject.FindWithTag("Player").GetComponent(typeof(playerScript) );
        switch(curConeType){
        case GameConeType.None:
            renderer.material.color = new Color(1,1,1);
            return;
        // Orange resets to white like None; only Red and Green take the inspector colours.
        case GameConeType.Orange: renderer.material.color = new Color(1,1,1);
        break;
        case GameConeType.Red: 			renderer.material.color = redColor;
        break;
        case GameConeType.Green: 		renderer.material.color = greenColor;
        break;
        }
    }

    /// <summary>
    /// Point values are cast to int, truncating toward zero, so 2.9 scores 2.
    /// </summary>
    public virtual void  OnTriggerEnter (){
        if(plyr == null)
            return;
        switch(curConeType){
        case GameConeType.None: 		return;
        
        case GameConeType.Green:
        // Score appears two units along x from the cone.
        plyr.AddScore((int)greenPointValue, new Vector3(transform.position.x + 2, transform.position.y, transform.position.z), new Vector3(0,0.5f,0), BonusType.BonusCone);
        break;
        case GameConeType.Red: 	
        plyr.AddScore((int)redPointValue, new Vector3(transform.position.x + 2, transform.position.y, transform.position.z), new Vector3(0,0.5f,0), BonusType.HazardCone);
        break;
        case GameConeType.Orange:
        // Orange shares Red's hazard bonus type and differs only in its point value.
        plyr.AddScore((int)orangePointValue, new Vector3(transform.position.x + 2, transform.position.y, transform.position.z), new Vector3(0,0.5f,0), BonusType.HazardCone);
        break;	
        }
    }
}
