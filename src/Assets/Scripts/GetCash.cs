/*
 * Finds the BikeInventory-tagged controller at start, then adds cash to it on each OnFingerUp.
 */
using UnityEngine;

[System.Serializable]
public class GetCash : MonoBehaviour
{

	public BikeInventoryController bikeInventoryController;

	virtual public void Start ()
	{
		bikeInventoryController = (BikeInventoryController)(GameObject.FindWithTag("BikeInventory").GetComponent(typeof(BikeInventoryController)));
	}

	virtual public void OnFingerUp ()
	{
		
		bikeInventoryController.AddCash();
	}

}
