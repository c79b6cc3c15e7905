using System.Collections.Generic;

/// <summary>
/// AppsFlyer wrapper: reports a purchase with its price in yen.
/// </summary>
public static class AppsFlyerCustom
{
	public static void Purchase(int yen)
	{
		Dictionary<string, string> eventValues = new Dictionary<string, string>();
		eventValues.Add("af_revenue", yen.ToString());
		eventValues.Add("af_currency", "JPY");
		AppsFlyer.trackRichEvent("af_purchase", eventValues);
	}
}
