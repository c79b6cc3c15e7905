using System.Collections.Generic;
using System.Linq;
using ORMAccessMst;
using UnityEngine;
using Xunit;

// Crop fields (plant and harvest by dragging) and the restaurant's recipe list (cooking, paying missing materials in diamonds)
public class FarmTests : TestBase
{
	// the recipe window as the town scene holds it, with its row template and the shared coin check window
	static RecipeWindow MakeRecipeWindow()
	{
		CageWindowManager windows = CageWindowManager.Instance != null ? CageWindowManager.Instance : Make<CageWindowManager>("CageWindowManager");
		windows.buyCheckWindow = ShopScene.CheckWindow(windows.gameObject);

		RecipeWindow recipeWindow = Make<RecipeWindow>("RecipeWindow");
		windows.recipeWindow = recipeWindow;
		BuyDiamondWindow buy = Make<BuyDiamondWindow>("BuyDiamondWindow");
		buy.checkWindow = windows.buyCheckWindow;
		Set(recipeWindow, "buyDiamondWindow", buy);
		Set(recipeWindow, "messageWindow", Window("RecipeMessage"));
		recipeWindow.confirmationMessageWindow = Window("Confirmation");
		Set(recipeWindow, "chargeMessageWindow", Window("Charge"));
		Set(recipeWindow, "createFoodSprite", Make<UISprite>("CreateFood"));
		Set(recipeWindow, "createFoodNameLabel", Make<UILabel>("CreateFoodName"));
		Set(recipeWindow, "materialValueLabel", Make<UILabel>("MaterialValue"));
		Set(recipeWindow, "notEnoughMaterialSpriteList", Children<UISprite>(recipeWindow.gameObject, "Short", 4));
		Set(recipeWindow, "notEnoughMaterialNumList", Children<UILabel>(recipeWindow.gameObject, "ShortNum", 4));

		RecipeItem row = Child<RecipeItem>(recipeWindow.gameObject, "RecipeItem");
		Set(row, "newLabel", Child<UILabel>(row.gameObject, "New"));
		row.recipeItemSprite = Child<UISprite>(row.gameObject, "Sprite");
		row.recipeNameLabel = Child<UILabel>(row.gameObject, "Name");
		row.recipeHaveNumLabel = Child<UILabel>(row.gameObject, "Have");
		Set(row, "recipeTimeLabel", Child<UILabel>(row.gameObject, "Time"));
		Set(row, "recipeMoneyLabel", Child<UILabel>(row.gameObject, "Money"));
		row.recipeMaterialSpriteList = Children<UISprite>(row.gameObject, "Material", 4);
		row.recipeMaterialNumList = Children<UILabel>(row.gameObject, "MaterialNum", 4);
		row.gameObject.SetActive(false);
		Set(recipeWindow, "recipeItemBase", row);
		return recipeWindow;
	}

	// opens the list and taps the row of the recipe, then the confirmation's OK
	static void Cook(RecipeWindow recipeWindow, int recipeId)
	{
		recipeWindow.Create();
		Host.Step();
		RecipeItem row = recipeWindow.recipeItemList.First(r => r.gameObject.activeSelf && r.recipe.id == recipeId);
		row.gameObject.SendMessage("SetCreateFood");
		Assert.True(recipeWindow.confirmationMessageWindow.openFlag);
		recipeWindow.gameObject.SendMessage("CheckMaterial");
		Host.Step();
	}

	// the last InsertUserItems of the category that the server got from this device
	internal static Dictionary<string, string> Sent(string itemCategory)
	{
		return Boot.server.Calls.Select(c => c.Value).LastOrDefault(f => f.ContainsKey("item_category") && f["item_category"] == itemCategory && f["device_id"] == Global.deviceId);
	}

	static int Stock(MstItemCategory category, int itemId)
	{
		return SaveData.instance.GetItemCityNum(category, itemId);
	}

