// Stands in for NGUI's UIWidget: a drawn rectangle holding its color, size and depth (nothing is
// drawn here).
using UnityEngine;

public class UIWidget : UIRect
{
	[HideInInspector][SerializeField] protected Color mColor = Color.white;
	[HideInInspector][SerializeField] protected int mWidth = 100;
	[HideInInspector][SerializeField] protected int mHeight = 100;
	[HideInInspector][SerializeField] protected int mDepth = 0;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	// As in NGUI the widget's alpha is its color's alpha: setting one changes the other.
	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int width
	{
		get { return mWidth; }
	}

	public int height
	{
		get { return mHeight; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	// Size in the widget's own space.
	public Vector2 localSize
	{
		get { return new Vector2(mWidth, mHeight); }
	}

	public void SetDimensions(int w, int h)
	{
		mWidth = w;
		mHeight = h;
	}
}
