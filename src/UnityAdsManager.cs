using System;
using UnityEngine.Advertisements;

/// <summary>
/// Unity Ads wrapper: shows a rewarded video and hands its outcome to the caller.
/// </summary>
public static class UnityAdsManager
{
	//動画の配置ID
	private const string PlacementId = "rewardedVideo";

	//動画を待つ時間 (秒)
	public static float TimeLimit = 5f;

	public static void Show(Action<ShowResult> callback)
	{
		Advertisement.Show(PlacementId, new ShowOptions { resultCallback = callback });
	}
}
