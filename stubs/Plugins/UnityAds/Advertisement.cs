// Stand-in for the Unity Ads plugin: an ad finishes at once with the outcome that a test sets (default Finished).
using System;

namespace UnityEngine.Advertisements
{
	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		// the outcome of the next ads (a test may set it)
		public static ShowResult result = ShowResult.Finished;

		public static void Show(string placementId, ShowOptions options)
		{
			if (options != null && options.resultCallback != null)
			{
				options.resultCallback(result);
			}
		}
	}
}
