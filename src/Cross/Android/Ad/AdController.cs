namespace Cross.Android.Ad
{
	/// <summary>
	/// Scene component that plays the interstitial ad.
	/// </summary>
	public class AdController : UnityEngine.MonoBehaviour
	{
		public void Play()
		{
			AdManager.Show();
		}
	}
}
