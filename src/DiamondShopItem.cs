/*
 * A shop entry that sends its purchase to whichever owner is assigned. BuyCoin passes the stored
 * diamondInfo to coinShop. OpenConfirmationWindow checks coinShop first and falls back to
 * diamondShop, registering this item before the window opens.
 */
using UnityEngine;

public class DiamondShopItem : MonoBehaviour
{

    public Cross.Android.BillingControllerCustom billingControllerCustom;
    public BuyButtonController buyButtonController;
    public UISprite itemSprite;
    public UISprite saleSprite;
    public UILabel velueLabel;
    public UILabel addNumLabel;
    public UILabel descriptionLabel;
    public int index;
    public CoinShop coinShop;
    public DiamondShop diamondShop;
    public DiamondShop.DiamondInfo diamondInfo;

    private void BuyCoin()
    {
        // Does nothing unless both the item data and a coin shop are assigned.
        if (diamondInfo == null || coinShop == null) return;
        coinShop.BuyCoin(diamondInfo);
    }
    public void OpenConfirmationWindow()
    {
        if (coinShop != null)
        {
            // Set before opening so the window's owner knows which entry was chosen.
            coinShop.currentDiamondShopItem = this;
            coinShop.OpenConfirmationWindow();
        }
        else if (diamondShop != null)
        {
            diamondShop.currentDiamondShopItem = this;
            diamondShop.OpenConfirmationWindow();
        }
    }
}
