using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

// The timed diamond sale: loaded from the server, targeted, counted down, bought
public class SaleTests : TestBase
{
	GameObject root;
	BuyDiamondWindow buy;

	public override void Dispose()
	{
		if (Boot.server != null)
		{
			Boot.server.Sales = null;
		}
		base.Dispose();
	}

	// the game started past the tutorial, in the town, with the server's sale list
	void StartInTown(params Sale[] sales)
	{
		StartGame();
		Boot.server.Sales = sales.ToList();
		SaveData.instance.data.tutorial = 21;
		InTown();
	}

	// the town scene, with the root of the sale window
	void InTown()
	{
		Application.LoadLevel("Cage");
		Host.Step();
		root = new GameObject("SaleRoot");
		buy = ShopScene.BuyWindow(root);
	}

	static Sale MakeSale(int id, int condition, int saleTime, string items)
	{
		return new Sale { id = id, scene = 1, conditions_1 = condition, before = 100, after = 50, sales_img = 2, sale_time = saleTime, end_time = DateTime.Now.AddDays(7), forcing = 1, item_info = items };
	}

	// the sale window as the town scene holds it; waits for the sale list
	SaleManager MakeSaleManager()
	{
		GameObject go = Boot.Child(root, "SaleManager");
		go.SetActive(false);
		SaleManager manager = go.AddComponent<SaleManager>();
		Set(manager, "messageWindow", ShopScene.Window(go, "SaleWindow"));
		Set(manager, "successWindow", ShopScene.Window(go, "SuccessWindow"));
		Set(manager, "saleButton", Boot.Child(go, "SaleButton"));
		Set(manager, "saleImage", Child<UISprite>(go, "SaleImage"));
		Set(manager, "restTimeButtonLabel", Child<UILabel>(go, "ButtonTime"));
		Set(manager, "buyDiamondWindow", buy);
		Set(manager, "buyDiamondButtonDummy", ShopScene.BuyButton(go, buy, BuyDiamondButton.ItemType.Max));
		foreach (string label in new[] { "beforeLabel", "afterLabel", "offLabel", "restTimeLabel", "dateLabel" })
		{
			Set(manager, label, Child<UILabel>(go, label));
		}
		List<UISprite> sprites = new List<UISprite>();
		List<UILabel> names = new List<UILabel>();
		List<UILabel> nums = new List<UILabel>();
		for (int i = 0; i < 3; i++)
		{
			UISprite sprite = Child<UISprite>(go, "Item" + i);
			sprite.atlas = MainManager.instance.catAtlasList.normalSprite.atlas;
			sprites.Add(sprite);
			names.Add(Child<UILabel>(go, "Name" + i));
			nums.Add(Child<UILabel>(go, "Num" + i));
		}
		Set(manager, "spriteList", sprites);
		Set(manager, "nameList", names);
		Set(manager, "numList", nums);
		go.SetActive(true);
		SaveData.instance.serverNowTime = default(DateTime);
		Assert.True(Host.RunUntil(() => SaveData.instance.serverNowTime != default(DateTime) || Host.Errors.Count > 0, 5f));
		Host.Step();
		return manager;
	}

	static GameObject Button(SaleManager manager)
	{
		return Get<GameObject>(manager, "saleButton");
	}

