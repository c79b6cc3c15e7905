// Stands in for Unity Ads' ShowResult: how an ad showing ended, as the Show callback reports it.
namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Finished,
	}
}
