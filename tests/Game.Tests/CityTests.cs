/*
 * Builds the town's shop, extension, decoration, swing and cat objects by hand, binds their
 * serialized fields by name through Set, and drives them with simulated touches, taps and frame
 * steps. Each test checks the saved item rows, the coins and the on-screen state that result. Most
 * tests start the game and enter the town, then find buildings through Placed, which searches the
 * scene's FurnitureManagers by category, item and identity number, and read their database rows
 * through Row. ScreenOf maps a furniture-local position to the town camera's screen point, so
 * Drag, Hold and TapOn touch a building where it is drawn. Static state shared across tests is
 * saved or reset around each test: the shop's button rows, the touch fields and the visit mode.
 */
using System.Collections.Generic;
using System.Linq;
using ORMAccess;
using UnityEngine;
using Xunit;

// The town: the furniture shop, placing, moving, flipping and boxing buildings, the camera (issue 7);
// construction, production, harvest, the diamond speed-up, decorations and the extension (issue 8)
public class CityTests : TestBase
{
	// the shop writes price, currency and id into the shared button rows; a new start of the app has them fresh
	readonly List<(BuyDiamondButton.CurrencyType, int, int)> buttonRows = BuyDiamondButton.itemList.Select(i => (i.currency, i.itemPrice, i.addNum)).ToList();

	/// <summary>
	/// Both are statics, so values left by an earlier test would otherwise carry into this one.
	/// </summary>
	public CityTests()
	{
		TouchMove.OtherCatch = false;
		StationaryMove.NowStationaryMove = null;
	}

	public override void Dispose()
	{
		for (int i = 0; i < buttonRows.Count; i++)
		{
			(BuyDiamondButton.itemList[i].currency, BuyDiamondButton.itemList[i].itemPrice, BuyDiamondButton.itemList[i].addNum) = buttonRows[i];
		}
		// Reset again after the test, so whatever runs next also starts clear.
		TouchMove.OtherCatch = false;
		StationaryMove.NowStationaryMove = null;
		base.Dispose();
	}

	void LoadTown()
	{
		StartGame();
		EnterTown();
	}

	internal static FurnitureManager Placed(CategoryType type, int itemNo, int identityNo = 0)
	{
		// Objects without a held row are skipped. Returns null if nothing matches, which the
		// boxing test relies on.
		return Object.FindObjectsOfType<FurnitureManager>().FirstOrDefault(f => f.useItem != null && f.itemType == type && f.itemNo == itemNo && f.identityNo == identityNo);
	}

	static Tbl_User_Item Row(CategoryType type, int itemNo, int identityNo = 0)
	{
		// Reads the live row from the save's database, so the assertions see what placing or
		// tapping wrote.
		return SaveData.instance.oRMAccess.GetDataItemOne(type, itemNo, identityNo);
	}

	static Vector2 ScreenOf(Vector3 localPos)
	{
		// Local positions are under furnitureParent, so they go to world space first, then through
		// the town camera to screen pixels.
		return CityScene.camera.WorldToScreenPoint(CityScene.furnitureParent.transform.TransformPoint(localPos));
	}

	// the furniture shop as the town's window manager holds it: its window, the entry template with its
	// buy button, the tabs, the confirmation and limit windows and the limit labels
	static ShopWindow MakeShop(params BuyDiamondWindow.Category[] tabs)
	{
		// Built inactive so the shop starts only after its windows, entries and tabs are bound;
		// the Step after activation gives it a frame before tests read the entries.
		GameObject go = Boot.Child(CityScene.ui, "ShopWindow");
		go.SetActive(false);
		ShopWindow shop = go.AddComponent<ShopWindow>();
		shop.messageWindow = ShopScene.Window(go, "Message");
		shop.confirmationWindow = ShopScene.Window(go, "Confirmation");
		shop.limitWindow = ShopScene.Window(go, "Limit");
		shop.draggablePanel = Child<UIPanel>(go, "Panel");
		foreach (string label in new[] { "buildingLimitLabel", "cropLimitLabel", "treeLimitLabel" })
		{
			Set(shop, label, Child<UILabel>(go, label));
		}
		BuyDiamondWindow buy = Child<BuyDiamondWindow>(go, "BuyDiamondWindow");
		buy.checkWindow = ShopScene.CheckWindow(go);

		shop.shopItemBase = Entry(shop, buy, "ShopItem");
		shop.cropItem = Entry(shop, buy, "CropItem");

		foreach (BuyDiamondWindow.Category category in tabs)
		{
			TabItem tab = Child<TabItem>(go, "Tab" + category);
			tab.shopWindow = shop;
			tab.category = category;
			tab.buildingFlag = true;
			tab.tabSprite = Child<UISprite>(tab.gameObject, "Sprite");
			tab.newSprite = Child<UISprite>(tab.gameObject, "New");
			shop.tabItemList.Add(tab);
		}
		// The first tab given becomes the base category the shop opens on, so at least one tab is
		// needed or tabs[0] throws.
		shop.baseCategory = tabs[0];
		shop.buildingFlag = true;
		CityScene.cageWindowManager.shopWindow = shop;
		go.SetActive(true);
		Host.Step();
		return shop;
	}

