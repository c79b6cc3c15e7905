using System;
using System.Collections.Generic;
using System.Linq;
using ORMAccessMst;
using UnityEngine;
using Xunit;

// The post office: device A asks for an item, device B (its own data folder) sends one from its stock, A
// receives it and B's thank-you letter pays; both against the one server stand-in
public class PostOfficeTests : TestBase
{
	// mst_item 1: vegetables item 1
	const int Carrot = 1;

	// the post office as the town scene holds it: windows, request slots, row templates, flag and letter button
	static PostManager Open()
	{
		GameObject root = new GameObject("Post");
		root.SetActive(false);
		PostManager post = root.AddComponent<PostManager>();
		foreach (string name in new[] { "postmanWindow", "requestWindow", "receiveRequestWindow", "receiveRequestOkWindow", "receiveRequestNoItemWindow", "receiveRequestNoRequestWindow", "receiveRequestSuccessWindow", "requestGetItemWindow", "thankYouWindow" })
		{
			GameObject window = Boot.Child(root, name);
			window.SetActive(false);
			Set(post, name, window.AddComponent<MessageWindow>());
		}
		foreach (string name in new[] { "materialBox", "recipeBox", "flagObject", "letterButton", "diamondObject" })
		{
			Set(post, name, Boot.Child(root, name));
		}
		foreach (string name in new[] { "receiveRequestOkTitle", "receiveRequestItemNum", "dearText", "signatureText", "coinNum", "diamondNum" })
		{
			Part<UILabel>(post, name);
		}
		Part<UISprite>(post, "receiveRequestItemIcon");
		Part<UIPanel>(post, "requestGetItemPanel");
		Part<UIPanel>(post, "thankYouScrollPanel");
		Part<UIScrollView>(post, "requestGetItemScrollView");
		Part<UIScrollView>(post, "thankYouScrollView");

		List<RequestItem> slots = Get<List<RequestItem>>(post, "requestItemList");
		for (int i = 0; i < 4; i++)
		{
			RequestItem slot = Child<RequestItem>(root, "Slot" + i);
			Part<BoxCollider>(slot, "boxCllider");
			foreach (string name in new[] { "selectObject", "lockObject", "conditionObject", "requestObject" })
			{
				Set(slot, name, Boot.Child(slot.gameObject, name));
			}
			Part<UILabel>(slot, "conditionNumLabel");
			Part<UILabel>(slot, "restTimeLabel");
			Part<UISprite>(slot, "requestIcon");
			slots.Add(slot);
		}
		foreach (string box in new[] { "requestBoxItem", "requestBoxRecipe" })
		{
			RequestBoxItem template = Part<RequestBoxItem>(post, box);
			Part<UILabel>(template, "itemName");
			Part<UILabel>(template, "itemNum");
			Part<UISprite>(template, "itemIcon");
		}
		ReceiveItem row = Part<ReceiveItem>(post, "receiveItemBase");
		foreach (string name in new[] { "animalIcon", "itemIcon", "coinIcon", "diamondIcon" })
		{
			Part<UISprite>(row, name);
		}
		Part<UILabel>(row, "userName");
		RequestGetItem arrived = Part<RequestGetItem>(post, "requestGetItemBase");
		Part<UISprite>(arrived, "itemIcon");
		Part<UILabel>(arrived, "nameLabel");
		root.SetActive(true);
		Host.Step();
		return post;
	}

	static T Part<T>(Component owner, string field) where T : Component
	{
		T part = Child<T>(owner.gameObject, field);
		Set(owner, field, part);
		return part;
	}

	static bool Shown(PostManager post, string window)
	{
		return Get<MessageWindow>(post, window).openFlag;
	}

	// another device: its own data folder, a new start against the same server
	void SwitchTo(string folder, string userName)
	{
		SaveData.instance.Save();
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", folder);
		Restart();
		Named(userName);
	}

	// the player's name goes up with the save (as the name window sends it)
	static void Named(string userName)
	{
		SaveData.instance.data.userName = userName;
		SaveData.instance.data.paper = (int)CityTutorial.PaperTutorialType.Post;
		MainManager.instance.InitUserStatus();
		string deviceId = Global.deviceId;
		Assert.True(Host.RunUntil(() => Boot.server.Devices.ContainsKey(deviceId) && Boot.server.Devices[deviceId].userName == userName));
	}

