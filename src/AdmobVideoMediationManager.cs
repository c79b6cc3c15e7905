using UnityEngine;
using System;

/// <summary>
/// Rewarded video through AdMob's mediation: the reward action runs when a video was watched to
/// the end.
/// </summary>
public class AdmobVideoMediationManager : MonoBehaviour
{
	// called when a video was watched to the end
	private Action rewardAction;

	public void SetAction(Action rewardAction)
	{
		this.rewardAction = rewardAction;
	}

	public void Show()
	{
		AdMobRewardedVideo.Show(watched =>
		{
			if (watched && rewardAction != null)
			{
				rewardAction();
			}
		});
	}
}
