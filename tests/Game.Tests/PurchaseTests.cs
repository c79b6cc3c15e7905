/*
 * Tests cover the shop's buy window, the coin exchange and the store purchase path. OpenShop
 * starts the game, builds a Shop object and its BuyDiamondWindow through ShopScene, and steps one
 * frame. The tests click buttons with SendMessage and check the save data and the rows the server
 * recorded, read through Reports. CoinRow overwrites an entry in the shared static
 * BuyDiamondButton.itemList table, so Dispose puts the old values back and clears
 * GoogleIAB.answerPaid so that these settings do not carry into other tests.
 */
using System.Collections.Generic;
using System.Linq;
using Cross.Android;
using UnityEngine;
using Xunit;

// Purchases: the buy window with diamonds or coins, the coin exchange, the real-money path through the store
public class PurchaseTests : TestBase
{
	/// <summary>
	/// The shop root and its buy window, set by OpenShop and shared by the helpers of one test.
	/// </summary>
	GameObject shop;
	BuyDiamondWindow buy;

	void OpenShop()
	{
		StartGame();
		shop = new GameObject("Shop");
		buy = ShopScene.BuyWindow(shop);
		Host.Step();
	}

	// the rows of InsertUserItems the server stand-in recorded for this device
	static List<Dictionary<string, string>> Reports(int count)
	{
		// Waits up to 5 seconds until this device has at least count reported items. The full list
		// is returned, so Single() in a test also checks that no extra report was sent.
		Assert.True(Host.RunUntil(() => Boot.server.Devices.TryGetValue(Global.deviceId, out var d) && d.userItems.Count >= count, 5f));
		return Boot.server.Devices[Global.deviceId].userItems;
	}

	// the building row of the shared table, as it was before the test
	BuyDiamondButton.Item row = BuyDiamondButton.itemList[(int)BuyDiamondButton.ItemType.Building];
	(BuyDiamondButton.CurrencyType, int, int)? rowBefore;

	// the shop's row fills the shared table entry before a buy, as ShopItem does: a bed for 100 coins
	BuyDiamondButton CoinRow()
	{
		// Keeps the previous values before overwriting them. rowBefore stays null when a test
		// never calls CoinRow, and then Dispose has nothing to restore.
		rowBefore = (row.currency, row.itemPrice, row.addNum);
		(row.currency, row.itemPrice, row.addNum) = (BuyDiamondButton.CurrencyType.Coin, 100, 1);
		return ShopScene.BuyButton(shop, buy, BuyDiamondButton.ItemType.Building);
	}

	/// <summary>
	/// Restores the shared table row and the static store answer before the base cleanup.
	/// </summary>
	public override void Dispose()
	{
		GoogleIAB.answerPaid = false;
		if (rowBefore != null)
		{
			(row.currency, row.itemPrice, row.addNum) = rowBefore.Value;
		}
		base.Dispose();
	}

	[Fact]
	public void EachCatRowsBuyWindowShowsTheCatsName()
	{
		OpenShop();
		// Runs through every cat row from Cat1 to Cat11. The expected name uses the Japanese word
		// or "Cat ", followed by the row's addNum.
		for (BuyDiamondButton.ItemType cat = BuyDiamondButton.ItemType.Cat1; cat <= BuyDiamondButton.ItemType.Cat11; cat++)
		{
			ShopScene.BuyButton(shop, buy, cat).OpenBuyWindow();
			string name = LocalizationCustom.Japanese() ? "ネコ" : "Cat ";
			Assert.Equal(name + BuyDiamondButton.itemList[(int)cat].addNum, buy.title.text);
			Assert.Equal(buy.title.text, buy.text.text);
		}
	}

