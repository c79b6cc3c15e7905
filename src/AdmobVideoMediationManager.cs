using UnityEngine;
using System;

/// <summary>
/// Rewarded video through the ad mediation. There is no ad network here: a shown video ends at
/// once, rewarded when rewardResult is true (a test may set it).
/// </summary>
public class AdmobVideoMediationManager : MonoBehaviour
{
	// the outcome of the next video
	public bool rewardResult = true;

	// called when a video was watched to the end
	private Action rewardAction;

	public void SetAction(Action rewardAction)
	{
		this.rewardAction = rewardAction;
	}

	public void Show()
	{
		if (rewardResult && rewardAction != null)
		{
			rewardAction();
		}
	}
}
