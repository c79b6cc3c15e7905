/*
 * Builds the coin shop grid at startup and trades the player's diamonds for coins. Start clones
 * the CoinShopItemBase template once per non-null coinInfoList entry, lays the clones out in two
 * columns, fills their labels from the entry, and links each clone back to this shop. BuyCoin
 * either completes a purchase or opens the buy-check window. A completed purchase updates the
 * saved diamond and coin totals, reports the change, and plays a sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinShop : MonoBehaviour
{
	public static List<DiamondShop.DiamondInfo> coinInfoList = new List<DiamondShop.DiamondInfo>
	{
		new DiamondShop.DiamondInfo(string.Empty,      15,  string.Empty,         5000,  "+0%",  "+0%", "shop_icon_coin_1", 0, string.Empty, false),//0
		new DiamondShop.DiamondInfo(string.Empty,      30,  string.Empty,         10500,  "+5%",  "+5%", "shop_icon_coin_2", 0, string.Empty, false),//1
		new DiamondShop.DiamondInfo(string.Empty,      70,  string.Empty,        25000,  "+7%",  "+7%", "shop_icon_coin_3", 0, string.Empty, false),//2
		new DiamondShop.DiamondInfo(string.Empty,     150,  string.Empty,        55000, "+10%", "+10%", "shop_icon_coin_4", 0, string.Empty, false),//3
		new DiamondShop.DiamondInfo(string.Empty,     300,  string.Empty,       115000, "+15%", "+15%", "shop_icon_coin_5", 0, string.Empty, false),//4
		new DiamondShop.DiamondInfo(string.Empty,     700,  string.Empty,       290000, "+24%", "+24%", "shop_icon_coin_6", 0, string.Empty, false),//5
	};

	/// <summary>
	/// Grid spacing between clones. Entry i goes to column i % 2 and row i / 2. For example, i = 3
	/// gives +202 on x and -205 on y.
	/// </summary>
	private const float DistanceX = 202f;
	private const float DistanceY = 205f;

    public DiamondShopItem CoinShopItemBase;
	public MessageWindow buySuccessWindow;
	public MessageWindow diamondShopWindow;
	public GameObject tapJoyObject;

    private Vector3 pos;

    [SerializeField]
    private BuyCheckWindow buyCheckWindow;
    [SerializeField]
    private MessageWindow confirmationWindow;

    [HideInInspector]
    public DiamondShopItem currentDiamondShopItem;//購入するアイテム

#region MonoBehaviour members

    void Start()
    {
        DiamondShopItem item = null;

        // The template is activated while cloning so the clones start active. It is hidden again
        // once all clones are made.
        CoinShopItemBase.gameObject.SetActive(true);

        for (int i = 0, max = coinInfoList.Count; i < max; i++)
        {
            // Skipped entries still use up their grid slot, because the position comes from i.
            if (coinInfoList[i] == null) continue;

            item = Instantiate(CoinShopItemBase);
            // Assigning transform.parent keeps the world pose, so the template's local scale,
            // rotation and position are copied next.
            item.transform.parent = CoinShopItemBase.transform.parent;
            item.transform.localScale = CoinShopItemBase.transform.localScale;
            item.transform.localEulerAngles = CoinShopItemBase.transform.localEulerAngles;
            pos = CoinShopItemBase.transform.localPosition;
            pos.x += DistanceX * (i % 2);
            pos.y -= DistanceY * (i / 2);
            item.transform.localPosition = pos;
            item.name = "CoinShopItem_" + (i + 1);
            item.index = coinInfoList[i].index;
            item.itemSprite.spriteName = coinInfoList[i].itemSpriteName;
            item.saleSprite.gameObject.SetActive(coinInfoList[i].saleFlag);
            item.addNumLabel.text = "x" + coinInfoList[i].num;
            item.velueLabel.text = coinInfoList[i].valueJP.ToString();
            item.descriptionLabel.text = (Global.country == "JP") ? coinInfoList[i].descriptionJP : coinInfoList[i].descriptionEN;
            // Hides the description label when the chosen text is empty.
            item.descriptionLabel.gameObject.SetActive(!string.IsNullOrEmpty(item.descriptionLabel.text));
            // Stores the entry and this shop on the item, so a later purchase can find both.
            item.diamondInfo = coinInfoList[i];
            item.coinShop = this;
        }

        CoinShopItemBase.gameObject.SetActive(false);

		// Shows the Tapjoy object only if the CoinShop slot of the shared reward list is flagged
		// to show.
		tapJoyObject.SetActive(DiamondShop.TapjoyAndCARewardList[(int)DiamondShop.TapjoyPlace.CoinShop].show);
    }

#endregion

    public void BuyCoin()
	{
        // currentDiamondShopItem must be set before this is called.
        BuyCoin(currentDiamondShopItem.diamondInfo);
    }

    public void BuyCoin(DiamondShop.DiamondInfo diamondInfo)
    {
        // The success text is set before the balance check, whatever the result.
        buySuccessWindow.text = LocalizationCustom.Get("638", LocalizationCustom.LocalizeType.Normal);
		if (SaveData.instance.data.diamondPoint >= diamondInfo.valueJP)
		{
			SaveData.instance.data.diamondPoint -= diamondInfo.valueJP;
			SaveData.instance.data.coinNum += diamondInfo.num;
			buySuccessWindow.openFlag = true;
            if (confirmationWindow != null)
            {
                confirmationWindow.openFlag = false;
            }

            // The before-values are rebuilt by undoing the change. With 20 diamonds spent on a
            // 15-cost entry, the report shows diamonds 20 → 5.
            BuyDiamondWindow.SendUserItemsData((int)BuyDiamondWindow.Category.Coin, (int)BuyDiamondWindow.ItemId.Buy, 0, diamondInfo.num, SaveData.instance.data.coinNum - diamondInfo.num, SaveData.instance.data.coinNum, diamondInfo.valueJP, SaveData.instance.data.diamondPoint + diamondInfo.valueJP, SaveData.instance.data.diamondPoint);
            MainManager.instance.PlaySound(MainManager.SoundType.CashExchange);
        }
        else if(buyCheckWindow != null)
		{
			// Reached when there are not enough diamonds. The check window is opened in diamond
			// currency. Nothing happens if that window is unassigned.
			buyCheckWindow.SetCurrencyType(BuyDiamondButton.CurrencyType.Diamond);
			buyCheckWindow.messageWindow.openFlag = true;
		}
	}

    public void OpenConfirmationWindow()
    {
        // Does nothing if no confirmation window is assigned.
        if (confirmationWindow == null) return;
     
        confirmationWindow.openFlag = true; 
    }
}
