// Plain stand-in for the Twitter app on the device (the native share activity that the game's
// Cross.Android tweet button opens). It finishes at once with the outcome a test sets.
using System.Collections.Generic;

public static class TwitterApp
{
	// whether the app is installed; a test may set it (the game shows its "not installed" window otherwise)
	public static bool installed = false;

	// the activity result the app gives back: "-1" posted (Android RESULT_OK), "0" cancelled
	public static string result = "-1";

	// texts posted so far
	public static List<string> posts = new List<string>();

	// Opens the post screen with text; returns the activity result ("0" when the app is not installed).
	public static string Post(string text)
	{
		if (!installed)
		{
			return "0";
		}
		if (result == "-1")
		{
			posts.Add(text);
		}
		return result;
	}
}