	[Fact]
	public void ContinueTicketForDiamondsIsGrantedSavedAndReported()
	{
		OpenShop();
		// 100 diamonds against the price of 25 leave 75 after the buy.
		SaveData.instance.data.diamondPoint = 100;
		BuyDiamondButton button = ShopScene.BuyButton(shop, buy, BuyDiamondButton.ItemType.ContinueTicket);
		PossessionItem possession = Child<PossessionItem>(shop, "Possession");
		possession.itemSprite = Child<UISprite>(possession.gameObject, "Sprite");
		possession.possessionLabel = Child<UILabel>(possession.gameObject, "Label");
		Host.Step();
		Assert.Equal("25", button.priceLabel.text);
		Assert.Equal("x0", possession.possessionLabel.text);

		button.gameObject.SendMessage("OnClick");
		Assert.True(buy.window.openFlag);
		Assert.Equal("x25", buy.diamondText.text);
		buy.yesButton.SendMessage("OnClick");
		Host.Step();

		Assert.Equal(75, SaveData.instance.data.diamondPoint);
		Assert.Equal(1, SaveData.instance.data.continuePoint);
		Assert.Equal("x1", possession.possessionLabel.text);
		Dictionary<string, string> report = Reports(1).Single();
		Assert.Equal("3", report["item_category"]);
		Assert.Equal("1", report["user_state01"]);
		Assert.Equal("0", report["user_state02"]);
		Assert.Equal("1", report["user_state03"]);
		Assert.Equal("25", report["coin_usage"]);
		Assert.Equal("100", report["coin_before"]);
		Assert.Equal("75", report["coin_after"]);

		// After Restart the values are read from the saved data, which proves the buy was saved
		// and not only held in memory.
		Restart();
		Assert.Equal(75, SaveData.instance.data.diamondPoint);
		Assert.Equal(1, SaveData.instance.data.continuePoint);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void WithBothFreeOffersOpenTheWindowOffersFreePlayInsteadOfTheYesButton()
	{
		OpenShop();
		buy.stageFreeButton = Boot.Child(buy.window.window, "StageFree");
		buy.strokeFreeButton = Boot.Child(buy.window.window, "StrokeFree");
		// LifeUp with both free flags set shows only the stage-free button. The stroke-free button
		// and the yes button stay hidden.
		BuyDiamondButton lives = ShopScene.BuyButton(shop, buy, BuyDiamondButton.ItemType.LifeUp);
		lives.stageFreeFlag = true;
		lives.strokeFreeFlag = true;
		lives.gameObject.SendMessage("OnClick");
		Assert.True(buy.stageFreeButton.activeSelf);
		Assert.False(buy.strokeFreeButton.activeSelf);
		Assert.False(buy.yesButton.activeSelf);
	}

	[Fact]
	public void ShortfallOpensTheCheckOrTheCoinShopAndTakesNothing()
	{
		OpenShop();
		// 10 diamonds are below the ticket's 25, so the yes button opens the check window and
		// takes nothing.
		SaveData.instance.data.diamondPoint = 10;
		BuyDiamondButton ticket = ShopScene.BuyButton(shop, buy, BuyDiamondButton.ItemType.ContinueTicket);
		ticket.gameObject.SendMessage("OnClick");
		buy.yesButton.SendMessage("OnClick");
		Host.Step();
		Assert.True(buy.checkWindow.messageWindow.openFlag);
		Assert.Equal(10, SaveData.instance.data.diamondPoint);
		Assert.Equal(0, SaveData.instance.data.continuePoint);

		// in direct mode a coin shortfall replays the coin button's message: the coin shop opens
		int rows = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Building).Count;
		// coinNum is 0 here, below the 100 the bed costs. In direct mode this opens
		// coinShopWindow, and no building row is added.
		BuyDiamondButton bed = CoinRow();
		bed.directFlag = true;
		bed.gameObject.SendMessage("OnClick");
		buy.yesButton.SendMessage("OnClick");
		Host.Step();
		Assert.True(Get<MessageWindow>(buy, "coinShopWindow").openFlag);
		Assert.Equal(0, SaveData.instance.data.coinNum);
		Assert.Equal(rows, SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Building).Count);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CoinRowTakesCoinsAndPutsTheFurnitureIntoTheItemDatabase()
	{
		OpenShop();
		// 150 coins minus the bed's 100 leaves 50.
		SaveData.instance.data.coinNum = 150;
		int rows = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Building).Count;
		BuyDiamondButton bed = CoinRow();
		bed.gameObject.SendMessage("OnClick");
		Assert.Equal("coin", buy.currencySprite.spriteName);
		buy.yesButton.SendMessage("OnClick");
		Host.Step();

