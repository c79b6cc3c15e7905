using UnityEngine;

namespace Cross.Android
{
	/// <summary>
	/// Button that opens the LINE app with text; the app's result comes back to this object as
	/// LineResult(string).
	/// </summary>
	public class LineSendMessageButton : MonoBehaviour
	{
		public string text = "";

		protected void OnClick()
		{
			string result = LineApp.SendMessage(text);
			gameObject.SendMessage("LineResult", result, SendMessageOptions.DontRequireReceiver);
		}
	}
}
