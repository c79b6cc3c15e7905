// Stands in for NGUI's UILabel: a text widget holding its text (colour tags such as "[FF0000]"
// stay in the text as NGUI keeps them).
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	// As in NGUI, null is kept as "".
	public string text
	{
		get { return mText; }
		set { mText = string.IsNullOrEmpty(value) ? "" : value; }
	}
}
