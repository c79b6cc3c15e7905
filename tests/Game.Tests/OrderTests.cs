/*
 * Tests drive the cats' order board and the emergency order through real components built in code.
 * MakeOrderBoard and MakeEmergency create a manager, fill its private fields by name through Set
 * with windows, labels and sprites, and add three customer OrderItems and three AnimalOrderItem
 * steps. Each test calls StartGame first, then builds the objects and steps the host once before
 * calling Open or reading state. After that, the tests act through SendMessage or public methods
 * and check the save data through Row and SaveData.instance.
 */
using System.Collections.Generic;
using System.Linq;
using ORMAccessMst;
using UnityEngine;
using Xunit;

// The cats' order board (accepting, advancing, the diamond shortcut, the reward) and the emergency order
public class OrderTests : TestBase
{
	/// <summary>
	/// Builds a BuyDiamondWindow with its check window attached. The board gets this window so that
	/// a diamond shortfall has something to open, which the shortcut test checks.
	/// </summary>
	static BuyDiamondWindow DiamondCheck()
	{
		BuyDiamondWindow buy = Make<BuyDiamondWindow>("BuyDiamondWindow");
		buy.checkWindow = ShopScene.CheckWindow(buy.gameObject);
		return buy;
	}

	// the order board with three cat customers and the order window with its three steps
	static OrderManager MakeOrderBoard()
	{
		// Each Set call fills the manager field named by the string. The strings keep the field
		// names exactly as they are spelled, such as animationFillter and rewarditemSprite1.
		OrderManager manager = Make<OrderManager>("OrderManager");
		GameObject go = manager.gameObject;
		Set(manager, "orderWindow", Window("OrderWindow"));
		Set(manager, "animalOrderWindow", Window("AnimalOrderWindow"));
		Set(manager, "receiveWindow", Window("ReceiveWindow"));
		Set(manager, "cityLevelUpManager", Child<CityLevelUpManager>(go, "LevelUp"));
		Set(manager, "orderName", Child<UILabel>(go, "OrderName"));
		Set(manager, "animalSprite", Child<UISprite>(go, "Animal"));
		Set(manager, "animalMessage", Child<UILabel>(go, "Message"));
		UISprite receive = Child<UISprite>(go, "Receive");
		Set(manager, "receiveButtonSprite", receive);
		Set(manager, "receiveButtonCollider", receive.gameObject.AddComponent<BoxCollider>());
		// Each of these reward lists gets two entries made by Children.
		Set(manager, "expSprite", Children<UISprite>(go, "Exp", 2));
		Set(manager, "rewarditemSprite1", Children<UISprite>(go, "Reward1_", 2));
		Set(manager, "rewarditemSprite2", Children<UISprite>(go, "Reward2_", 2));
		Set(manager, "expNum", Children<UILabel>(go, "ExpNum", 2));
		Set(manager, "rewarditemNum1", Children<UILabel>(go, "RewardNum1_", 2));
		Set(manager, "rewarditemNum2", Children<UILabel>(go, "RewardNum2_", 2));
		Set(manager, "animationFillter", Boot.Child(go, "Fillter"));
		Set(manager, "buyDiamondWindow", DiamondCheck());
		Set(manager, "goMessageWindow", Window("GoWindow"));
		Set(manager, "chargeMessageWindow", Window("ChargeWindow"));
		Set(manager, "confirmationWindow", Window("Confirmation"));
		Set(manager, "chargeButton", Boot.Child(go, "ChargeButton"));
		Set(manager, "chargeButtonText", Child<UILabel>(go, "ChargeText"));
		Set(manager, "chargeButtonText2", Child<UILabel>(go, "ChargeText2"));
		Set(manager, "chargeText", Child<UILabel>(go, "Charge"));
		// These two fields are assigned directly, while the others go through Set.
		manager.createGoSprite = Child<UISprite>(go, "CreateGo");
		manager.createGoLabel = Child<UILabel>(go, "CreateGoLabel");

		// Three customers, one for each order the first test expects: ids 1, 2 and 3 on a fresh
		// save.
		List<OrderItem> customers = new List<OrderItem>();
		for (int i = 0; i < 3; i++)
		{
			OrderItem item = Child<OrderItem>(go, "OrderItem" + i);
			item.catManager = Child<CatManager>(item.gameObject, "Cat");
			item.catManager.catSprite = item.catManager.gameObject.AddComponent<SpriteRenderer>();
			item.hopeText = Child<UILabel>(item.gameObject, "Hope");
			item.buttonSprite = Child<UISprite>(item.gameObject, "Button");
			item.buttonLabel = Child<UILabel>(item.buttonSprite.gameObject, "Label");
			item.completionMark = Child<Animator>(item.gameObject, "Completion");
			item.completionMark.gameObject.SetActive(false);
			item.noticeSprite = Child<UISprite>(item.gameObject, "Notice");
			customers.Add(item);
		}
		Set(manager, "orderItemList", customers);

		// Three step rows. An order shows only as many as it has steps: order 1 has one step, so
		// Steps[1] stays inactive.
		List<AnimalOrderItem> steps = new List<AnimalOrderItem>();
		for (int i = 0; i < 3; i++)
		{
			AnimalOrderItem step = Child<AnimalOrderItem>(go, "Step" + i);
			step.iconSprite = Child<UISprite>(step.gameObject, "Icon");
			step.progressLabel = Child<UILabel>(step.gameObject, "Progress");
			step.completeStamp = Boot.Child(step.gameObject, "Stamp");
			step.goButton = Boot.Child(step.gameObject, "Go");
			steps.Add(step);
		}
		Set(manager, "animalOrderItemList", steps);
		return manager;
	}

