// Stand-in for the Tapjoy plugin: a placement's content shows at once; what was shown is recorded.
using System.Collections.Generic;

public class TJPlacement
{
	// the placements shown, in order
	public static readonly List<string> shown = new List<string>();

	private string name;

	public static TJPlacement CreatePlacement(string placementName)
	{
		return new TJPlacement { name = placementName };
	}

	public void ShowContent()
	{
		shown.Add(name);
	}
}
