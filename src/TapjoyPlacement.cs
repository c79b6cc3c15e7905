/// <summary>
/// Opens Tapjoy's offer wall.
/// </summary>
public static class TapjoyPlacement
{
	public const string OfferWall = "OfferWall";

	public static void ShowWall()
	{
		TJPlacement.CreatePlacement(OfferWall).ShowContent();
	}
}
