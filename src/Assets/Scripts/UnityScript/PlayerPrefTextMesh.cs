/*
 * Shows a PlayerPrefs value as this object's TextMesh text, between a prefix and a suffix, and
 * reads it again every frame.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
[Serializable]
public class PlayerPrefTextMesh : MonoBehaviour
{
	public string playerPrefKey;

	public PlayerPrefType playerPrefType;

	public string prefix;

	public string suffix;

	public int defaultInt;

	public string defaultString;

	private TextMesh textMesh;

	public virtual void Awake()
	{
		textMesh = (TextMesh)GetComponent(typeof(TextMesh));
	}

	public virtual void Update()
	{
		// A missing key falls back to the matching default, and any other type leaves the text
		// unchanged; for example, prefix "Lv ", stored 3 and suffix "!" give "Lv 3!".
		switch (playerPrefType)
		{
			case PlayerPrefType.Int:
				textMesh.text = string.Format("{0}{1}{2}", prefix, PlayerPrefs.GetInt(playerPrefKey, defaultInt), suffix);
				return;
			case PlayerPrefType.String:
				textMesh.text = string.Format("{0}{1}{2}", prefix, PlayerPrefs.GetString(playerPrefKey, defaultString), suffix);
				return;
		}
	}

	public new virtual void Main()
	{
	}

}
