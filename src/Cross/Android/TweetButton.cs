using UnityEngine;

namespace Cross.Android
{
	/// <summary>
	/// Button that opens the Twitter app with text; the app's result comes back to this object as
	/// TweetResult(string) ("-1" = posted).
	/// </summary>
	public class TweetButton : MonoBehaviour
	{
		public string text = "";

		protected void OnClick()
		{
			string result = TwitterApp.Post(text);
			gameObject.SendMessage("TweetResult", result, SendMessageOptions.DontRequireReceiver);
		}
	}
}
