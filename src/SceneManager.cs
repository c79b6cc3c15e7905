using UnityEngine;

/// <summary>
/// The scene's fade partner: LoadManager reports here when a fade-in or fade-out has finished.
/// </summary>
public class SceneManager : MonoBehaviour
{
	// the scene to load once the screen is covered; empty = stay
	public string nextSceneName = string.Empty;
	// true once the scene has faded in
	public bool fadeInFinished;

	void Awake()
	{
		Global.scene = this;
	}

	public void FinishFadeIn()
	{
		fadeInFinished = true;
	}

	/// <summary>
	/// Called every frame while the screen stays covered; loads the next scene once.
	/// </summary>
	public void FinishFadeOut()
	{
		fadeInFinished = false;
		if (string.IsNullOrEmpty(nextSceneName))
		{
			return;
		}
		string sceneName = nextSceneName;
		nextSceneName = string.Empty;
		Application.LoadLevel(sceneName);
	}
}
