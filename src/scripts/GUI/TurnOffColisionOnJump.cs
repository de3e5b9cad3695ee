/*
 * Each time the object is enabled, the collision object moves 1000 units off on every local axis
 * for half a second, then returns to its local origin.
 */
using UnityEngine;

[System.Serializable]
public class TurnOffColisionOnJump : MonoBehaviour {
 
    public GameObject collisionObject;
    
    public void OnEnable() {
        StartCoroutine(CycleCollision());
    }
    
    public System.Collections.IEnumerator CycleCollision() {
        collisionObject.transform.localPosition = new Vector3(1000, 1000, 1000);
        
        yield return new WaitForSeconds(0.5f);
    
        collisionObject.transform.localPosition = Vector3.zero;
    }
}
