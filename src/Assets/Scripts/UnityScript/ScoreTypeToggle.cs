/*
 * Cycles the score type shown by the StatWindow singleton and labels its TextMesh with the
 * matching scoreTypeNames entry. OnEnable syncs index from the window when one exists, and each
 * tap advances index, wrapping to 0 after the last name, then passes it to SetScoreType.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
[Serializable]
public class ScoreTypeToggle : MonoBehaviour
{
	private int index;

	private TextMesh textMesh;

	public virtual void Awake()
	{
		textMesh = GetComponent(typeof(TextMesh)) as TextMesh;
		textMesh.text = StatWindow.scoreTypeNames[0];
	}

	public virtual void OnEnable()
	{
		if (!StatWindow.GetInstance())
		{
			return;
		}
		index = StatWindow.GetInstance().GetScoreType();
		textMesh.text = StatWindow.scoreTypeNames[index];
	}

	public virtual void OnFingerUp()
	{
		index++;
		if (index >= StatWindow.scoreTypeNames.Length)
		{
			index = 0;
		}
		textMesh.text = StatWindow.scoreTypeNames[index];
		StatWindow.GetInstance().SetScoreType(index);
	}

	public new virtual void Main()
	{
	}

}
