/*
 * Makes a text label act as a Facebook connect or log-out toggle. The label is refreshed every
 * frame from the connection state.
 */
using UnityEngine;

[System.Serializable]
public class ConnectFacebook : MonoBehaviour {
    private bool isConnected;
    private bool didLogIn;
    private TextMesh textMesh;

    public virtual void Update() {
        isConnected=Facebook.IsConnected();
        if ((!isConnected && didLogIn)||isConnected) textMesh.text="Log Out";
        else textMesh.text="Connect";
    }

    public virtual void Start() {
        textMesh=GetComponent(typeof(TextMesh)) as TextMesh;
    }

    public virtual void OnFingerUp() {
        // The button's action comes from the label text, so the label must match the "Log Out"
        // string exactly.
        if (textMesh.text=="Log Out") Facebook.Disconnect();
        else Facebook.Connect(false);
    }

}