	// an entry of the shop with its buy button, sprites and labels
	static ShopItem Entry(ShopWindow shop, BuyDiamondWindow buy, string name)
	{
		// Each template sits in the draggable panel, with its sprites and labels bound to the
		// item's fields by the same names.
		ShopItem item = Child<ShopItem>(shop.draggablePanel.gameObject, name);
		item.shopWindow = shop;
		item.cageManager = CityScene.cageManager;
		item.buyDiamondButton = Child<BuyDiamondButton>(item.gameObject, "Buy");
		item.buyDiamondButton.buyDiamondWindow = buy;
		item.buyDiamondButton.immediateFlag = true;
		foreach (string sprite in new[] { "recipeItemSprite", "payIcon", "createItemSprite" })
		{
			Set(item, sprite, Child<UISprite>(item.gameObject, sprite));
		}
		foreach (string label in new[] { "recipeMoneyLabel", "recipeNameLabel", "createNumLabel" })
		{
			Set(item, label, Child<UILabel>(item.gameObject, label));
		}
		Set(item, "createFurniture", CityScene.createFurniture);
		return item;
	}

	static List<ShopItem> Entries(ShopWindow shop)
	{
		// Hidden entries are left out, so index 0 is the first row of the open tab.
		return shop.shopItemList.Where(i => i.gameObject.activeSelf).ToList();
	}

	// taps an entry and the confirmation's OK: the bought building is held at the screen centre
	static FurnitureManager Buy(ShopWindow shop, int entry)
	{
		// Taps the entry, then the confirmation's OK through SetPriceAndBuy; the Step lets the new
		// building appear before it is read back.
		Entries(shop)[entry].OpenConfirmationWindow();
		shop.SetPriceAndBuy();
		Host.Step();
		return CityScene.createFurniture.currentFurniture;
	}

	// a finger on the held building drags it to a town position and lifts
	internal static void Drag(FurnitureManager furniture, Vector3 to)
	{
		// Begins on the building's drawn position so the touch catches it, moves to the target's
		// screen point, then lifts, with a Step after each so each phase gets its own frame.
		Host.TouchBegin(0, ScreenOf(furniture.transform.localPosition));
		Host.Step();
		Host.TouchMove(0, ScreenOf(to));
		Host.Step();
		Host.TouchEnd(0);
		Host.Step();
	}

	// holds a placed building until it can be moved
	internal static void Hold(FurnitureManager furniture)
	{
		Host.TouchBegin(0, ScreenOf(furniture.transform.localPosition));
		// One second held down, not a single frame, is what puts a placed building into move mode.
		Host.Run(1f);
		Host.TouchEnd(0);
		Host.Step();
	}

