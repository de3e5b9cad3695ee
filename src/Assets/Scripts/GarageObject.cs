/*
 * Slides this object up or down with the ScrollY coroutine. On the first ScrollUp it additively
 * loads the "Garage" scene and moves the object tagged GarageContent under this transform. It then
 * activates the bike inventory with the game mode chosen by SetGameMode.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GarageObject : MonoBehaviour {

	public Renderer garageButtonRenderer;
	public ScrollTextUi mainMenu;
	public GameObject storyMapObject;
	public BikeInventoryController inv;
	/// <summary>
	/// Set before the load yields, so a second ScrollUp during loading does not load the scene
	/// again.
	/// </summary>
	private bool hasLoadedContent = false;
	public GameMode gameMode;
	public virtual IEnumerator ScrollY(float start, float end, float duration, bool smooth) {
		var startTime = Time.time;
		for (;;) {
			// Normalised progress, e.g. with duration 0.15 it reaches 0.5 after 0.075 s.
			var t = Mathf.Clamp((Time.time - startTime) / duration, 0, 1);
			if (smooth) {
				var newY = Mathf.SmoothStep(start, end, t);
    			transform.localPosition = transform.localPosition.WithY(newY);
			} else {
				var newY = Mathf.Lerp(start, end, t);
    			transform.localPosition = transform.localPosition.WithY(newY);
			}
			// The loop exits only after a frame where t reached 1, so the final position is
			// exactly end.
			if (t >= 1) { break; }
			yield return null;
		}
	}
	public virtual void SetGameMode(float mode) {
		// Any value of 1 or more selects Survival, anything lower selects Story.
		if (mode >= 1) gameMode = GameMode.Survival;
		else gameMode = GameMode.Story;
	}
	public virtual IEnumerator ScrollUp() {
		StartCoroutine(ScrollY(transform.localPosition.y, transform.localPosition.y + 0.35f, 0.15f, true));
		mainMenu.ScrollUp();
		if (!hasLoadedContent) {
			IOSUtils.ShowActivityIndicator(true);
			hasLoadedContent = true;
			yield return Application.LoadLevelAdditiveAsync("Garage");
			var content = GameObject.FindGameObjectWithTag("GarageContent");
			content.transform.parent = transform;
			content.transform.localPosition = Vector3.zero;
			content.transform.localRotation = Quaternion.identity;
			IOSUtils.HideActivityIndicator();
		}
		// Looked up lazily by tag, once the garage content has been loaded.
		if (inv == null) inv = (BikeInventoryController) GameObject.FindGameObjectWithTag("BikeInventory").GetComponent(typeof(BikeInventoryController));
		inv.ActivateGarage();
		inv.SetCurrentGameMode(gameMode);
	}
	public virtual void ScrollDown(float scrollAmount) {
		StartCoroutine(ScrollY(transform.localPosition.y, transform.localPosition.y - scrollAmount, 0.15f, true));
	}
}
