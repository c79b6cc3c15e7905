/*
 * Two public callbacks: SmokeEnd re-applies the ExtensionManager layout through Set(false) when
 * one is assigned, and FinishAnime deactivates this GameObject.
 */
using UnityEngine;

public class ExtensionAnime : MonoBehaviour {
	[SerializeField]	private	ExtensionManager	extensionManager;

	public	void SmokeEnd()
	{
		if (extensionManager != null)
		{
			extensionManager.Set(false);
		}
	}

	public	void FinishAnime()
	{
		gameObject.SetActive(false);
	}
}
