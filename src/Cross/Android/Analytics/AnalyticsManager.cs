namespace Cross.Android.Analytics
{
	/// <summary>
	/// Analytics: reports a purchase.
	/// </summary>
	public static class AnalyticsManager
	{
		public static void MeasureTransaction(string productId, string productName, int yen, string orderId)
		{
			GoogleAnalytics.LogTransaction(orderId, productId, productName, yen);
		}
	}
}
