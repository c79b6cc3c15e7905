// Stand-in for AdMob's rewarded video with its mediation: a video ends at once, watched to the end unless a test
// says otherwise.
using System;

public static class AdMobRewardedVideo
{
	// whether the next videos are watched to the end (a test may set it)
	public static bool watched = true;

	public static void Show(Action<bool> closed)
	{
		closed(watched);
	}
}