	/// <summary>
	/// Reads back the private list that MakeOrderBoard stored, so the tests see the same OrderItem
	/// objects the manager updates.
	/// </summary>
	static List<OrderItem> Customers(OrderManager manager)
	{
		return Get<List<OrderItem>>(manager, "orderItemList");
	}

	static List<AnimalOrderItem> Steps(OrderManager manager)
	{
		return Get<List<AnimalOrderItem>>(manager, "animalOrderItemList");
	}

	/// <summary>
	/// Looks up the save row for an order by its master id. The row is null until the order is
	/// accepted: Row(1) is null after the town phase because order 1 was never tapped.
	/// </summary>
	static Tbl_User_Item Row(int mstOrderId)
	{
		return SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Order, mstOrderId);
	}

	[Fact]
	public void AFreshSaveShowsTheFirstOrdersAndATapAcceptsOne()
	{
		// StartGame must run before the board is built and before Row is used, because both read
		// SaveData.instance.
		StartGame();
		OrderManager manager = MakeOrderBoard();
		// One frame lets the new components start before Open fills the board.
		Host.Step();

		manager.Open();
		Assert.Equal(new[] { 1, 2, 3 }, Customers(manager).Select(c => c.mstOrder.id));
		Assert.Equal("I would like some carrots.", Customers(manager)[0].hopeText.text);
		// Button sprites trace the state of an order: bt_1 means not taken and bt_2 means
		// accepted. The receive button shows bt_3 while steps are unfinished and bt_1 once all are
		// done.
		Assert.All(Customers(manager), c => Assert.Equal("bt_1", c.buttonSprite.spriteName));

		// the first tap accepts the order and opens it: one step, three carrots
		Customers(manager)[0].gameObject.SendMessage("ClickOrder");
		Assert.NotNull(Row(1));
		Assert.Equal("bt_2", Customers(manager)[0].buttonSprite.spriteName);
		Assert.True(Get<MessageWindow>(manager, "animalOrderWindow").openFlag);
		// StartsWith is used because the label holds the cat's name followed by more text.
		Assert.StartsWith("Tama", Get<UILabel>(manager, "orderName").text);
		// The progress label reads done/needed: 0 of the 3 carrots so far.
		Assert.Equal("0/3", Steps(manager)[0].progressLabel.text);
		Assert.False(Steps(manager)[1].gameObject.activeSelf);
		Assert.Equal("bt_3", Get<UISprite>(manager, "receiveButtonSprite").spriteName);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void StepsDoneByCoinsAndDiamondsPayTheRewardOnceAndANewCatComes()
	{
		// EnterTown places the bakery that the coin step is collected from.
		StartGame();
		EnterTown();
		SaveData save = SaveData.instance;
		FurnitureManager bakery = CityTests.Placed(ORMAccess.CategoryType.Building, 1);
		// Aims 100 units above the bakery's local position, maps that point through its parent
		// into world space, then through the city camera to a screen point for Host.Tap.
		Vector2 onBakery = CityScene.camera.WorldToScreenPoint(bakery.transform.parent.TransformPoint(bakery.transform.localPosition + new Vector3(0f, 100f, 0f)));
		OrderManager manager = MakeOrderBoard();
		Host.Step();
		manager.Open();
		// order 2: earn coins three times, then two cabbages; 150 coins, one diamond, 10 exp
		OrderItem customer = Customers(manager)[1];
		customer.gameObject.SendMessage("ClickOrder");

		// back in the town, coins collected three times from the bakery (every minute) advance the coin step; an order
		// not accepted does not move
		manager.CloseAllWindow();
		// Each pass waits 60 seconds so the bakery has coins ready, taps it, then steps one frame
		// so the collection is handled.
		for (int i = 0; i < 3; i++)
		{
			Host.Step(60f);
			Host.Tap(onBakery);
			Host.Step();
		}
		Assert.Equal(150, save.data.coinNum);
		// state01 counts the coin collections for order 2: three taps give 3, the full step.
		Assert.Equal(3, Row(2).state01);
		Assert.Equal((int)AnimalOrderItem.SituationType.Exclusion, Row(2).use_flag);
		Assert.Null(Row(1));
		manager.Open();
		customer.gameObject.SendMessage("ClickOrder");
		// Runs 0.6 seconds after reopening so that the step rows show the saved progress before
		// they are read.
		Host.Run(0.6f);
		Assert.Equal("3/3", Steps(manager)[0].progressLabel.text);
		Assert.Equal("bt_3", Get<UISprite>(manager, "receiveButtonSprite").spriteName);

		// the cabbage step by the diamond shortcut: one diamond each, refused with one diamond
		Steps(manager)[1].ClickGo();
		// Two cabbages are still missing at one diamond each, so the charge button reads 2.
		Assert.Equal("2", Get<UILabel>(manager, "chargeButtonText").text);
		// With only 1 diamond against the 2 needed, ChargeComplete takes nothing, leaves state08
		// at 0 and opens the check window.
		save.data.diamondPoint = 1;
		manager.ChargeComplete();
		Assert.Equal(1, save.data.diamondPoint);
		Assert.Equal(0, Row(2).state08);
		Assert.True(Get<BuyDiamondWindow>(manager, "buyDiamondWindow").checkWindow.messageWindow.openFlag);

		// With 5 diamonds, 2 are taken, leaving 3. state02 becomes the 2 cabbages and state08 is
		// marked Complete.
		save.data.diamondPoint = 5;
		manager.ChargeComplete();
		Assert.Equal(3, save.data.diamondPoint);
		Assert.Equal(2, Row(2).state02);
		Assert.Equal((int)AnimalOrderItem.SituationType.Complete, Row(2).state08);
		Assert.True(Steps(manager)[1].completeStamp.activeSelf);
		// reported as an order shortcut: order 2, two diamonds, three left
		Dictionary<string, string> sent = null;
		// The lambda stores the report in sent when FarmTests.Sent("88") returns one, and RunUntil
		// keeps stepping until it does.
		Assert.True(Host.RunUntil(() => (sent = FarmTests.Sent("88")) != null));
		Assert.Equal("2", sent["item_id"]);
		Assert.Equal("3", sent["coin_type"]);
		Assert.Equal("2", sent["coin_before"]);
		Assert.Equal("3", sent["coin_after"]);
		Assert.True(customer.noticeSprite.gameObject.activeSelf);
		// After 0.6 seconds the receive button turns to bt_1, so the reward can be taken.
		Host.Run(0.6f);
		Assert.Equal("bt_1", Get<UISprite>(manager, "receiveButtonSprite").spriteName);

		// the reward: coins, a diamond and experience; the order is marked received
		int coins = save.data.coinNum;
		// The reward adds 150 coins and raises diamonds from 3 to 4. state10 = 1 marks the order
		// as received.
		manager.GetReward();
		Assert.Equal(coins + 150, save.data.coinNum);
		Assert.Equal(4, save.data.diamondPoint);
		Assert.Equal(1, Row(2).state10);

		// the cat walks off and the next cat of the chain takes its place
		manager.CloseReceiveWindow();
		// Six seconds cover the cat leaving and the next one arriving. Only after this has the 10
		// exp reached the level-up manager, and slot 1 now holds order 5 with its own row.
		Host.Run(6f);
		Assert.Equal(10, Get<CityLevelUpManager>(manager, "cityLevelUpManager").exp);
		Assert.Equal(5, customer.mstOrder.id);
		Assert.NotNull(Row(5));
		Assert.False(Get<GameObject>(manager, "animationFillter").activeSelf);

		// after a new start the received order is not offered again
		Restart();
		// The board is rebuilt after Restart and read from the reloaded save. Slot 1 now offers
		// order 5, not order 2, and the 4 diamonds persisted.
		manager = MakeOrderBoard();
		Host.Step();
		manager.Open();
		Assert.Equal(new[] { 1, 5, 3 }, Customers(manager).Select(c => c.mstOrder.id));
		Assert.Equal(4, SaveData.instance.data.diamondPoint);
		Assert.Empty(Host.Errors);
	}

	// the emergency order's button and windows
	static EmergencyOrderManager MakeEmergency()
	{
		// Two need, need-count and have-count labels match the two items an emergency order asks
		// for, and one label shows the coin reward.
		EmergencyOrderManager manager = Make<EmergencyOrderManager>("EmergencyOrderManager");
		GameObject go = manager.gameObject;
		Set(manager, "messageWindow", Window("EmergencyWindow"));
		Set(manager, "successWindow", Window("Success"));
		Set(manager, "failureWindow", Window("Failure"));
		UISprite button = Child<UISprite>(go, "Button");
		Set(manager, "emergencyButton", button.gameObject);
		Set(manager, "emergencyButtonImage", button);
		Set(manager, "restTimeButtonLabel", Child<UILabel>(button.gameObject, "Time"));
		Set(manager, "emergencyAnimalImage", Child<UISprite>(go, "Animal"));
		Set(manager, "restTimeLabel", Child<UILabel>(go, "RestTime"));
		Set(manager, "needSpriteList", Children<UISprite>(go, "Need", 2));
		Set(manager, "needNumList", Children<UILabel>(go, "NeedNum", 2));
		Set(manager, "haveNumList", Children<UILabel>(go, "HaveNum", 2));
		Set(manager, "coinNumLabelList", Children<UILabel>(go, "Coin", 1));
		return manager;
	}

	// a player at level 5 past the tutorial, with ten carrots and twenty cabbages, who strokes cat 4 in the town or none
	static EmergencyOrderManager StartEmergency(bool stroke = true)
	{
		SaveData save = SaveData.instance;
		save.data.tutorial = 21;
		save.data.level = 5;
		save.AddItemCity(MstItemCategory.vegetables, 1, 10, false);
		save.AddItemCity(MstItemCategory.vegetables, 2, 20, false);
		CatManager cat = Make<CatManager>("Cat");
		cat.catNo = 4;
		cat.catSprite = cat.gameObject.AddComponent<SpriteRenderer>();
		if (stroke)
		{
			// TouchEventDown strokes cat 4, which makes the emergency order cat 4's (chara_4_1).
			// Without it, the test with stroke false gets chara_1_1.
			cat.gameObject.SendMessage("TouchEventDown");
		}
		EmergencyOrderManager manager = MakeEmergency();
		// One frame lets the manager create its order from the seeded stock.
		Host.Step();
		return manager;
	}

	[Fact]
	public void AnEmergencyOrderDeliveredPaysCoinsAndALife()
	{
		StartGame();
		SaveData save = SaveData.instance;
		EmergencyOrderManager manager = StartEmergency();
		UserData data = save.data;
		Assert.True(Get<GameObject>(manager, "emergencyButton").activeSelf);
		Assert.Equal("chara_4_1", Get<UISprite>(manager, "emergencyButtonImage").spriteName);
		// the two most plentiful: cabbages first, a fifth to a third of the stock
		Assert.Equal(2, data.emergencyOrderMstItemId1);
		Assert.Equal(1, data.emergencyOrderMstItemId2);
		Assert.InRange(data.emergencyOrderNeedNum1, 4, 6);
		Assert.InRange(data.emergencyOrderNeedNum2, 2, 3);

		manager.OpenEmergencyOrder();
		Host.Step();
		Assert.Equal("x" + data.emergencyOrderNeedNum1, Get<List<UILabel>>(manager, "needNumList")[0].text);
		// The coin reward label reads x54, the amount Check later adds to coinNum.
		Assert.Equal("x54", Get<List<UILabel>>(manager, "coinNumLabelList")[0].text);

		int coins = data.coinNum;
		int lives = data.chancePoint;
		manager.Check();
		Assert.True(Get<MessageWindow>(manager, "successWindow").openFlag);
		Assert.Equal(20 - data.emergencyOrderNeedNum1, save.GetItemCityNum(MstItemCategory.vegetables, 2));
		Assert.Equal(10 - data.emergencyOrderNeedNum2, save.GetItemCityNum(MstItemCategory.vegetables, 1));
		Assert.Equal(coins + 54, data.coinNum);
		Assert.Equal(lives + 1, data.chancePoint);
		// A delivery resets emergencyOrderInTimer to EmergencyOrderManager.InTime.
		Assert.Equal(EmergencyOrderManager.InTime, data.emergencyOrderInTimer);
		Assert.True(Host.RunUntil(() => FarmTests.Sent("91") != null));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AnEmergencyOrderNotStockedFailsAndLapsesAfterItsHour()
	{
		StartGame();
		SaveData save = SaveData.instance;
		// no cat stroked since the start: the order is the first cat's, made once
		EmergencyOrderManager manager = StartEmergency(false);
		UserData data = save.data;
		// The counts are kept before opening, to show that OpenEmergencyOrder reuses the order
		// already made instead of drawing a new one.
		int[] asked = { data.emergencyOrderNeedNum1, data.emergencyOrderNeedNum2 };
		manager.OpenEmergencyOrder();
		Host.Step();
		Assert.Equal("chara_1_1", Get<UISprite>(manager, "emergencyButtonImage").spriteName);
		Assert.Equal(asked, new[] { data.emergencyOrderNeedNum1, data.emergencyOrderNeedNum2 });

		// the cabbages went elsewhere in the meantime: nothing is delivered
		save.AddItemCity(MstItemCategory.vegetables, 2, -19, false);
		// After taking 19 cabbages, 1 is left, below the 4 to 6 asked, so Check fails.
		int coins = data.coinNum;
		manager.Check();
		Assert.True(Get<MessageWindow>(manager, "failureWindow").openFlag);
		// The carrots stay at 10: a failed check takes none of the items, even ones that were in
		// stock.
		Assert.Equal(10, save.GetItemCityNum(MstItemCategory.vegetables, 1));
		Assert.Equal(coins, data.coinNum);
		Assert.Equal(1, data.emergencyOrderAnimalId);

		// the hour runs out: the order lapses, its windows close, and none comes for three hours
		for (int i = 0; i < 61; i++)
		{
			// 61 steps of 60 seconds carry the clock past the order's hour, so it lapses and
			// emergencyOrderAnimalId returns to 0.
			Host.Step(60f);
		}
		Assert.Equal(0, data.emergencyOrderAnimalId);
		Assert.False(Get<GameObject>(manager, "emergencyButton").activeSelf);
		Assert.False(Get<MessageWindow>(manager, "failureWindow").openFlag);
		Assert.False(Get<MessageWindow>(manager, "messageWindow").openFlag);
		for (int i = 0; i < 170; i++)
		{
			// Together with the first 61 minutes, this reaches 231 minutes. That is still inside
			// the hour plus three hours (240 minutes), so no button shows.
			Host.Step(60f);
		}
		Assert.False(Get<GameObject>(manager, "emergencyButton").activeSelf);
		// The cabbages are put back before the pause ends. Eleven more minutes make 242, past 240,
		// and the button returns.
		save.AddItemCity(MstItemCategory.vegetables, 2, 19, false);
		for (int i = 0; i < 11; i++)
		{
			Host.Step(60f);
		}
		Assert.True(Get<GameObject>(manager, "emergencyButton").activeSelf);
		Assert.Empty(Host.Errors);
	}
}
