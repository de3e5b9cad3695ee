/*
 * When a finger is lifted, it first sets trafficDirector active only if this object is named
 * "GarageArrowClose", and inactive otherwise. It then sends each functionName[i] with
 * functionValue[i] to one target per index. Targets are found by tag or taken from the assigned
 * objects.
 */
using UnityEngine;
 
// This script with call functions on the game object specified in the Editor without worrying
//about missing game objects that are supposed to exist accross levels.
[System.Serializable]
public class ArrowButton : MonoBehaviour {
    public GameObject[] gameObjectToCallFunction;
    public bool useTag = false;
    public string[] tagNames;
    public string[] functionName;
    public float[] functionValue;
    public GameObject trafficDirector;
 
    public virtual void OnFingerUp () {
    	if (trafficDirector)
    	{
			if (gameObject.name == "GarageArrowClose")
				trafficDirector.active = true;
			else
				trafficDirector.active = false;
		}
        if (useTag)
        {
            // The three arrays are paired by index and must all be the same length. With two tags
            // and one function name, nothing is sent.
            if (tagNames.Length > 0 && functionName.Length == tagNames.Length && functionValue.Length == tagNames.Length)
            {
                for (int i = 0; i < tagNames.Length; i ++)
                {
                    // Only one object per tag is found. The broadcast reaches that object and its
                    // children, and targets without the method are skipped.
                    GameObject taggedObject = GameObject.FindWithTag(tagNames[i]);
                    if (taggedObject)
                        taggedObject.BroadcastMessage(functionName[i], functionValue[i], SendMessageOptions.DontRequireReceiver);
                }
            }
        } else 
        {
            if (gameObjectToCallFunction.Length > 0 && functionName.Length == gameObjectToCallFunction.Length && functionValue.Length == gameObjectToCallFunction.Length)
            {
                for (int i = 0; i < gameObjectToCallFunction.Length; i ++)
                {
                    // Empty or destroyed entries are skipped, so unloaded objects cause no error.
                    if (gameObjectToCallFunction[i])
                        gameObjectToCallFunction[i].BroadcastMessage(functionName[i], functionValue[i], SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
