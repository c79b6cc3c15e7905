// Stands in for NGUI's UIInput: a text field holding its value; a change runs the onChange
// callbacks with UIInput.current set to the field, as NGUI does.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	// The field whose callbacks are running.
	public static UIInput current;

	// Called when the value changes (set in the scene, e.g. UIInputCheckIllegal.CheckIllegal).
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected string mValue = "";
	[SerializeField] protected string mDefaultText = "";

	public string value
	{
		get { return mValue; }
		set
		{
			if (mValue != value)
			{
				mValue = value;
				ExecuteOnChange();
			}
		}
	}

	// Older name of value.
	public string text
	{
		get { return value; }
		set { this.value = value; }
	}

	// Shown while the field is empty.
	public string defaultText
	{
		get { return mDefaultText; }
		set { mDefaultText = value; }
	}

	// A value set from inside a callback runs no callbacks again, as in NGUI.
	protected void ExecuteOnChange()
	{
		if (current == null && onChange.Count > 0)
		{
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}
}
