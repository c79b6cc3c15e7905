using UnityEngine;

/// <summary>
/// Buy button of a diamond shop row: a tap opens the row's purchase confirmation.
/// </summary>
public class BuyButtonController : MonoBehaviour
{
	public DiamondShopItem diamondShopItem;

	void OnClick()
	{
		if (diamondShopItem != null)
		{
			diamondShopItem.OpenConfirmationWindow();
		}
	}
}
