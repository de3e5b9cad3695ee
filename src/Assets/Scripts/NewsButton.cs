/*
 * Downloads news text for the device type and flags it as unread when it differs from the copy
 * stored in PlayerPrefs. While the news is unread the button wiggles every three seconds. A tap
 * stores the URL and a ShowWebView flag in PlayerPrefs and marks the news as read.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NewsButton : MonoBehaviour
{

	private string newsUrlIPad = "http://www.studio.example/LaneSplitter/ingamenews_ipad_2_0.html";
	private string newsUrlIPhone = "http://www.studio.example/LaneSplitter/ingamenews_iphone_2_0.html";

	private bool newsShowing = false;
	private Vector3 origPosition;
	private TextMesh textMesh;
	private float nextWiggleTime;
	private bool hasReadNews = true;
	private string newsUrl = string.Empty;

	virtual public IEnumerator Start ()
	{
		textMesh = (TextMesh)GetComponent(typeof(TextMesh));

		// The saved read state covers the case where the download fails and the method exits
		// early.
		hasReadNews = (PlayerPrefs.GetInt("HasReadNews", 0) == 1 ? true : false);
		
		// Only an exact "iPad" model string chooses the iPad page; every other device gets the
		// iPhone page.
		if (SystemInfo.deviceModel == "iPad") {
			newsUrl = newsUrlIPad;
		}
		else {
			newsUrl = newsUrlIPhone;
		}
		
		WWW w = new WWW(newsUrl);
		yield return w;
		
		if (!string.IsNullOrEmpty(w.error)) {
			yield break;
		}

		print("Downloaded news\n");
		
		// Compare with the old text to see if this is truly new news
		if (PlayerPrefs.GetString("GameNews", string.Empty) != w.text) {
			PlayerPrefs.SetString("GameNews", w.text);
			PlayerPrefs.SetInt("HasReadNews", 0);
			hasReadNews = false;
		}
	}

	virtual public void Update ()
	{
		if (!hasReadNews && PlayerPrefs.HasKey("GameNews")) {
			// Does not run every frame
			if (Time.time >= nextWiggleTime) {
				StartCoroutine(GarletecUtils.Wiggle(this.transform));
				nextWiggleTime = Time.time + 3.0F;
			}
		}
	}

	virtual public void OnFingerUp ()
	{
		// These keys hand the URL and a show request to whatever reads PlayerPrefs.
		PlayerPrefs.SetString("WebViewURL", newsUrl);
		PlayerPrefs.SetInt("ShowWebView", 1);
		newsShowing = true;
		PlayerPrefs.SetInt("HasReadNews", 1);
		hasReadNews = true;
	}
}