	[Fact]
	public void ATabListsItsMasterRowsWithOwnedAndLockedState()
	{
		LoadTown();
		// Tree comes first, so it is the opening tab and index 1 is the building tab.
		ShopWindow shop = MakeShop(BuyDiamondWindow.Category.Tree, BuyDiamondWindow.Category.Building);
		// no tree owned: the first entry is open, the ones after it locked
		List<ShopItem> entries = Entries(shop);
		Assert.Equal(new[] { "50", "80", "120" }, entries.Select(e => Get<UILabel>(e, "recipeMoneyLabel").text));
		Assert.Equal(new[] { false, true, true }, entries.Select(e => e.lockFlag));
		Assert.DoesNotContain(entries, e => e.haveFlag);
		// and the crop field entry, named
		Assert.True(shop.cropItem.gameObject.activeSelf);
		Assert.Equal(LocalizationCustom.Japanese() ? "畑" : "Crop field", Get<UILabel>(shop.cropItem, "recipeNameLabel").text);

		// the building tab: the bakery (the row's item) is owned and in use
		shop.tabItemList[1].OnClick();
		entries = Entries(shop);
		Assert.Equal(new[] { "100", "500", "1200" }, entries.Select(e => Get<UILabel>(e, "recipeMoneyLabel").text));
		Assert.True(entries[0].haveFlag && entries[0].useFlag && !entries[0].lockFlag);
		Assert.EndsWith("_on", shop.tabItemList[1].tabSprite.spriteName);
		Assert.DoesNotContain("_on", shop.tabItemList[0].tabSprite.spriteName);
		// One building of the three allowed is in use.
		Assert.Equal("1/3", Get<UILabel>(shop, "buildingLimitLabel").text);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ABoughtBuildingIsPaidWhenPlacedAndComesBackThereOnANewStart()
	{
		LoadTown();
		// 600 coins: the second building entry costs 500, which leaves 100 once the building is
		// placed.
		SaveData.instance.data.coinNum = 600;
		ShopWindow shop = MakeShop(BuyDiamondWindow.Category.Building);
		// Entry index 1 is item number 2, already caught and held for moving.
		FurnitureManager cafe = Buy(shop, 1);
		Assert.Equal(2, cafe.itemNo);
		Assert.True(cafe.stationaryMove.catchFlag);

		Drag(cafe, new Vector3(650f, -150f, 0f));
		// Finishing the move places the building and pays for it: 600 - 500 = 100. The row then
		// holds 630, -106 rather than the drop point.
		CityScene.selectBuilding.BuildingMoveFinish();
		Host.Step();
		Assert.Equal(100, SaveData.instance.data.coinNum);
		Tbl_User_Item row = Row(CategoryType.Building, 2);
		Assert.Equal((int)UseFlagType.Cage, row.use_flag);
		Assert.Equal(new[] { 630, -106 }, new[] { row.state01, row.state02 });
		// Two buildings in use: the bakery already in the town plus the cafe.
		Assert.Equal(2, CreateFurniture.BuildingNum);
		Assert.Empty(Host.Errors);

		// Saved before Restart, so the reloaded town is built from the stored row.
		SaveData.instance.Save();
		Restart();
		EnterTown();
		Assert.Equal(new Vector3(630f, -106f), (Vector3)(Vector2)Placed(CategoryType.Building, 2).transform.localPosition);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BesideAnotherBuildingTheTileStaysFreeButOntoItItTurnsRedAndCannotBePlaced()
	{
		LoadTown();
		FurnitureManager bakery = Placed(CategoryType.Building, 1);
		Hold(bakery);
		Assert.True(bakery.stationaryMove.catchFlag);

		// beside the restaurant, the footprints apart though their boxes meet: placed
		Drag(bakery, new Vector3(-420f, 10f, 0f));
		// Cyan at half alpha means the spot is free.
		Assert.Equal(new Color(0f, 1f, 1f, 0.5f), bakery.stationaryMove.tile.color);
		CityScene.selectBuilding.BuildingMoveFinish();
		Host.Step();
		Assert.False(bakery.stationaryMove.catchFlag);
		// Stored as -420, 0 though dropped at y 10.
		Assert.Equal(new[] { -420, 0 }, new[] { Row(CategoryType.Building, 1).state01, Row(CategoryType.Building, 1).state02 });

		// onto the restaurant
		Hold(bakery);
		Drag(bakery, new Vector3(-200f, 110f, 0f));
		// Red at half alpha means blocked. Finishing then keeps the building caught, and its row
		// keeps y 0.
		Assert.Equal(new Color(1f, 0f, 0f, 0.5f), bakery.stationaryMove.tile.color);
		CityScene.selectBuilding.BuildingMoveFinish();
		Host.Step();
		Assert.True(bakery.stationaryMove.catchFlag);
		Assert.Equal(0, Row(CategoryType.Building, 1).state02);

		// cancelled: back where it stood
		CityScene.selectBuilding.BuildingMoveCancel();
		Host.Step();
		Assert.False(bakery.stationaryMove.catchFlag);
		// Cancel puts it back at its last stored position and releases it.
		Assert.Equal(new Vector2(-420f, 0f), (Vector2)bakery.transform.localPosition);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FlipAndPutInTheBoxChangeTheBuildingsRow()
	{
		LoadTown();
		FurnitureManager bakery = Placed(CategoryType.Building, 1);
		Hold(bakery);
		// Reversing before finishing is saved as state08 = 1 and drawn as a negative x scale on
		// the animation parent.
		CityScene.selectBuilding.BuildingReverse();
		CityScene.selectBuilding.BuildingMoveFinish();
		Host.Step();
		Assert.Equal(1, Row(CategoryType.Building, 1).state08);
		Assert.True(bakery.animationParent.transform.localScale.x < 0f);

		Hold(bakery);
		// Boxing sets the row back to Get, removes the building from the scene and drops the count
		// to 0.
		CityScene.selectBuilding.BuildingBox();
		Host.Step();
		Assert.Equal((int)UseFlagType.Get, Row(CategoryType.Building, 1).use_flag);
		Assert.Null(Placed(CategoryType.Building, 1));
		Assert.Equal(0, CreateFurniture.BuildingNum);

		// taken out of the box and placed again: in use, producing
		BoxItem boxItem = Child<BoxItem>(CityScene.ui, "BoxItem");
		// A box entry for item 1 puts the building in hand, the same way a purchase does.
		boxItem.createFurniture = CityScene.createFurniture;
		boxItem.itemNo = 1;
		boxItem.OnClick();
		Host.Step();
		bakery = CityScene.createFurniture.currentFurniture;
		Drag(bakery, new Vector3(650f, -150f, 0f));
		CityScene.selectBuilding.BuildingMoveFinish();
		Host.Step();
		// Placed from the box, the row is Cage1 at the stored position and the building has
		// production time left.
		Assert.Equal(new[] { (int)UseFlagType.Cage1, 630, -106 }, new[] { Row(CategoryType.Building, 1).use_flag, Row(CategoryType.Building, 1).state01, Row(CategoryType.Building, 1).state02 });
		Assert.Equal(1, CreateFurniture.BuildingNum);
		Assert.True(bakery.buildingItem.restTime > 0f);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheLevelLimitStopsOneMoreBuilding()
	{
		StartGame();
		SaveData.instance.data.coinNum = 5000;
		// Two more bakeries inserted before entering the town bring the count to 3, shown as 3/3.
		SaveData.instance.oRMAccess.InsertDataItem(CategoryType.Building, 1, 630, -106, 1, 0, 1, 0, 0, 0, 0, 0, UseFlagType.Cage1);
		SaveData.instance.oRMAccess.InsertDataItem(CategoryType.Building, 1, -630, -106, 2, 0, 1, 0, 0, 0, 0, 0, UseFlagType.Cage1);
		EnterTown();
		ShopWindow shop = MakeShop(BuyDiamondWindow.Category.Building);
		Assert.Equal("3/3", Get<UILabel>(shop, "buildingLimitLabel").text);

		FurnitureManager last = CityScene.createFurniture.currentFurniture;
		// At the limit, the limit window opens in place of the confirmation. Calling
		// SetPriceAndBuy directly then changes neither the held building nor the coins.
		Entries(shop)[1].OpenConfirmationWindow();
		Assert.True(shop.limitWindow.openFlag);
		Assert.False(shop.confirmationWindow.openFlag);
		Entries(shop)[1].SetPriceAndBuy(true);
		Host.Step();
		Assert.Same(last, CityScene.createFurniture.currentFurniture);
		Assert.Equal(5000, SaveData.instance.data.coinNum);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ADragPansTheCameraWithinTheBackgroundAndAPinchZoomsWithinItsBounds()
	{
		LoadTown();
		Transform camera = CityScene.camera.transform;
		Host.TouchBegin(0, new Vector2(360f, 1100f));
		Host.Step();
		Host.TouchMove(0, new Vector2(460f, 1100f));
		Host.Step();
		// A 100-pixel drag to the right moves the camera 300 to the left, against the finger.
		Assert.Equal(-300f, camera.localPosition.x, 2);
		// A further 1000 pixels would carry it far past the edge, so x stops at the clamp below.
		Host.TouchMove(0, new Vector2(1460f, 1100f));
		Host.Step();
		// half of the background's width beyond the screen's at size 3: (4096 - 480 * 3) / 2
		Assert.Equal(-1328f, camera.localPosition.x, 2);
		Host.TouchEnd(0);
		Host.Step();

		// fingers closing zoom out, up to the town's largest size; spreading zooms in down to its least
		Host.TouchBegin(0, new Vector2(200f, 1100f));
		Host.TouchBegin(1, new Vector2(520f, 1100f));
		// A short wait so both touches have begun before one of them moves.
		Host.Run(0.1f);
		Host.TouchMove(1, new Vector2(420f, 1100f));
		Host.Step();
		// Closing the fingers raises the size to 3.25; spreading them wide drops it to 1.15.
		Assert.Equal(3.25f, CityScene.camera.orthographicSize, 3);
		Host.TouchMove(1, new Vector2(1400f, 1100f));
		Host.Step();
		Assert.Equal(1.15f, CityScene.camera.orthographicSize, 3);
		Host.TouchEnd(0);
		Host.TouchEnd(1);
		Host.Run(2f);
		// Once both fingers lift the size returns to 1.5 within two seconds, so the pinch reaches
		// below 1.5 only while it is held.
		Assert.Equal(1.5f, CityScene.camera.orthographicSize, 3);
		Assert.Empty(Host.Errors);
	}

	// a row as the shop's purchase writes it, with its timer, before the town is loaded
	static void AddBuilding(CategoryType type, int itemNo, int identityNo, int x, int y, int restTime, UseFlagType useFlag)
	{
		// The same timer goes into both time fields of the row and into the save's building items,
		// so the town starts the building with that much time left.
		SaveData.instance.oRMAccess.InsertDataItem(type, itemNo, x, y, identityNo, 0, 1, restTime, restTime, 0, 0, 0, useFlag);
		SaveData.instance.AddBuildingItem(type, itemNo, identityNo, restTime, restTime, 0);
	}

	static void TapOn(FurnitureManager furniture)
	{
		Host.Tap(ScreenOf(furniture.transform.localPosition));
	}

	[Fact]
	public void ANewBuildingShowsItsConstructionAndATapAfterTheSpeedUpCompletesIt()
	{
		StartGame();
		// A cafe with 120 seconds of construction, in use as Cage.
		AddBuilding(CategoryType.Building, 2, 0, 630, -106, 120, UseFlagType.Cage);
		EnterTown();
		FurnitureManager cafe = Placed(CategoryType.Building, 2);
		Assert.True(Get<GameObject>(cafe, "constructionObject").activeSelf);

		// before its time a tap only shows the meter
		TapOn(cafe);
		Assert.Equal((int)UseFlagType.Cage, Row(CategoryType.Building, 2).use_flag);
		Assert.True(cafe.meterObject.activeSelf);
		// Seconds after entering, 120 seconds shows as 00:01:5 followed by one digit.
		Assert.StartsWith("00:01:5", Get<UILabel>(cafe, "timeLabel").text);

		// the diamond speed-up finishes it, reported as a construction's
		ShorterWorkingWindow window = MakeShorterWorkingWindow();
		// One diamond is enough. The window's OK spends it, and the request recorded under "88"
		// carries coin fields of 0.
		SaveData.instance.data.diamondPoint = 1;
		cafe.Shortening();
		Host.Step();
		window.ClickOk();
		Dictionary<string, string> sent = null;
		Assert.True(Host.RunUntil(() => (sent = FarmTests.Sent("88")) != null));
		Assert.Equal(new[] { "0", "0" }, new[] { sent["coin_type"], sent["coin_after"] });
		// A second passes before the finish shows: the construction object is hidden and the flag
		// is shown.
		Host.Run(1f);
		Assert.False(Get<GameObject>(cafe, "constructionObject").activeSelf);
		Assert.True(cafe.flagSpriteRenderer.gameObject.activeSelf);
		TapOn(cafe);
		// The tap after that starts production: Cage1, a 300-second timer in state06, and no coins
		// paid out.
		Assert.Equal((int)UseFlagType.Cage1, Row(CategoryType.Building, 2).use_flag);
		// production starts on the master's create time
		Assert.Equal(300, Row(CategoryType.Building, 2).state06);
		Assert.Equal(0, SaveData.instance.data.coinNum);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AProducingBuildingsTimerRunsDownAndATapThenCollectsItsCoinsAndRestartsIt()
	{
		LoadTown();
		FurnitureManager bakery = Placed(CategoryType.Building, 1);
		TapOn(bakery);
		// Before the 60-second timer runs out, a tap gives nothing.
		Assert.Equal(0, SaveData.instance.data.coinNum);

		Host.Run(60f);
		Assert.Equal(0f, bakery.buildingItem.restTime);
		TapOn(bakery);
		// After the timer, a tap gives 50 coins and restarts the timer at 60.
		Assert.Equal(50, SaveData.instance.data.coinNum);
		Assert.Equal(60f, bakery.buildingItem.restTime);
		Assert.Equal(60, Row(CategoryType.Building, 1).state06);
		// the header counts the coins in as they fly there
		Assert.Equal("0", CityScene.cityHeader.coinLabel.text);
		Host.Run(2f);
		Assert.Equal("50", CityScene.cityHeader.coinLabel.text);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ATreesHarvestGoesToTheTownStock()
	{
		StartGame();
		// A tree with no time left, so the first tap harvests it.
		AddBuilding(CategoryType.Tree, 1, 0, 630, -106, 0, UseFlagType.Cage1);
		EnterTown();
		FurnitureManager tree = Placed(CategoryType.Tree, 1);
		TapOn(tree);
		// three apples, and the next ones in five minutes
		Assert.Equal(3, SaveData.instance.GetItemCityNum(ORMAccessMst.MstItemCategory.fruit, 1));
		Assert.Equal(300f, tree.buildingItem.restTime);
		Assert.Empty(Host.Errors);
	}

	internal static ShorterWorkingWindow MakeShorterWorkingWindow()
	{
		GameObject go = Boot.Child(CityScene.ui, "ShorterWorkingWindow");
		ShorterWorkingWindow window = go.AddComponent<ShorterWorkingWindow>();
		Set(window, "messageWindow", ShopScene.Window(go, "Message"));
		Set(window, "confirmsionWindow", ShopScene.Window(go, "Confirmation"));
		BuyDiamondWindow buy = Child<BuyDiamondWindow>(go, "BuyDiamondWindow");
		buy.checkWindow = ShopScene.CheckWindow(go);
		Set(window, "buyDiamondWindow", buy);
		Set(window, "payNum", Child<UILabel>(go, "PayNum"));
		// Registered on the window manager, where the building's Shortening finds it.
		CityScene.cageWindowManager.shorterWorkingWindow = window;
		return window;
	}

	static ExtensionManager MakeExtension()
	{
		GameObject go = Boot.Child(CityScene.city, "Extension");
		go.SetActive(false);
		// Built inactive, and each of its three animators is hidden and given an ExtensionAnime
		// that points back to the manager, so SmokeEnd can reach it.
		ExtensionManager extension = go.AddComponent<ExtensionManager>();
		foreach (string renderer in new[] { "grid", "ground" })
		{
			Set(extension, renderer, Child<SpriteRenderer>(go, renderer));
		}
		foreach (string child in new[] { "extensionL", "extensionR", "collider2DSEParent", "collider2DSWParent", "animalCollider2DSEParent", "animalCollider2DSWParent" })
		{
			Set(extension, child, Boot.Child(go, child));
		}
		BuyDiamondButton button = Child<BuyDiamondButton>(go, "Buy");
		button.itemType = BuyDiamondButton.ItemType.Extension;
		button.immediateFlag = true;
		button.buyDiamondWindow = Child<BuyDiamondWindow>(go, "BuyDiamondWindow");
		button.buyDiamondWindow.checkWindow = ShopScene.CheckWindow(go);
		Set(extension, "buyDiamondButton", button);
		Set(extension, "extensionWindow", ShopScene.Window(go, "ExtensionWindow"));
		Set(extension, "notEnoughLevelWindow", ShopScene.Window(go, "NotEnoughLevel"));
		Set(extension, "notEnoughLevelWindowText", Child<UILabel>(go, "NotEnoughLevelText"));
		for (int i = 0; i < 3; i++)
		{
			Animator anime = Child<Animator>(go, "Anime" + i);
			Set(anime.gameObject.AddComponent<ExtensionAnime>(), "extensionManager", extension);
			anime.gameObject.SetActive(false);
			Get<List<Animator>>(extension, "extensionAnimeList").Add(anime);
		}
		go.SetActive(true);
		Host.Step();
		return extension;
	}

	[Fact]
	public void TheExtensionTakesItsCoinsAtItsLevelAndIsRefusedBelowIt()
	{
		LoadTown();
		SaveData.instance.data.coinNum = 60000;
		ExtensionManager extension = MakeExtension();
		BuyDiamondButton buy = Get<BuyDiamondButton>(extension, "buyDiamondButton");

		// level 1 may not extend: the window names the level needed
		extension.OpenExtensionWindow();
		Assert.True(Get<MessageWindow>(extension, "notEnoughLevelWindow").openFlag);
		Assert.Contains("2", Get<UILabel>(extension, "notEnoughLevelWindowText").text);
		Assert.False(Get<MessageWindow>(extension, "extensionWindow").openFlag);

		SaveData.instance.data.level = 2;
		extension.OpenExtensionWindow();
		Assert.True(Get<MessageWindow>(extension, "extensionWindow").openFlag);
		buy.OpenBuyWindow();
		Host.Step();
		// At level 2 the buy takes 5000 (60000 to 55000), sets the extension to 1 and shows the
		// first animation; after SmokeEnd the ground is ground_2.
		Assert.Equal(55000, SaveData.instance.data.coinNum);
		Assert.Equal(1, SaveData.instance.data.extension);
		Assert.True(Get<List<Animator>>(extension, "extensionAnimeList")[0].gameObject.activeSelf);
		Get<List<Animator>>(extension, "extensionAnimeList")[0].GetComponent<ExtensionAnime>().SmokeEnd();
		Assert.Equal("ground_2", Get<SpriteRenderer>(extension, "ground").sprite.name);

		// the next one needs level 4
		extension.OpenExtensionWindow();
		Assert.Contains("4", Get<UILabel>(extension, "notEnoughLevelWindowText").text);
		Assert.Equal(55000, SaveData.instance.data.coinNum);
		Assert.Empty(Host.Errors);
	}

	static DecorationManager MakeDecorations()
	{
		// the template is active in the scene, as the copies of a visited town need it
		FurnitureManager template = CityScene.MakeFurnitureBase(CityScene.city, "decorationSlot", CategoryType.Decoration, ORMAccessMst.BuildingCategory.decoration);
		DecorationManager decorations = Child<DecorationManager>(CityScene.city, "DecorationManager");
		decorations.decorationBase = template;
		CityScene.cageManager.decorationManager = decorations;
		Host.Step();
		return decorations;
	}

	[Fact]
	public void DecorationsInUseAreShownAtHomeAndTheVisitedTownsAtTheirPlaces()
	{
		StartGame();
		// Item 2 is in use and item 3 is only owned, so only 2 shows among the 32 slots. Index 2
		// holds the in-use row, matching its item number.
		SaveData.instance.oRMAccess.InsertDataItem(CategoryType.Decoration, 2, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, UseFlagType.Cage1);
		SaveData.instance.oRMAccess.InsertDataItem(CategoryType.Decoration, 3, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, UseFlagType.Get);
		EnterTown();
		List<FurnitureManager> slots = MakeDecorations().decorationList;
		Assert.Equal(32, slots.Count);
		Assert.Equal(new[] { 2 }, slots.Where(d => d.gameObject.activeSelf).Select(d => d.itemNo));
		Assert.NotNull(slots[2].useItem);

		// The static visit state is reset in finally, so a failed assert can't leave later tests
		// in visit mode.
		try
		{
			VisitManager.VisitMode = true;
			VisitManager.userOuchiInfo = new VisitManager.UserOuchiInfo();
			VisitManager.userOuchiInfo.decoration = new[] { new VisitManager.Decoration { id = 5, x = 100f, y = -50f } };
			// In visit mode only the visited town's decorations are built: one slot, id 5, at 100,
			// -50.
			slots = MakeDecorations().decorationList;
			Assert.Equal(5, slots.Single().itemNo);
			Assert.True(slots[0].gameObject.activeSelf);
			Assert.Equal(new Vector2(100f, -50f), (Vector2)slots[0].transform.localPosition);
		}
		finally
		{
			VisitManager.VisitMode = false;
			VisitManager.userOuchiInfo = null;
		}
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheFeelingCheckWindowOpensTheShopOnItsTab()
	{
		LoadTown();
		ShopWindow shop = MakeShop(BuyDiamondWindow.Category.Tree, BuyDiamondWindow.Category.Building);
		// With tabOpenCategory set to Building, SetTabOpen opens the shop on the building tab,
		// whose entries show the building prices.
		Set(shop, "tabOpenCategory", BuyDiamondWindow.Category.Building);
		FeelingCheckWindow feeling = Child<FeelingCheckWindow>(CityScene.ui, "FeelingCheckWindow");
		Set(feeling, "messageWindow", ShopScene.Window(feeling.gameObject, "Message"));
		feeling.furnitureShopWindow = shop;
		// Country US gives the message in English.
		Global.country = "US";
		feeling.OpenWindow();
		Host.Step();
		Assert.Equal("Check how your cats feel", Get<MessageWindow>(feeling, "messageWindow").text);

		feeling.SetTabOpen();
		Assert.True(shop.messageWindow.openFlag);
		Assert.Equal(new[] { "100", "500", "1200" }, Entries(shop).Select(e => Get<UILabel>(e, "recipeMoneyLabel").text));
		Assert.EndsWith("_on", shop.tabItemList[1].tabSprite.spriteName);
		Assert.Empty(Host.Errors);
	}

	// a town cat as the scene holds it: its sprite, the body that buildings push (CollisionCheck2DAnimal) and on
	// the body the trigger that finds food (CollisionCheck2DFood)
	static CatManager MakeCat(Vector3 pos)
	{
		GameObject go = Boot.Child(CityScene.furnitureParent, "Cat");
		go.SetActive(false);
		CatManager cat = go.AddComponent<CatManager>();
		cat.catSprite = Child<SpriteRenderer>(go, "Sprite");
		GameObject body = Boot.Child(go, "Collision");
		body.tag = "Animal";
		body.AddComponent<Rigidbody2D>();
		// A 40x40 body and a 200x200 trigger: the food test places a cat 180 from the food, clear
		// of the food's footprint but inside this reach.
		body.AddComponent<BoxCollider2D>().size = new Vector2(40f, 40f);
		Set(body.AddComponent<CollisionCheck2DAnimal>(), "catManager", cat);
		BoxCollider2D reach = Child<BoxCollider2D>(body, "Food");
		reach.isTrigger = true;
		reach.size = new Vector2(200f, 200f);
		Set(reach.gameObject.AddComponent<CollisionCheck2DFood>(), "catManager", cat);
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = pos;
		CityScene.cageManager.catList.Add(cat);
		go.SetActive(true);
		return cat;
	}

	[Fact]
	public void TwoTapsOnTheGroundWithinHalfASecondSendTheCatsThere()
	{
		LoadTown();
		CatManager cat = MakeCat(new Vector3(600f, -500f, 0f));
		Vector2 ground = ScreenOf(new Vector3(-600f, -500f, 0f));
		// Taps 0.6 s apart don't count as a double tap. The third tap, right after the second,
		// does, and sends the cat walking.
		Host.Tap(ground);
		Host.Run(0.6f);
		Host.Tap(ground);
		Assert.Equal(CatManager.MotionType.None, cat.motionType);
		Host.Tap(ground);
		Assert.Equal(CatManager.MotionType.Walk, cat.motionType);
		// The ground point is to the left of the cat, so the cat turns: GetReverce is true.
		Assert.True(cat.GetReverce());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ABuildingPushesACatOutOfItsFootprint()
	{
		LoadTown();
		FurnitureManager shop = Placed(CategoryType.Shop, 1);
		CatManager cat = MakeCat(shop.transform.localPosition + new Vector3(150f, 30f, 0f));
		Host.Run(0.1f);
		// out the shorter way: right, to the edge of the shop's two-tile footprint (half width 189.9)
		Assert.Equal(shop.transform.localPosition.x + 189.9f + 20f, cat.transform.localPosition.x, 1);
		Assert.Equal(shop.transform.localPosition.y + 30f, cat.transform.localPosition.y, 1);
		// The collision body moves with the cat; its local offset stays zero.
		Assert.Equal(Vector3.zero, cat.transform.Find("Collision").localPosition);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ACatEatsTheFoodItsTriggerTouches()
	{
		StartGame();
		SaveData.instance.oRMAccess.InsertDataItem(CategoryType.Food, 1, 600, -500, 0, 0, 1, 0, 0, 0, 0, 0, UseFlagType.Cage1);
		EnterTown();
		FurnitureManager food = Placed(CategoryType.Food, 1);
		// clear of the food's one-tile footprint (half width 94.9), within the cat's reach
		MakeCat(food.transform.localPosition + new Vector3(180f, 0f, 0f));
		Host.Step();
		// The first frame marks the food row as Sell; the next frame destroys the object, so
		// Unity's == null check becomes true.
		Assert.Equal((int)UseFlagType.Sell, Row(CategoryType.Food, 1).use_flag);
		Host.Step();
		Assert.True(food == null);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ASwingShowsTheRoofOfItsItemAndKnowsWhenACatRidesIt()
	{
		LoadTown();
		GameObject go = Boot.Child(CityScene.furnitureParent, "Swing");
		go.SetActive(false);
		SwingManager swing = go.AddComponent<SwingManager>();
		swing.itemNo = 3;
		swing.roof = Child<UISprite>(go, "Roof");
		swing.stationaryMove = go.AddComponent<StationaryMove>();
		swing.stationaryMove.cageManager = CityScene.cageManager;
		go.SetActive(true);
		Host.Step();
		// Item 3 shows roof swing_3_2 on start, and with no rider the sound timer is 0.
		Assert.Equal("swing_3_2", swing.roof.spriteName);
		Assert.Equal(0f, Get<float>(swing, "sePlayTime"));

		// A cat placed under the swing's transform counts as riding it, and the sound timer
		// starts.
		MakeCat(Vector3.zero).transform.parent = go.transform;
		Host.Step();
		Assert.True(Get<float>(swing, "sePlayTime") > 0f);
		Assert.Empty(Host.Errors);
	}
}