		Assert.Equal(50, SaveData.instance.data.coinNum);
		List<Tbl_User_Item> items = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Building);
		Assert.Equal(rows + 1, items.Count);
		// The bed appears as a new Building row with item_id 1, appended at the end of the list.
		Assert.Equal(1, items.Last().item_id);
		Dictionary<string, string> report = Reports(1).Single();
		Assert.Equal("42", report["item_category"]);
		Assert.Equal("4", report["item_id"]);
		Assert.Equal("150", report["coin_before"]);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CoinShopExchangesDiamondsForCoins()
	{
		OpenShop();
		CoinShop coinShop = Child<CoinShop>(shop, "CoinShop");
		DiamondShopItem row = Child<DiamondShopItem>(coinShop.gameObject, "CoinShopItem");
		row.itemSprite = Child<UISprite>(row.gameObject, "Sprite");
		row.saleSprite = Child<UISprite>(row.gameObject, "Sale");
		row.addNumLabel = Child<UILabel>(row.gameObject, "Num");
		row.velueLabel = Child<UILabel>(row.gameObject, "Value");
		row.descriptionLabel = Child<UILabel>(row.gameObject, "Description");
		coinShop.CoinShopItemBase = row;
		coinShop.buySuccessWindow = ShopScene.Window(shop, "Success");
		coinShop.diamondShopWindow = ShopScene.Window(shop, "DiamondShop");
		coinShop.tapJoyObject = Boot.Child(shop, "Tapjoy");
		Set(coinShop, "buyCheckWindow", buy.checkWindow);
		Set(coinShop, "confirmationWindow", ShopScene.Window(shop, "Confirmation"));
		Host.Step();

		// Only the active row copies are counted, so the inactive template is left out.
		List<DiamondShopItem> rows = coinShop.GetComponentsInChildren<DiamondShopItem>(true).Where(r => r.gameObject.activeSelf).ToList();
		Assert.Equal(6, rows.Count);
		DiamondShopItem second = rows.Single(r => r.name == "CoinShopItem_2");
		Assert.Equal("x10500", second.addNumLabel.text);
		Assert.Equal("30", second.velueLabel.text);

		// too few diamonds: the check window, nothing moves
		SaveData.instance.data.diamondPoint = 20;
		second.OpenConfirmationWindow();
		coinShop.BuyCoin();
		Assert.True(buy.checkWindow.messageWindow.openFlag);
		Assert.Equal(0, SaveData.instance.data.coinNum);

		// With 100 diamonds the exchange takes 30, leaving 70, and adds 10500 coins.
		SaveData.instance.data.diamondPoint = 100;
		second.gameObject.SendMessage("BuyCoin");
		Assert.Equal(70, SaveData.instance.data.diamondPoint);
		Assert.Equal(10500, SaveData.instance.data.coinNum);
		Assert.True(coinShop.buySuccessWindow.openFlag);
		Dictionary<string, string> report = Reports(1).Single();
		Assert.Equal("1", report["item_category"]);
		Assert.Equal("10500", report["user_state01"]);
		Assert.Equal("100", report["coin_before"]);
		Assert.Equal("70", report["coin_after"]);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void StoreLeftAsItIsAnswersUnpaidAndGrantsNothing()
	{
		OpenShop();
		BillingControllerCustom billing = buy.gameObject.AddComponent<BillingControllerCustom>();
		billing.BillingProductId = BillingProductId.continueticket;
		BuyDiamondButton ticket = ShopScene.BuyButton(shop, buy, BuyDiamondButton.ItemType.ContinueTicket);
		ticket.directFlag = true;
		// purchaseCount is read before the click, so the test counts exactly one new store
		// request.
		int asked = GoogleIAB.purchaseCount;
		Host.Step();

		// a diamond shortfall in direct mode asks the store for the product
		ticket.gameObject.SendMessage("OnClick");
		buy.yesButton.SendMessage("OnClick");
		Host.Run(0.5f);
		Assert.Equal(asked + 1, GoogleIAB.purchaseCount);
		Assert.Equal("continueticket", GoogleIAB.lastProductId);
		Assert.Equal(0, SaveData.instance.data.continuePoint);
		Assert.Equal(0, SaveData.instance.data.isPurchase);
		Assert.DoesNotContain(Boot.server.Calls, c => c.Key == "Purchase" && c.Value["device_id"] == Global.deviceId);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PaidStoreAddsTheDiamondPackAndReportsIt()
	{
		OpenShop();
		BillingControllerCustom pack = Child<BillingControllerCustom>(shop, "Diamond1");
		pack.BillingProductId = BillingProductId.diamond1;
		SaveData.instance.data.diamondPoint = 5;
		Host.Step();

		// answerPaid is true only around the click, so just this purchase is answered as paid.
		GoogleIAB.answerPaid = true;
		pack.gameObject.SendMessage("OnClick");
		GoogleIAB.answerPaid = false;
		// Waits for the diamond count to change: 5 plus the 10 from the pack gives 15, and
		// isPurchase becomes 1.
		Assert.True(Host.RunUntil(() => SaveData.instance.data.diamondPoint != 5, 5f));
		Assert.Equal(15, SaveData.instance.data.diamondPoint);
		Assert.Equal(1, SaveData.instance.data.isPurchase);
		Dictionary<string, string> purchase = Boot.server.Devices[Global.deviceId].purchases.Single();
		Assert.Equal("diamond1", purchase["product_id"]);
		Assert.Equal("10", purchase["item_count"]);
		Assert.Equal("5", purchase["before"]);
		Assert.Equal("15", purchase["after"]);
		Assert.Equal("120", purchase["yen"]);
		Assert.Empty(Host.Errors);
	}
}
