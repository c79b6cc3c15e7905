/*
 * Each test builds a stage screen by hand, with its fields wired through Make, Child, Window and
 * reflection Set, then checks the saved game data, the statics the ready window sets and the
 * visible objects. MakeReady assembles and opens the ready window with its stage mode, blocks,
 * header and three booster cells. The tests differ only in the saved stars, diamonds, lives and
 * stock set before it. Dispose puts the ready window's statics back after every test. The mission,
 * result and wheel game tests build their own objects.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The stage screens: the ready window, the mission window, the result window; the wheel game's switch
public class StageTests : TestBase
{
	/// <summary>
	/// Handles a test needs after MakeReady returns; most of the ReadyWindow fields they fill are
	/// private and set by reflection.
	/// </summary>
	class Ready
	{
		public ReadyWindow window;
		public StageModeManager stageMode;
		public BlockManager blocks;
		public MessageWindow noLife;
		public MessageWindow buyCheck;
		public CityHeader header;
		public StageItem rainbow, bomb, cross;
		public UILabel stageNum;
		public List<UISprite> stars = new List<UISprite>();
		public List<StageUnlockItem> unlocks = new List<StageUnlockItem>();
	}

	/// <summary>
	/// A booster cell whose check sprite starts hidden. The tests read that sprite's visibility as
	/// the checked state and the buy button's itemType as the booster bought.
	/// </summary>
	static StageItem Item(GameObject parent, string name, BuyDiamondButton.ItemType type)
	{
		StageItem item = Child<StageItem>(parent, name);
		item.buyButton = Child<BuyDiamondButton>(item.gameObject, "Buy");
		item.buyButton.itemType = type;
		item.checkSprite = Child<UISprite>(item.gameObject, "Check");
		item.checkSprite.gameObject.SetActive(false);
		item.numLabel = Child<UILabel>(item.gameObject, "Num");
		return item;
	}

	// the ready window as the stage scene holds it, opened
	static Ready MakeReady()
	{
		Ready r = new Ready();
		GameObject root = new GameObject("ReadyWindow");
		// The root is inactive while ReadyWindow is added and wired, so its Awake and OnEnable
		// wait for the SetActive(true) below.
		root.SetActive(false);
		r.window = root.AddComponent<ReadyWindow>();
		r.stageMode = Make<StageModeManager>("StageModeManager");
		r.blocks = Make<BlockManager>("BlockManager");
		r.stageMode.blockManager = r.blocks;
		r.noLife = Window("NoLifeWindow");
		r.buyCheck = Window("BuyCheckWindow");
		// The shortage prompt sits on the same object as its MessageWindow, so tests can check
		// r.buyCheck.openFlag.
		BuyCheckWindow buyCheck = r.buyCheck.gameObject.AddComponent<BuyCheckWindow>();
		buyCheck.messageWindow = r.buyCheck;
		r.header = Make<CityHeader>("CityHeader");
		r.header.diamondLabel = Child<UILabel>(r.header.gameObject, "Diamond");
		MessageWindow message = root.AddComponent<MessageWindow>();
		message.label = Child<UILabel>(root, "Label");
		r.stageNum = Child<UILabel>(root, "StageNum");
		List<UISprite> oldStars = new List<UISprite>();
		for (int i = 0; i < 3; i++)
		{
			r.stars.Add(Child<UISprite>(root, "Star" + i));
			oldStars.Add(Child<UISprite>(root, "OldStar" + i));
			StageUnlockItem unlock = Child<StageUnlockItem>(root, "Unlock" + i);
			unlock.icon = Child<UISprite>(unlock.gameObject, "Icon");
			unlock.restLabel = Child<UILabel>(unlock.gameObject, "Rest");
			r.unlocks.Add(unlock);
		}
		r.rainbow = Item(root, "Rainbow", BuyDiamondButton.ItemType.RainbowOne);
		r.bomb = Item(root, "Bomb", BuyDiamondButton.ItemType.BombOne);
		r.cross = Item(root, "Cross", BuyDiamondButton.ItemType.CrossOne);
		GameObject stage = new GameObject("Stage");
		// The stage starts hidden; Play is expected to show it.
		stage.SetActive(false);

		Set(r.window, "messageWindow", message);
		Set(r.window, "stageModeManager", r.stageMode);
		Set(r.window, "noLifeWindow", r.noLife);
		Set(r.window, "buyCheckWindow", buyCheck);
		Set(r.window, "stageObject", stage);
		Set(r.window, "diamondObject", new GameObject("Diamond"));
		Set(r.window, "cityHeader", r.header);
		Set(r.window, "stageNum", r.stageNum);
		Set(r.window, "starList", r.stars);
		Set(r.window, "rainbowBlock", r.rainbow);
		Set(r.window, "bombBlock", r.bomb);
		Set(r.window, "crossBlock", r.cross);
		Set(r.window, "itemHelpLabel", Child<UILabel>(root, "ItemHelp"));
		Set(r.window, "oldStageObject", Boot.Child(root, "OldStage"));
		Set(r.window, "oldStageDes", Child<UILabel>(root, "OldStageDes"));
		Set(r.window, "oldStageNum", Child<UILabel>(root, "OldStageNum"));
		Set(r.window, "oldStarList", oldStars);
		Set(r.window, "stageUnlockItemList", r.unlocks);
		root.SetActive(true);
		message.Open();
		Host.Step();
		return r;
	}

	// the stage statics the ready window sets: a new start of the app has them at their first values
	public override void Dispose()
	{
		BlockManager.startCreateBlocks.Clear();
		WorldManager.worldMode = WorldManager.Mode.Normal;
		WorldManager.SetStageNumber(1);
		ReadyWindow.SameStage = 0;
		base.Dispose();
	}

	[Fact]
	public void ReadyWindowShowsTheNextStageAndOffersTheOlderOne()
	{
		StartGame();
		// Three stages cleared, so the next one is stage 4. Stages 6 and 9 are then 2 and 5 stages
		// away, the rest counts in the unlock cells.
		SaveData.instance.data.stageStars = new List<int> { 3, 2, 3 };
		Ready r = MakeReady();

		Assert.Equal("Stage:4", r.stageNum.text);
		Assert.Equal(4, WorldManager.GetStageNumber());
		Assert.All(r.stars, s => Assert.Equal("result_star_2", s.spriteName));
		// what the coming stages unlock: the recipes of stages 6 and 9, and nothing more
		Assert.Equal("food_3", r.unlocks[0].icon.spriteName);
		Assert.Equal("2", r.unlocks[0].restLabel.text);
		Assert.Equal("5", r.unlocks[1].restLabel.text);
		Assert.False(r.unlocks[2].gameObject.activeSelf);
		// the first stage under three stars is offered; picking it swaps the two
		r.window.SetOldStage();
		Assert.Equal("Stage:2", r.stageNum.text);
		Assert.Equal(new[] { "result_star_1", "result_star_1", "result_star_2" }, r.stars.ConvertAll(s => s.spriteName));
		Assert.Equal("Stage4", Get<UILabel>(r.window, "oldStageNum").text);
		r.window.Play();
		Assert.Equal(2, r.stageMode.stageNo);
		Assert.True(r.stageMode.oldStagePlay);

		// a mode with no saved stars opens at its first stage, with no older stage to offer
		WorldManager.worldMode = WorldManager.Mode.Event1;
		r = MakeReady();
		Assert.Equal("Stage:1", r.stageNum.text);
		Assert.False(Get<GameObject>(r.window, "oldStageObject").activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CheckingABoosterNotOwnedHoldsItsPriceAndUncheckingGivesItBack()
	{
		StartGame();
		SaveData.instance.data.diamondPoint = 30;
		SaveData.instance.data.bombPoint = 2;
		Ready r = MakeReady();
		int price = BuyDiamondButton.GetPriceButton(BuyDiamondButton.ItemType.RainbowOne);

		// The rainbow is not owned, so checking it holds its price in the header's diamondDummy
		// and queues it in startCreateBlocks. A second later the label shows 30 minus that price,
		// while diamondPoint itself stays 30.
		r.window.UseItem("SameColorRelease");
		Assert.True(r.rainbow.checkSprite.gameObject.activeSelf);
		Assert.Equal(price, r.header.diamondDummy);
		Assert.Contains(BlockManager.Type.SameColorRelease, BlockManager.startCreateBlocks);
		Host.Run(1f);
		Assert.Equal((30 - price).ToString(), r.header.diamondLabel.text);

		// an owned booster holds nothing back
		r.window.UseItem("Bomb");
		Assert.Equal(price, r.header.diamondDummy);

		// Unchecking the rainbow releases its price to 0 and removes it from the queue, leaving
		// only the bomb.
		r.window.UseItem("SameColorRelease");
		Assert.False(r.rainbow.checkSprite.gameObject.activeSelf);
		Assert.Equal(0, r.header.diamondDummy);
		Assert.Equal(new[] { BlockManager.Type.Bomb }, BlockManager.startCreateBlocks);
		Assert.Equal(30, SaveData.instance.data.diamondPoint);
	}

	[Fact]
	public void ABoosterBeyondTheDiamondsLeftOpensTheShortagePrompt()
	{
		StartGame();
		SaveData.instance.data.diamondPoint = 25;
		Ready r = MakeReady();

		// No stock is set here, so the rainbow and the bomb both hold their prices: 13 + 10 = 23.
		r.window.UseItem("SameColorRelease");
		r.window.UseItem("Bomb");
		Assert.True(r.bomb.checkSprite.gameObject.activeSelf);
		// 13 + 10 held: the cross (10) no longer fits in 25
		r.window.UseItem("CrossRelease");
		Assert.False(r.cross.checkSprite.gameObject.activeSelf);
		Assert.True(r.buyCheck.openFlag);
		Assert.Equal(23, r.header.diamondDummy);
	}

	[Fact]
	public void PlaySpendsALifeChargesTheCheckedBoosterAndStartsTheStage()
	{
		StartGame();
		SaveData.instance.data.diamondPoint = 30;
		SaveData.instance.data.stageStars = new List<int> { 3 };
		SaveData.instance.data.rainbowPoint = 2;
		SaveData.instance.data.bombPoint = 1;
		Ready r = MakeReady();
		int lives = SaveData.instance.data.chancePoint;
		// each booster shows its stock, and a bought one at once
		Assert.Equal(new[] { "2", "1", "0" }, new[] { r.rainbow.numLabel.text, r.bomb.numLabel.text, r.cross.numLabel.text });
		r.bomb.buyButton.BuySccessItem();
		Host.Step();
		Assert.Equal("2", r.bomb.numLabel.text);

		// The cross is not owned and is the only booster checked. Play spends one life, charges
		// the cross price from 30 and clears the held amount. Only the cross goes into
		// stageBlocks: the owned rainbow and bomb were not checked.
		r.window.UseItem("CrossRelease");
		r.window.Play();

		Assert.Equal(lives - 1, SaveData.instance.data.chancePoint);
		Assert.Equal(30 - BuyDiamondButton.GetPriceButton(BuyDiamondButton.ItemType.CrossOne), SaveData.instance.data.diamondPoint);
		// the bought booster is granted and taken into the stage
		Assert.Equal(1, SaveData.instance.data.crossPoint);
		Assert.Equal(0, r.header.diamondDummy);
		Assert.True(r.stageMode.play);
		Assert.Equal(2, r.stageMode.stageNo);
		Assert.Equal(new[] { BlockManager.Type.CrossRelease }, r.blocks.stageBlocks);
		Assert.True(Get<GameObject>(r.window, "stageObject").activeSelf);
		// The ready window hides itself within half a second of starting the stage.
		Host.Run(0.5f);
		Assert.False(r.window.gameObject.activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PlayWithNoLifeOpensTheNoLifeWindowAndSpendsNothing()
	{
		StartGame();
		SaveData.instance.data.diamondPoint = 30;
		SaveData.instance.data.chancePoint = 0;
		Ready r = MakeReady();

		// With no lives Play stops before any charge: the held bomb price is not taken, no life is
		// spent and the stage does not start.
		r.window.UseItem("Bomb");
		r.window.Play();

		Assert.True(r.noLife.openFlag);
		Assert.Equal(0, SaveData.instance.data.chancePoint);
		Assert.Equal(30, SaveData.instance.data.diamondPoint);
		Assert.False(r.stageMode.play);
		Assert.True(r.window.gameObject.activeSelf);
	}

	[Fact]
	public void BackCageLoadsTheTown()
	{
		StartGame();
		Ready r = MakeReady();

		// BackCage loads the Cage scene, which Application.loadedLevelName reports after up to two
		// seconds of frames.
		r.window.BackCage();
		Host.Run(2f);
		Assert.Equal("Cage", Application.loadedLevelName);
	}

	MissionWindow MakeMission(BlockManager blocks, StageModeManager stageMode)
	{
		MissionWindow mission = Make<MissionWindow>("MissionWindow");
		mission.window = Window("Window");
		mission.blockManager = blocks;
		mission.stageModeManager = stageMode;
		return mission;
	}

	[Fact]
	public void MissionWindowShowsTheChosenStagesGoalAndClosesAfterItsTime()
	{
		StartGame();
		// Eleven stages cleared, so stage 12 is chosen.
		SaveData.instance.data.stageStars = new List<int> { 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3 };
		Ready r = MakeReady();
		Assert.Equal(12, WorldManager.GetStageNumber());
		// the stage's goals as its data sets them
		r.blocks.plateTotal = 4;
		r.blocks.flowerNeed = 2;
		r.stageMode.ColorFlower = true;
		r.stageMode.timeGauge.maxTime = 60f;
		r.window.Play();
		MissionWindow mission = MakeMission(r.blocks, r.stageMode);

		mission.Open();
		Assert.True(mission.window.openFlag);
		Assert.Equal("Break all the plates\nCollect the colored flowers\n[FF0000]Mind the time limit!", mission.window.text);
		// Within 2.5 seconds the mission window closes itself and is hidden.
		Host.Run(2.5f);
		Assert.False(mission.window.gameObject.activeSelf);
	}

	[Fact]
	public void MissionWindowStaysClosedOnATutorialStageNotYetReached()
	{
		StartGame();
		// On stage 2 the mission window is expected to stay shut with empty text, even though
		// plates are set.
		WorldManager.SetStageNumber(2);
		MissionWindow mission = MakeMission(Make<BlockManager>("BlockManager"), Make<StageModeManager>("StageModeManager"));
		mission.blockManager.plateTotal = 4;

		mission.Open();
		Assert.False(mission.window.openFlag);
		Assert.Equal("", mission.window.text);
	}

	[Fact]
	public void ResultWindowFadesInItsLogoThenOpensItsWindow()
	{
		GameObject root = new GameObject("ResultWindow");
		root.SetActive(false);
		ResultWindow result = root.AddComponent<ResultWindow>();
		result.resultLogo = Child<UISprite>(root, "Logo");
		result.Filter = new GameObject("Filter");
		result.window = Child<Window>(root, "Window");
		result.score = Make<Score>("Score");
		result.scoreLabel = Child<UILabel>(root, "Score");
		root.SetActive(true);
		// Once enabled, the result window is expected to hide its own root and its filter until
		// Open is called.
		Assert.False(root.activeSelf);
		Assert.False(result.Filter.activeSelf);

		result.score.currentValue = 1234;
		// Open is expected to reset a time scale of 0 to 1; otherwise the fade below would not
		// advance.
		Time.timeScale = 0;
		result.Open();
		Assert.Equal(1f, Time.timeScale);
		// At 0.5 seconds the logo is part way faded in and the window not yet open. By 1.2 seconds
		// the window is open and shows the score's current value.
		Host.Run(0.5f);
		Assert.InRange(result.resultLogo.alpha, 0.3f, 0.7f);
		Assert.False(result.window.gameObject.activeSelf);
		Host.Run(0.7f);
		Assert.Equal("1234", result.scoreLabel.text);
		Assert.True(result.window.gameObject.activeSelf);
	}

	[Fact]
	public void TheWheelGameButtonIsHiddenAndItsPrizesAreNotLoaded()
	{
		GameObject root = new GameObject("WheelGame");
		root.SetActive(false);
		WheelGame wheel = root.AddComponent<WheelGame>();
		GameObject button = new GameObject("WheelGameButton");
		Set(wheel, "wheelGameButton", button);
		root.SetActive(true);
		Host.Step();
		Assert.False(button.activeSelf);

		// Loading a prize list is expected to change nothing: the first game's price stays the
		// same and its roulette list stays empty.
		int price = WheelGame.GameInformationList[0].price;
		WheelGame.LoadGameInformarionPrizeAndPrize(new List<GachaTest.RouletteList> { new GachaTest.RouletteList { gacca_id = 101, piece_id = 1 } });
		Assert.Equal(price, WheelGame.GameInformationList[0].price);
		Assert.Empty(WheelGame.GameInformationList[0].roulette_list);
		Assert.Empty(Host.Errors);
	}
}
