// Stands in for the Google Play billing plugin's GooglePurchase (Prime31 style): the receipt of a
// completed purchase; the game reads its order id.
public class GooglePurchase
{
	public string orderId;
}