	static Tbl_User_Item Record(int saleId)
	{
		return SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Sale).Single(i => i.item_id == saleId);
	}

	[Fact]
	public void QualifyingSaleShowsWithItsTimeLeftCountingDown()
	{
		// the first sale needs one purchase made: this player has none, so the second is shown
		StartInTown(MakeSale(6, 7, 3600, "1_0_100"), MakeSale(7, 6, 86400, "1_0_5000,11_0_3"));
		SaleManager manager = MakeSaleManager();

		Assert.True(Button(manager).activeSelf);
		Assert.Equal(7, Get<Mst_Sale>(manager, "sale").id);
		Assert.Equal("50", Get<UILabel>(manager, "afterLabel").text);
		Assert.Equal("50%OFF", Get<UILabel>(manager, "offLabel").text);
		Assert.Equal("bt_sale_2", Get<UISprite>(manager, "saleImage").spriteName);
		Assert.Equal("x5000", Get<List<UILabel>>(manager, "numList")[0].text);
		Assert.Equal("23:59:59", Get<UILabel>(manager, "restTimeButtonLabel").text);
		Assert.True(Get<MessageWindow>(manager, "messageWindow").openFlag);
		// shown once as a button and once as the window, with its countdown
		Tbl_User_Item record = Record(7);
		Assert.Equal(1, record.state09);
		Assert.Equal(1, record.state10);
		Assert.Equal(86400, record.state01);

		// ten minutes in the town, then away and back: the countdown goes on from where it was, less the game time
		// that the town took to load (the engine's clock starts again at 0 on the restart), to the second; the game
		// drops the part of a second when it takes up the saved countdown
		Host.Run(600f);
		Assert.Equal("23:49:59", Get<UILabel>(manager, "restTimeButtonLabel").text);
		SaveData.instance.Save();
		Restart();
		InTown();
		manager = MakeSaleManager();
		double expected = TimeSpan.Parse("23:49:59").TotalSeconds - Time.time;
		double shown = TimeSpan.Parse(Get<UILabel>(manager, "restTimeButtonLabel").text).TotalSeconds;
		Assert.InRange(expected - shown, 0, 1.1);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BuyingTheSaleTakesDiamondsGrantsItsItemsAndEndsIt()
	{
		StartInTown(MakeSale(7, 6, 3600, "1_0_5000,11_0_3"));
		SaleManager manager = MakeSaleManager();

		// too few diamonds: the check window, nothing changes
		SaveData.instance.data.diamondPoint = 40;
		manager.Buy();
		Assert.True(buy.checkWindow.messageWindow.openFlag);
		Assert.Equal(40, SaveData.instance.data.diamondPoint);
		Assert.Equal(0, SaveData.instance.data.coinNum);
		Assert.Equal(0, Record(7).state08);

		SaveData.instance.data.diamondPoint = 100;
		int hammers = SaveData.instance.data.hammerPoint;
		manager.Buy();
		Assert.Equal(50, SaveData.instance.data.diamondPoint);
		Assert.Equal(5000, SaveData.instance.data.coinNum);
		Assert.Equal(hammers + 3, SaveData.instance.data.hammerPoint);
		Assert.True(Get<MessageWindow>(manager, "successWindow").openFlag);
		Assert.Equal(1, Record(7).state08);
		Assert.Null(SaveData.instance.GetSaleRestTime(7));
		Assert.True(Host.RunUntil(() => Boot.server.Devices[Global.deviceId].userItems.Count > 0, 5f));
		Dictionary<string, string> report = Boot.server.Devices[Global.deviceId].userItems.Single();
		Assert.Equal("90", report["item_category"]);
		Assert.Equal("1", report["user_state01"]);
		Assert.Equal("11", report["user_state02"]);
		Assert.Equal("100", report["coin_before"]);
		Assert.Equal("50", report["coin_after"]);

		// the next time the town loads, the bought sale is not offered
		SaleManager next = MakeSaleManager();
		Assert.False(Button(next).activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SaleWhoseTimeRanOutIsNotShown()
	{
		// its own countdown runs out while shown, and it is not offered again
		Sale shortSale = MakeSale(8, 0, 2, "1_0_100");
		// a sale without a countdown whose end time has passed
		Sale ended = MakeSale(9, 0, 0, "1_0_100");
		ended.end_time = DateTime.Now.AddHours(-1);
		StartInTown(shortSale);
		SaleManager manager = MakeSaleManager();
		Assert.True(Button(manager).activeSelf);
		Host.Run(2.5f);
		Assert.False(Button(manager).activeSelf);
		Assert.False(Get<MessageWindow>(manager, "messageWindow").openFlag);
		Assert.False(Button(MakeSaleManager()).activeSelf);

		Boot.server.Sales = new List<Sale> { ended };
		Assert.False(Button(MakeSaleManager()).activeSelf);
		Assert.Empty(Host.Errors);
	}
}
