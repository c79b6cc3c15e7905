using UnityEngine;

/// <summary>
/// Race mode: the race waits while its tutorial is shown and runs once the tutorial ends.
/// </summary>
public class RaceModeManager : MonoBehaviour
{
	//チュートリアル中は止まっている
	public bool tutorialFlag = true;

	public void TutorialEnd()
	{
		tutorialFlag = false;
	}
}
