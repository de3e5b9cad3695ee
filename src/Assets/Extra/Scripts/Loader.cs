/*
 * Boot scene: it registers the purchase handler, shows an activity indicator, waits one frame,
 * starts Game Center and loads scene 1.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Loader : MonoBehaviour
{
	virtual public IEnumerator Start ()
	{
        AppStore.InitWithProductHandler("LaneSplitterPurchases");
        IOSUtils.ShowActivityIndicator(true);
        yield return null;
        GameCenter.Start();
        Application.LoadLevel(1);
	}
	virtual public void Update()
	{
        // Escape, which is the Back key on some platforms, quits the app.
        if(Input.GetKey(KeyCode.Escape))
            Application.Quit();
	}
}
