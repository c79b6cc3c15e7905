using System.Collections.Generic;

/// <summary>
/// Reports purchases to AppsFlyer.
/// </summary>
public static class AppsFlyerCustom
{
	public static void Purchase(int yen)
	{
		AppsFlyer.trackRichEvent("af_purchase", new Dictionary<string, string>
		{
			{ "af_revenue", yen.ToString() },
			{ "af_currency", "JPY" },
		});
	}
}
