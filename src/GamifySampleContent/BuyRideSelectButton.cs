/*
 * Enlarges the button and plays a click while a finger is down, then restores its size and starts
 * the inventory's buy-or-select coroutine on release.
 */
using UnityEngine;

[System.Serializable]
public class BuyRideSelectButton : MonoBehaviour {
	
	public Vector3 initialScale;
	public BikeInventoryController bikeInventoryController;
	public AudioClip fingerDownSound;

	public Transform background;
	public GameObject bikeInventory;
	public AudioSource audioSource;
	

	// Use this for initialization
	public void Start () 
	{
		// Stored once so that press and release always scale from the starting size rather than
		// compounding.
		initialScale = transform.localScale;
		bikeInventory = GameObject.FindWithTag("BikeInventory");
		bikeInventoryController = bikeInventory.GetComponent(typeof(BikeInventoryController)) as BikeInventoryController;
		audioSource = bikeInventory.GetComponent(typeof(AudioSource)) as AudioSource;
	}
	
	public void OnFingerDown () 
	{	
		transform.localScale = initialScale * 1.25f;
		audioSource.PlayOneShot(fingerDownSound);
	}
	
	public void OnFingerUp () 
	{
		transform.localScale = initialScale;
		// The coroutine is started on the controller, so it belongs to that object rather than to
		// this button.
		if(bikeInventoryController != null)
			bikeInventoryController.StartCoroutine(bikeInventoryController.BuyOrSelectBike());
	}

	public void OnFingerOut () 
	{
		// Dragging the finger off only resets the size; nothing is bought or selected.
		transform.localScale = initialScale;
	}
	
	public void OnWillRenderObject () 
	{
	}
	
	public void Update () 
	{
	}
}