	[Fact]
	public void AskedItemIsSentByAnotherDeviceArrivesAndTheLetterPays()
	{
		// device A owns a carrot, so it can pick carrots in the first slot, and asks for one
		StartGame();
		Named("Ann");
		string idA = Global.deviceId;
		SaveData.instance.AddItemCity(MstItemCategory.vegetables, Carrot, 1, true);
		PostManager post = Open();
		post.OpenRequestWindow();
		List<RequestItem> slots = Get<List<RequestItem>>(post, "requestItemList");
		slots[0].Select();
		Get<List<RequestBoxItem>>(post, "requestBoxItemList").Single().Click();
		Host.Step();
		// this request pays its helper two diamonds besides the coins
		Boot.server.RequestRewardDiamond = 2;
		post.Request();
		// the window is opened again while the request goes out: the wait still goes to the slot sent
		post.OpenRequestWindow();
		Assert.True(Host.RunUntil(() => SaveData.instance.GetRequestItemData(0).time > 0));
		Boot.server.RequestRewardDiamond = 0;
		GameServer.PostItem asked = Boot.server.Requests.Single(r => r.deviceId == idA);
		Assert.Equal(Carrot, asked.mstId);
		Assert.Equal(1, asked.slotId);
		// the slot counts down its six hours and cannot be tapped meanwhile
		Host.Step();
		Assert.StartsWith("05:59:5", Get<UILabel>(slots[0], "restTimeLabel").text);
		Assert.False(Get<BoxCollider>(slots[0], "boxCllider").enabled);

		// device B, holding three carrots, finds A's request and sends one
		SwitchTo(dataDir + "-B", "Bob");
		string idB = Global.deviceId;
		SaveData.instance.AddItemCity(MstItemCategory.vegetables, Carrot, 3, true);
		post = Open();
		post.gameObject.SendMessage("OpenReceiveRequestWindow");
		Assert.True(Host.RunUntil(() => Shown(post, "receiveRequestWindow")));
		ReceiveItem row = Get<List<ReceiveItem>>(post, "receiveItemList").Single(r => r.GetRequestId() == asked.requestId);
		Assert.Equal("Ann", Get<UILabel>(row, "userName").text);
		Assert.True(Get<UISprite>(row, "diamondIcon").gameObject.activeSelf);
		row.Check();
		Assert.True(Shown(post, "receiveRequestOkWindow"));
		Assert.Equal("3", Get<UILabel>(post, "receiveRequestItemNum").text);
		post.ReceiveOK();
		Assert.True(Host.RunUntil(() => Shown(post, "receiveRequestSuccessWindow")));
		Assert.Equal(2, SaveData.instance.GetItemCityNum(MstItemCategory.vegetables, Carrot));
		Assert.Equal(1, SaveData.instance.data.supportNum);
		Assert.Equal(idB, asked.helperDeviceId);
		// the same request cannot be filled twice
		post.ReceiveOK();
		Assert.True(Host.RunUntil(() => Shown(post, "receiveRequestNoRequestWindow")));
		Assert.Equal(2, SaveData.instance.GetItemCityNum(MstItemCategory.vegetables, Carrot));
		post.CloseReceiveRequest();
		Assert.Empty(Get<List<ReceiveItem>>(post, "receiveItemList"));

		// back on A: the flag shows the arrival; opening the post office adds the carrot and frees the slot
		SwitchTo(dataDir, "Ann");
		SaveData.instance.data.favoriteAnimalId = 3;
		post = Open();
		Assert.True(Host.RunUntil(() => Get<GameObject>(post, "flagObject").activeSelf));
		post.Click();
		Assert.True(Host.RunUntil(() => Shown(post, "requestGetItemWindow")));
		Assert.Equal(2, SaveData.instance.GetItemCityNum(MstItemCategory.vegetables, Carrot));
		Assert.Equal(0, SaveData.instance.GetRequestItemData(0).mstId);
		Assert.Equal(0f, SaveData.instance.GetRequestItemData(0).time);
		Assert.Equal("Bob", Get<UILabel>(Get<List<RequestGetItem>>(post, "requestGetItemList").Single(), "nameLabel").text);
		Assert.True(Host.RunUntil(() => Boot.server.Devices[idA].iconId == 3));
		Host.Step();
		Assert.False(Get<GameObject>(post, "flagObject").activeSelf);

		// back on B: the thank-you letter waits and pays its coins and diamonds once
		SwitchTo(dataDir + "-B", "Bob");
		int coins = SaveData.instance.data.coinNum;
		int diamonds = SaveData.instance.data.diamondPoint;
		post = Open();
		Assert.True(Host.RunUntil(() => Get<GameObject>(post, "letterButton").activeSelf));
		post.gameObject.SendMessage("OpenThankYouWindow");
		Assert.True(Host.RunUntil(() => Shown(post, "thankYouWindow")));
		Assert.Equal(coins + Boot.server.RequestRewardCoin, SaveData.instance.data.coinNum);
		Assert.Equal("x" + Boot.server.RequestRewardCoin, Get<UILabel>(post, "coinNum").text);
		Assert.StartsWith("Ann", Get<UILabel>(post, "signatureText").text);
		Assert.Equal(diamonds + 2, SaveData.instance.data.diamondPoint);
		Assert.Equal("x2", Get<UILabel>(post, "diamondNum").text);
		Host.Step();
		Assert.False(Get<GameObject>(post, "letterButton").activeSelf);
		Restart();
		Assert.Equal(coins + Boot.server.RequestRewardCoin, SaveData.instance.data.coinNum);
		Assert.Equal(diamonds + 2, SaveData.instance.data.diamondPoint);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SlotsOpenAtTheirSupportPoints()
	{
		StartGame();
		SaveData.instance.AddItemCity(MstItemCategory.vegetables, Carrot, 1, true);
		PostManager post = Open();
		post.OpenRequestWindow();
		List<RequestItem> slots = Get<List<RequestItem>>(post, "requestItemList");
		// 0 helps: the third slot shows what it needs, the fourth the plain lock; a tap does nothing
		Assert.True(Get<GameObject>(slots[2], "conditionObject").activeSelf);
		Assert.StartsWith("100", Get<UILabel>(slots[2], "conditionNumLabel").text);
		Assert.True(Get<GameObject>(slots[3], "lockObject").activeSelf);
		Assert.False(Get<GameObject>(slots[3], "conditionObject").activeSelf);
		slots[2].Select();
		Assert.False(Get<GameObject>(post, "materialBox").activeSelf);
		post.Request();
		Host.Run(0.5f);
		Assert.DoesNotContain(Boot.server.Calls, c => c.Key == "InsertRequest" && c.Value["deviceId"] == Global.deviceId);

		// 150 helps: the third slot opens, the fourth shows the 250 still needed
		SaveData.instance.data.supportNum = 150;
		post.OpenRequestWindow();
		Assert.False(Get<GameObject>(slots[2], "conditionObject").activeSelf);
		Assert.False(Get<GameObject>(slots[2], "lockObject").activeSelf);
		Assert.StartsWith("250", Get<UILabel>(slots[3], "conditionNumLabel").text);
		slots[2].Select();
		Assert.True(Get<GameObject>(post, "materialBox").activeSelf);
		Assert.Single(Get<List<RequestBoxItem>>(post, "requestBoxItemList"));

		// odd slots ask for a dish: the known recipes are listed with the dish in stock
		SaveData.instance.AddItemCity(MstItemCategory.recipe, 1, 1, false);
		SaveData.instance.AddItemCity(MstItemCategory.food, 1, 4, false);
		slots[1].Select();
		Assert.True(Get<GameObject>(post, "recipeBox").activeSelf);
		Assert.False(Get<GameObject>(post, "materialBox").activeSelf);
		RequestBoxItem dish = Get<List<RequestBoxItem>>(post, "requestBoxRecipeList").Single();
		Assert.Equal("x4", Get<UILabel>(dish, "itemNum").text);
		Assert.Equal("food_1", Get<UISprite>(dish, "itemIcon").spriteName);
		Assert.Empty(Host.Errors);
	}
}
