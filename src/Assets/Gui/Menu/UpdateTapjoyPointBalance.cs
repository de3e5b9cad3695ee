/*
 * Writes the current Lane Splitter credit count into this object's TextMesh, refreshing it at most
 * every half second.
 */
using System;
using UnityEngine;

[Serializable]
public class UpdateTapjoyPointBalance : MonoBehaviour
{
	private TextMesh textMesh;

	private float nextUpdateTime;

	public virtual void Awake()
	{
		textMesh = gameObject.GetComponent(typeof(TextMesh)) as TextMesh;
	}

	public virtual void Update()
	{
		// nextUpdateTime starts at 0, so the first Update writes the text at once.
		if (!(Time.time < nextUpdateTime))
		{
			nextUpdateTime = Time.time + 0.5f;
			textMesh.text = string.Format("You have {0} Lane Splitter credits", AppStore.tapPoints);
		}
	}

	public virtual void Main()
	{
	}
}
