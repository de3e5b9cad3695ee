/*
 * When something enters its trigger, it reports its position and pointsValue to the car given by
 * SetCarBehavior, then unparents the grandparent object, moves it far away and deactivates it.
 * Disabling parks it the same way.
 */
using UnityEngine;

[System.Serializable]
public class GiftPickup : MonoBehaviour {

	private GameObject objectToDisable;
	private Transform _transform;
	private Collider _collider;
	private carBehavior _car;
	public int pointsValue = 0;
	public virtual void Awake() {
		_transform = transform;
		_collider = collider;
		// Assumes a parent and a grandparent exist; the grandparent is the object that gets
		// hidden.
		objectToDisable = _transform.parent.parent.gameObject;
	}
	public virtual void OnDisable() {
        objectToDisable.transform.parent = null;
        objectToDisable.transform.position = new Vector3(1000, 1000, 1000);
        objectToDisable.SetActiveRecursively(false);
    }
	public virtual void OnEnable() {
		_collider.isTrigger = true;
	}
	public virtual void SetCarBehavior(carBehavior cb) {
		_car = cb;
	}
	public virtual void OnTriggerEnter() {
		_car.GiftPickedUp(_transform.position, pointsValue);
		objectToDisable.transform.parent = null;
		objectToDisable.transform.position = new Vector3(1000, 1000, 1000);
		objectToDisable.SetActiveRecursively(false);
	}
}