	[Fact]
	public void CookingTakesTheMaterialsAndCoinsAndTheRestaurantServesTheDishWhenItsTimeIsUp()
	{
		StartGame();
		EnterTown();
		SaveData save = SaveData.instance;
		// a salad: two carrots, one cabbage, 10 coins, 120 s
		save.AddItemCityNew(MstItemCategory.recipe, 1);
		save.AddItemCity(MstItemCategory.vegetables, 1, 3, false);
		save.AddItemCity(MstItemCategory.vegetables, 2, 1, false);
		save.data.coinNum = 25;
		RecipeWindow recipeWindow = MakeRecipeWindow();

		// a tap on the empty restaurant opens the recipe list
		FurnitureManager restaurant = CityTests.Placed(ORMAccess.CategoryType.Restaurant, 1);
		Host.Tap(OnScreen(restaurant, -100f));
		Host.Step();
		RecipeItem row = recipeWindow.recipeItemList[0];
		Assert.Equal("x2", row.recipeMaterialNumList[0].text);
		Assert.True(Get<UILabel>(row, "newLabel").gameObject.activeSelf);
		// the new mark is cleared once shown
		Assert.Equal(1, save.GetItemCityList(MstItemCategory.recipe)[0]);

		Cook(recipeWindow, 1);
		Assert.Equal(1, Stock(MstItemCategory.vegetables, 1));
		Assert.Equal(0, Stock(MstItemCategory.vegetables, 2));
		Assert.Equal(15, save.data.coinNum);
		Assert.Equal(9, restaurant.buildingItem.createNo);
		Assert.Equal(120f, restaurant.buildingItem.maxTime);
		Assert.False(recipeWindow.confirmationMessageWindow.openFlag);

		// the dish is served when its two minutes are up: a tap before gives nothing
		Host.Tap(OnScreen(restaurant, -100f));
		Host.Step();
		Assert.Equal(0, Stock(MstItemCategory.food, 1));
		Assert.False(restaurant.foodSpriteRenderer.gameObject.activeSelf);
		Host.Step(120f);
		Host.Step();
		Assert.Equal("food_1", restaurant.foodSpriteRenderer.sprite.name);
		Assert.True(restaurant.foodSpriteRenderer.gameObject.activeSelf);
		Host.Tap(OnScreen(restaurant, -100f));
		Host.Step();
		Assert.Equal(1, Stock(MstItemCategory.food, 1));
		Assert.Equal(0, restaurant.buildingItem.createNo);
		Assert.False(restaurant.foodSpriteRenderer.gameObject.activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CookingWithoutTheCoinsOpensTheCoinCheckAndTakesNothing()
	{
		StartGame();
		SaveData save = SaveData.instance;
		save.AddItemCity(MstItemCategory.recipe, 1, 1, false);
		save.AddItemCity(MstItemCategory.vegetables, 1, 2, false);
		save.AddItemCity(MstItemCategory.vegetables, 2, 1, false);
		save.data.coinNum = 9;
		RecipeWindow recipeWindow = MakeRecipeWindow();

		Cook(recipeWindow, 1);
		Assert.True(CageWindowManager.Instance.buyCheckWindow.messageWindow.openFlag);
		Assert.Equal(9, save.data.coinNum);
		Assert.Equal(2, Stock(MstItemCategory.vegetables, 1));
		Assert.Equal(0, save.GetBuildingItem(ORMAccess.CategoryType.Restaurant, 1, 0).createNo);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void MissingMaterialsArePaidInDiamondsByTheStartedTenMinutes()
	{
		StartGame();
		SaveData save = SaveData.instance;
		// a vegetable pie: two potatoes (600 s), two corn (900 s), one carrot (60 s), 50 coins; one potato held
		save.AddItemCity(MstItemCategory.recipe, 4, 1, false);
		save.AddItemCity(MstItemCategory.vegetables, 4, 1, false);
		save.data.coinNum = 50;
		save.data.diamondPoint = 4;
		RecipeWindow recipeWindow = MakeRecipeWindow();
		MessageWindow charge = Get<MessageWindow>(recipeWindow, "chargeMessageWindow");

		// 600 + 1800 + 60 = 2460 s short: five diamonds
		Cook(recipeWindow, 4);
		Assert.True(charge.openFlag);
		Assert.Equal("x5", Get<UILabel>(recipeWindow, "materialValueLabel").text);
		Assert.Equal(50, save.data.coinNum);

		// four diamonds are not enough: the diamond check opens and nothing is cooked
		recipeWindow.CreateByDiamond();
		Assert.Equal(4, save.data.diamondPoint);
		Assert.Equal(0, save.GetBuildingItem(ORMAccess.CategoryType.Restaurant, 1, 0).createNo);

		save.data.diamondPoint = 7;
		recipeWindow.CreateByDiamond();
		Assert.Equal(2, save.data.diamondPoint);
		Assert.Equal(0, save.data.coinNum);
		Assert.Equal(0, Stock(MstItemCategory.vegetables, 4));
		Assert.Equal(12, save.GetBuildingItem(ORMAccess.CategoryType.Restaurant, 1, 0).createNo);
		Assert.False(charge.openFlag);

		// the payment is reported to the server: recipe 4, the potatoes and corn short, five diamonds, two left
		Dictionary<string, string> sent = null;
		Assert.True(Host.RunUntil(() => (sent = Sent("88")) != null));
		Assert.Equal("4", sent["item_id"]);
		Assert.Equal("2", sent["coin_type"]);
		Assert.Equal("1", sent["coin_usage"]);
		Assert.Equal("2", sent["user_state01"]);
		Assert.Equal("5", sent["coin_before"]);
		Assert.Equal("2", sent["coin_after"]);
		Assert.Empty(Host.Errors);
	}

	// the seed picker on the town's UI side, with its button template
	static SelectVegetables MakeSeedPicker()
	{
		GameObject go = Boot.Child(CityScene.ui, "SelectVegetables");
		SelectVegetables picker = go.AddComponent<SelectVegetables>();
		UIPanel panel = Child<UIPanel>(go, "Panel");
		Set(picker, "panel", panel);
		Set(picker, "camera", CityScene.camera);
		Set(picker, "myCamera", CityScene.uiCamera);
		Set(picker, "currentCropSprite", Child<UISprite>(go, "CurrentCrop"));
		UISprite background = Child<UISprite>(panel.gameObject, "Background");
		background.SetDimensions(200, 140);
		Set(picker, "background", background);
		SelectVegetablesButton button = Child<SelectVegetablesButton>(panel.gameObject, "Button");
		Set(button, "icon", Child<UISprite>(button.gameObject, "Icon"));
		Set(button, "time", Child<UILabel>(button.gameObject, "Time"));
		Set(button, "haveNum", Child<UILabel>(button.gameObject, "HaveNum"));
		Set(picker, "selectVegetablesButtonBase", button);
		return picker;
	}

	// a point of the field on the screen; dx (town units) keeps the finger off the neighbour's collider
	static Vector2 OnScreen(FurnitureManager field, float dx = 0f)
	{
		return CityScene.camera.WorldToScreenPoint(field.transform.parent.TransformPoint(field.transform.localPosition + new Vector3(dx, 0f, 0f)));
	}

	// the finger moves on: a device moves the mouse position with the touch
	static void Drag(Vector2 position)
	{
		Host.TouchMove(0, position);
		Host.MousePosition = position;
		Host.Step();
	}

	// the town with the seed picker; its two crop fields
	static List<FurnitureManager> StartTown()
	{
		EnterTown();
		MakeSeedPicker();
		Host.Step();
		return Object.FindObjectsOfType<FurnitureManager>().Where(f => f.itemType == ORMAccess.CategoryType.Crop && f.useItem != null).OrderBy(f => f.identityNo).ToList();
	}

	// a seed of the open picker pressed and dragged out of it over the fields
	static void DragSeed(SelectVegetablesButton seed, params FurnitureManager[] fields)
	{
		Host.TouchBegin(0, new Vector2(5, 5));
		Host.MousePosition = new Vector2(5, 5);
		Host.Step();
		seed.OnPointerDown(null);
		seed.OnPointerExit(null);
		for (int i = 0; i < fields.Length; i++)
		{
			Drag(OnScreen(fields[i], i == 0 ? -150f : 150f));
		}
		Host.TouchEnd(0);
		Host.Step();
	}

	[Fact]
	public void ASeedDraggedOverTwoFieldsPlantsThemAndRipeFieldsAreHarvestedByDragging()
	{
		StartGame();
		List<FurnitureManager> fields = StartTown();
		SelectVegetables picker = SelectVegetables.Instance;
		Assert.Equal(2, fields.Count);

		// a tap on an empty field opens the seed picker: one button a vegetable, with its grow time
		Host.Tap(OnScreen(fields[0], -150f));
		Host.Step();
		Assert.Equal(5, picker.selectVegetablesButtonList.Count);
		SelectVegetablesButton tomato = picker.selectVegetablesButtonList[2];
		Assert.Equal("5", Get<UILabel>(tomato, "time").text.Substring(0, 1));
		Assert.Equal("x0", Get<UILabel>(tomato, "haveNum").text);

		DragSeed(tomato, fields[0], fields[1]);
		Assert.False(SelectVegetables.CropMode);
		foreach (FurnitureManager field in fields)
		{
			Assert.Equal(3, field.buildingItem.createNo);
			Assert.Equal(300f, field.buildingItem.maxTime);
			Assert.InRange(field.buildingItem.restTime, 299f, 300f);
			Assert.Equal(3, SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Crop, 1, field.identityNo).state09);
		}

		// an unripe field gives nothing
		Host.Tap(OnScreen(fields[0], -150f));
		Host.Step();
		Assert.Equal(0, Stock(MstItemCategory.vegetables, 3));
		Assert.Equal(3, fields[0].buildingItem.createNo);

		// the crop grows through its stages; five minutes later a drag from one ripe field over the other harvests both
		Assert.Equal("crop_3_1", fields[0].spriteRenderer.sprite.name);
		Host.Step(150f);
		Host.Step();
		Assert.Equal("crop_3_2", fields[0].spriteRenderer.sprite.name);
		Host.Step(150f);
		Host.Step();
		Assert.Equal("crop_3_3", fields[0].spriteRenderer.sprite.name);
		Assert.Equal("flag_vegetables_3", fields[0].flagSpriteRenderer.sprite.name);
		Host.TouchBegin(0, OnScreen(fields[0], -150f));
		Host.MousePosition = OnScreen(fields[0], -150f);
		Host.Step();
		Drag(OnScreen(fields[1], 150f));
		Host.TouchEnd(0);
		Host.Step();
		Assert.Equal(2, Stock(MstItemCategory.vegetables, 3));
		Assert.Equal("x2", Get<UILabel>(tomato, "haveNum").text);
		Assert.All(fields, f => Assert.Equal(0, f.buildingItem.createNo));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AGrowingFieldIsFinishedForADiamondPerStartedTenMinutes()
	{
		StartGame();
		List<FurnitureManager> fields = StartTown();
		ShorterWorkingWindow shorter = CityTests.MakeShorterWorkingWindow();
		BuyDiamondWindow buy = Get<BuyDiamondWindow>(shorter, "buyDiamondWindow");
		Host.Tap(OnScreen(fields[0], -150f));
		Host.Step();
		// corn grows for 900 s: two diamonds
		DragSeed(SelectVegetables.Instance.selectVegetablesButtonList[4], fields[0]);
		SaveData.instance.data.diamondPoint = 1;

		fields[0].Shortening();
		Host.Step();
		Assert.Equal("2", Get<UILabel>(shorter, "payNum").text);
		shorter.ClickOk();
		Assert.True(buy.checkWindow.messageWindow.openFlag);
		Assert.Equal(1, SaveData.instance.data.diamondPoint);
		Assert.True(fields[0].buildingItem.restTime > 0);

		SaveData.instance.data.diamondPoint = 3;
		shorter.ClickOk();
		Assert.Equal(1, SaveData.instance.data.diamondPoint);
		Assert.Equal(0f, fields[0].buildingItem.restTime);
		Assert.False(Get<MessageWindow>(shorter, "messageWindow").openFlag);
		// reported as a rest-time shortening of the corn field
		Dictionary<string, string> sent = null;
		Assert.True(Host.RunUntil(() => (sent = Sent("88")) != null));
		Assert.Equal("1", sent["coin_type"]);
		Assert.Equal("5", sent["coin_usage"]);
		Assert.Equal("2", sent["coin_before"]);
		Assert.Equal("1", sent["coin_after"]);

		// the ripe field is harvested at once
		Host.Tap(OnScreen(fields[0], -150f));
		Host.Step();
		Assert.Equal(1, Stock(MstItemCategory.vegetables, 5));
		Assert.Empty(Host.Errors);
	}
}
