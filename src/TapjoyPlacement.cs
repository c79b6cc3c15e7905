/// <summary>
/// Tapjoy wrapper: shows the offer wall placement.
/// </summary>
public static class TapjoyPlacement
{
	//オファーウォールの配置名
	private const string OfferWallPlacement = "OfferWall";

	public static void ShowWall()
	{
		TJPlacement.CreatePlacement(OfferWallPlacement).ShowContent();
	}
}
