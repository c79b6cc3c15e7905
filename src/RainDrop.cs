/// <summary>
/// RainDrop.
/// </summary>
using UnityEngine;

/// <summary>
/// Per-drop data read by Rain; speed is set once at spawn.
/// </summary>
public class RainDrop : MonoBehaviour 
{
	public UISprite sprite = null;
	public float speed = 0;
}
