// Stands in for the SocialConnector plugin (the device's share sheet): a share finishes at once
// and is recorded, so tests can read what the game shared.
public class SocialConnector
{
	// What the last Share was asked to send, and how many shares were asked for (a test may
	// reset them).
	public static string lastText = null;
	public static string lastUrl = null;
	public static int shareCount = 0;

	public static void Share(string text, string url)
	{
		lastText = text;
		lastUrl = url;
		shareCount++;
	}
}
