// Stands in for the SocialConnector plugin (the device's share sheet): a share finishes at once
// and is recorded, so tests can read what the game shared.
public class SocialConnector
{
	// What the last Share was asked to send (a test may reset it).
	public static string lastText = null;

	public static void Share(string text, string url)
	{
		lastText = text;
	}
}
