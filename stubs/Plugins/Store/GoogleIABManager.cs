// Stands in for the Google Play billing plugin's GoogleIABManager (Prime31 style): the events
// through which a purchase's answer comes back. Subscribers add themselves (e.g. in OnEnable) and
// remove themselves (OnDisable), as with the plugin.
using System;

public class GoogleIABManager
{
	public static event Action<GooglePurchase> purchaseSucceededEvent;

	// message, response code
	public static event Action<string, int> purchaseFailedEvent;

	internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
	{
		if (purchaseSucceededEvent != null)
		{
			purchaseSucceededEvent(purchase);
		}
	}

	internal static void RaisePurchaseFailed(string error, int response)
	{
		if (purchaseFailedEvent != null)
		{
			purchaseFailedEvent(error, response);
		}
	}
}
