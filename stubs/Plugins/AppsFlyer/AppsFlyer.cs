// Stand-in for the AppsFlyer analytics plugin: the events sent are recorded.
using System.Collections.Generic;

public static class AppsFlyer
{
	public static readonly List<KeyValuePair<string, Dictionary<string, string>>> events = new List<KeyValuePair<string, Dictionary<string, string>>>();

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, eventValues));
	}
}
