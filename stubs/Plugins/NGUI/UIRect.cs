// Stands in for NGUI's UIRect: the base of widgets and panels, with the alpha that both fade by.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	// Widgets keep it in color.a, panels in their own value.
	public abstract float alpha { get; set; }
}
