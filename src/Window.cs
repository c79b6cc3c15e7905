using UnityEngine;

/// <summary>
/// A panel shown after another animation ends (the result window's inner window): Init hides
/// it, Open shows it.
/// </summary>
public class Window : MonoBehaviour
{
	public void Init()
	{
		gameObject.SetActive(false);
	}

	public void Open()
	{
		gameObject.SetActive(true);
	}
}
