using System;
using UnityEngine.Advertisements;

/// <summary>
/// Shows a Unity Ads video and hands its result to the caller.
/// </summary>
public static class UnityAdsManager
{
	// seconds an ad may take to come up
	public static float TimeLimit = 10f;

	public static void Show(Action<ShowResult> callback)
	{
		Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = callback });
	}
}
