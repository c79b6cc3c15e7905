using System.Collections.Generic;

namespace Cross.Android.Analytics
{
	/// <summary>
	/// Analytics: purchases measured ("productId,productName,yen,orderId" each).
	/// </summary>
	public static class AnalyticsManager
	{
		public static List<string> transactions = new List<string>();

		public static void MeasureTransaction(string productId, string productName, int yen, string orderId)
		{
			transactions.Add(productId + "," + productName + "," + yen + "," + orderId);
			UnityEngine.Debug.Log("Analytics transaction " + productId + " " + yen);
		}
	}
}
