// Plain stand-in for the LINE app on the device (the native send screen that the game's
// Cross.Android LINE button opens). It finishes at once with the outcome a test sets.
public static class LineApp
{
	// whether the app is installed; a test may set it (the game shows its "not installed" window otherwise)
	public static bool installed = false;

	// the activity result the app gives back: "-1" sent (Android RESULT_OK), "0" cancelled
	public static string result = "-1";

	// Opens the send screen with text; returns the activity result ("0" when the app is not installed).
	public static string SendMessage(string text)
	{
		if (!installed)
		{
			return "0";
		}
		return result;
	}
}
