/*
 * Adapts the menu in Awake: it keeps the second friends radio button with its label cleared, and
 * destroys the first one and the news and achievements buttons. Each frame, Escape sends
 * OnFingerUp to the current back button, or quits the app if there is none.
 */
using UnityEngine;
 
[System.Serializable]
public class AndroidMenuFixups : MonoBehaviour {
	public GameObject newsButton;
	public GameObject achievementsButton;
	public RadioButtonController friendsRBController;
	
	public virtual void Awake () {
		// Convert to FriendsAchievements radio button

		Button friendsButton = friendsRBController.buttons[1];
		TextMesh textMesh = friendsButton.GetComponent(typeof(TextMesh)) as TextMesh;
		textMesh.text = "";
		
		GameObject.Destroy(friendsRBController.buttons[0].gameObject);
		// The array is rebuilt with one entry so the controller no longer refers to the destroyed
		// button.
		friendsRBController.buttons = new Button[1];
		friendsRBController.buttons[0] = friendsButton;
	
		// hide buttons that are not supported on Android
		GameObject.Destroy(newsButton);
		GameObject.Destroy(achievementsButton);
	}
	
	public virtual void Start () {}
	
	public virtual void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (Button.currentBackButton) {
				Button.currentBackButton.gameObject.SendMessage("OnFingerUp");
			}
			else {
				Application.Quit ();
			}
		}
	}
}
