// Stands in for NGUI's UIPanel: the container whose alpha fades all its widgets and whose clip
// offset scrolls them (nothing is drawn here; the values are held).
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[HideInInspector][SerializeField] Vector2 mClipOffset = Vector2.zero;

	// Kept within 0..1, as NGUI does.
	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = (value < 0f) ? 0f : ((value > 1f) ? 1f : value); }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}
}
