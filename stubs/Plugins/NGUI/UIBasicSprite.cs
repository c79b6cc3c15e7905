// Stands in for NGUI's UIBasicSprite: the sprite base with its flip choice and fill amount.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Flip
	{
		Horizontally = 1,
	}

	[HideInInspector][SerializeField] protected float mFillAmount = 1.0f;

	// Kept within 0..1, as NGUI does.
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = (value < 0f) ? 0f : ((value > 1f) ? 1f : value); }
	}
}
