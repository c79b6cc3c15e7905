// Stands in for the Google Play billing plugin's GoogleIAB (Prime31 style): a purchase answers at
// once through GoogleIABManager's events. It answers unpaid (purchaseFailedEvent, "user
// canceled") unless a test's own code sets GoogleIAB.answerPaid = true.
public class GoogleIAB
{
	// Test switch: false (the default) = every purchase answers unpaid; only a test may set it true.
	public static bool answerPaid = false;

	// The product id of the last purchase asked for, and how many were asked for (a test may reset
	// them).
	public static string lastProductId = null;
	public static int purchaseCount = 0;

	public static void purchaseProduct(string sku)
	{
		lastProductId = sku;
		purchaseCount++;

		if (answerPaid)
		{
			GooglePurchase purchase = new GooglePurchase();
			purchase.orderId = "GPA.0000-0000-0000-" + purchaseCount.ToString("D5");
			GoogleIABManager.RaisePurchaseSucceeded(purchase);
		}
		else
		{
			// 1 is Google Play's BILLING_RESPONSE_RESULT_USER_CANCELED.
			GoogleIABManager.RaisePurchaseFailed("User canceled.", 1);
		}
	}
}
