/*
 * Makes a set of Button components act as radio buttons: the selected one is sent OnRadioSelect
 * and keeps its children active, while every other one is sent OnRadioUnselect and has its
 * children hidden. Awake gives each button a back-reference to this controller. Enabling this
 * object, or receiving OnRadioSelect when it is a nested group, shows this object's children and
 * reselects the last choice or the default index. Disabling, or receiving OnRadioUnselect, hides
 * the children and unselects every button. curSelection carries the choice across these cycles.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class RadioButtonController : MonoBehaviour
{
	public Button[] buttons;

	public int defaultButtonIndex;

	public bool deactivateChildren;

	/// <summary>
	/// Set in Awake so that only the first ActivateButtons after it waits 0.1 s before showing
	/// children and selecting.
	/// </summary>
	private bool firstActivation;

	private Button curSelection;

	public RadioButtonController()
	{
		deactivateChildren = true;
	}

	public virtual void Awake()
	{
		int i = 0;
		Button[] radioButtons = buttons;
		int count = radioButtons.Length;
		for (; i < count; i++)
		{
			// Each entry must be non-null here; the back-reference and radio flag are what the
			// buttons carry for this controller.
			radioButtons[i].radioButtonController = this;
			radioButtons[i].radioButton = true;
		}
		firstActivation = true;
	}

	public virtual void ResetVariableButtons(int curButtonAmount, GameObject buttonParentObject)
	{
		// Replaces the array with children found by name, e.g. a count of 3 finds LevelObject0,
		// LevelObject1 and LevelObject2.
		buttons = new Button[curButtonAmount];
		for (int i = 0; i < curButtonAmount; i++)
		{
			Button button = buttonParentObject.transform.Find(RuntimeServices.op_Addition("LevelObject", i)).GetComponent(typeof(Button)) as Button;
			buttons[i] = button;
		}
	}


	public virtual void Main()
	{
	}

	public virtual System.Collections.IEnumerator ActivateButtons()
	{
		if (firstActivation)
		{
			firstActivation = false;
			yield return new WaitForSeconds(0.1f);
		}
		System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(gameObject.transform);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)RuntimeServices.Coerce(enumerator.Current, typeof(Transform));
			child.gameObject.active = true;
			UnityRuntimeServices.Update(enumerator, child);
		}
		// Unity object truthiness sends an unset or destroyed selection to the default index.
		if (curSelection)
		{
			SelectRadioButton(curSelection);
		}
		else
		{
			SelectRadioButton(defaultButtonIndex);
		}
	}

	public virtual void DeactivateButtons()
	{
		System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(gameObject.transform);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)RuntimeServices.Coerce(enumerator.Current, typeof(Transform));
			child.gameObject.active = false;
			UnityRuntimeServices.Update(enumerator, child);
		}
		// -1 matches no index, so every button is unselected.
		UnselectRadioButtons(-1);
	}

	public virtual void OnEnable()
	{
		Button button = gameObject.GetComponent(typeof(Button)) as Button;
		// When this object is itself a radio button, enabling does nothing; activation waits for
		// its own controller to send OnRadioSelect.
		if (button)
		{
			if (button.radioButton)
			{
				return;
			}
		}
		StartCoroutine_Auto(ActivateButtons());
	}

	public virtual void OnDisable()
	{
		DeactivateButtons();
	}

	public virtual void OnRadioSelect()
	{
		StartCoroutine_Auto(ActivateButtons());
	}

	public virtual void OnRadioUnselect()
	{
		DeactivateButtons();
	}

	public virtual void ActivateRadioChildren(GameObject buttonObject, bool activate)
	{
		// With deactivateChildren off, selection changes only send messages and leave children as
		// they are.
		if (!deactivateChildren)
		{
			return;
		}
		System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(buttonObject.transform);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)RuntimeServices.Coerce(enumerator.Current, typeof(Transform));
			child.gameObject.active = activate;
			UnityRuntimeServices.Update(enumerator, child);
		}
	}

	public virtual void UnselectRadioButtons(int ignoreIndex)
	{
		for (int i = 0; i < UnityScript.Lang.Extensions.get_length(buttons); i++)
		{
			if (i != ignoreIndex)
			{
				if (buttons[i] != null)
				{
					buttons[i].gameObject.SendMessage("OnRadioUnselect", null, SendMessageOptions.DontRequireReceiver);
					ActivateRadioChildren(buttons[i].gameObject, false);
				}
			}
		}
	}

	/// <summary>
	/// Matches by reference; a button not in the array selects nothing.
	/// </summary>
	public virtual void SelectRadioButton(Button btn)
	{
		for (int i = 0; i < UnityScript.Lang.Extensions.get_length(buttons); i++)
		{
			if (buttons[i] == btn)
			{
				SelectRadioButton(i);
				break;
			}
		}
	}

	public virtual void SelectRadioButton(int buttonIndex)
	{
		// The choice is recorded first, then the others are cleared before this one is selected,
		// so its children stay active. An index outside the array throws.
		curSelection = buttons[buttonIndex];
		UnselectRadioButtons(buttonIndex);
		buttons[buttonIndex].gameObject.SendMessage("OnRadioSelect");
		ActivateRadioChildren(buttons[buttonIndex].gameObject, true);
	}
}
