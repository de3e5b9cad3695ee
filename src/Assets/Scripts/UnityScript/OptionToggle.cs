/*
 * Shows and flips a yes/no setting kept in PlayerPrefs under the key in playerPref, stored as 1 or
 * 0, with a missing key read as onByDefault. Start caches the TextMesh that Refresh writes to, so
 * the other methods rely on Start having run first. Every change writes the pref, sends OptionOn
 * or OptionOff to this GameObject without requiring a receiver, then redraws the label.
 */
using System;
using UnityEngine;

[Serializable]
public class OptionToggle : MonoBehaviour
{
	public string playerPref;

	public string offString = "Off";

	public string onString = "On";

	public bool onByDefault = true;

	protected TextMesh textMesh;

	public virtual bool GetCurrentValue()
	{
		return PlayerPrefs.GetInt(playerPref, ((!onByDefault) ? 0 : 1)) != 0;
	}

	public virtual void Refresh()
	{
		if (!GetCurrentValue())
		{
			textMesh.text = offString;
			return;
		}
		textMesh.text = onString;
	}

	public virtual void Start()
	{
		textMesh = (TextMesh)GetComponent(typeof(TextMesh));
		Refresh();
	}

	public virtual void OnFingerUp()
	{
		SetValue(!GetCurrentValue());
	}
	public virtual void SetValue(bool newValue)
	{
		PlayerPrefs.SetInt(playerPref, ((!newValue) ? 0 : 1));
		if (newValue)
		{
			SendMessage("OptionOn", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			SendMessage("OptionOff", SendMessageOptions.DontRequireReceiver);
		}
		Refresh();
	}

	public virtual void RestoreOptionsDefaults(){
		bool currentValue;
		currentValue = GetCurrentValue();
		PlayerPrefs.SetInt(playerPref, ((!onByDefault) ? 0 : 1));
		// Listeners hear only about a real change: resetting an option that already holds its
		// default rewrites the pref but sends no message.
		if ((onByDefault != currentValue))
		{
			if (onByDefault)
			{
				SendMessage("OptionOn", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				SendMessage("OptionOff", SendMessageOptions.DontRequireReceiver);
			}
		}
		Refresh();
	}

	public new virtual void Main()
	{
	}

}
