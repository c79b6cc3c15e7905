// Stand-in for the Google Analytics service: the transactions reported are recorded.
using System.Collections.Generic;

public static class GoogleAnalytics
{
	public static readonly List<string> transactions = new List<string>();

	public static void LogTransaction(string transactionId, string productId, string productName, double revenue)
	{
		transactions.Add(transactionId + " " + productId + " " + productName + " " + revenue);
	}
}
