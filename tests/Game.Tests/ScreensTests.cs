/*
 * Each test drives a town screen through the test host by building its component by hand. Fields
 * are wired through Make, Child, Window and reflection Set, then the test calls methods or sends
 * messages and checks the saved game data and the visible objects. The tutorial tests share the
 * CityTutorial static flag and the saved tutorial step, which Dispose and the restart checks
 * depend on. Host.Step and Host.Run advance frames so that Start methods and timed closes have run
 * before the asserts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Help, the album, the level meter, name entry, the city and race tutorials, dust and the dress-up cells
public class ScreensTests : TestBase
{
	/// <summary>
	/// The sheet a help or tutorial page loads is read back through this child SpriteRenderer's
	/// sprite name, so every loader the tests make needs one.
	/// </summary>
	static ResourcesBytesLoader Loader()
	{
		ResourcesBytesLoader loader = Make<ResourcesBytesLoader>("Paper");
		loader.spriteRenderer = Child<SpriteRenderer>(loader.gameObject, "Sprite");
		return loader;
	}

	// the name window as the town scene holds it: the field cleaned by UIInputCheckIllegal
	static NameInputWindow MakeNameInput()
	{
		NameInputWindow name = Make<NameInputWindow>("NameInputWindow");
		name.inputName = Child<UIInput>(name.gameObject, "Input");
		// The name field is cleaned on each change of its value, not on save. The asserts below
		// rely on this: "Tom&Cat" is saved as "TomCat" and "Mi&ke" as "Mike".
		UIInputCheckIllegal check = name.inputName.gameObject.AddComponent<UIInputCheckIllegal>();
		name.inputName.onChange.Add(new EventDelegate(check.CheckIllegal));
		name.titleText = Child<UILabel>(name.gameObject, "Title");
		name.window = Window("NameWindow");
		return name;
	}

	/// <summary>
	/// Handles a test needs after MakeTutorial returns; the CityTutorial fields they fill are set
	/// by reflection and cannot be read back directly.
	/// </summary>
	class Tutorial
	{
		public CityTutorial tutorial;
		public UILabel message;
		public GameObject fingers, paper;
		public UISprite finger;
		public ResourcesBytesLoader loader;
		public List<GameObject> colliders = new List<GameObject>();
	}

	static Tutorial MakeTutorial(NameInputWindow name)
	{
		Tutorial t = new Tutorial();
		// The root is inactive while the component is added and wired, so Unity holds back its
		// Awake and OnEnable until root.SetActive(true) below; Start then runs on the next
		// Host.Step.
		GameObject root = new GameObject("CityTutorial");
		root.SetActive(false);
		t.tutorial = root.AddComponent<CityTutorial>();
		t.message = Child<UILabel>(root, "Message");
		t.fingers = Boot.Child(root, "Fingers");
		t.finger = Child<UISprite>(t.fingers, "Finger");
		t.paper = Boot.Child(root, "PaperTutorial");
		// The sheet starts hidden so that a test can see the tutorial or a town part open it.
		t.paper.SetActive(false);
		t.loader = Loader();
		// Twenty-one colliders are made; at the CropTap step the third of them is expected to be
		// switched on.
		for (int i = 0; i < 21; i++)
		{
			t.colliders.Add(Boot.Child(root, "Collider" + i));
		}
		Set(t.tutorial, "nameInputWindow", name);
		Set(t.tutorial, "activeFalseObject", Boot.Child(root, "ActiveFalse"));
		Set(t.tutorial, "baloonObject", Boot.Child(root, "Baloon"));
		Set(t.tutorial, "touchObject", Boot.Child(root, "Touch"));
		Set(t.tutorial, "window", t.message.gameObject);
		Set(t.tutorial, "messageLabel", t.message);
		Set(t.tutorial, "nextMarkObject", Boot.Child(root, "NextMark"));
		Set(t.tutorial, "colliderList", t.colliders);
		Set(t.tutorial, "fingers", t.fingers);
		Set(t.tutorial, "fingerList", new List<UISprite> { t.finger });
		Set(t.tutorial, "paperTutorial", t.paper);
		Set(t.tutorial, "paperResources", t.loader);
		root.SetActive(true);
		return t;
	}

	/// <summary>
	/// The saved tutorial step, compared in the asserts against the CityTutorial.Place values cast
	/// to int.
	/// </summary>
	static int Step { get { return SaveData.instance.data.tutorial; } }

	// the tutorial's running flag is a static of the game: a new start of the app begins without it
	public override void Dispose()
	{
		CityTutorial.Tutorial = false;
		base.Dispose();
	}

	[Fact]
	public void TheTutorialStartsWithTheNameAndAdvancesThroughTheCallsOfTheTown()
	{
		StartGame();
		NameInputWindow name = MakeNameInput();
		Tutorial t = MakeTutorial(name);
		// A fresh save is expected to start the tutorial on this first frame, with the name window
		// already open.
		Host.Step();
		Assert.True(CityTutorial.Tutorial);
		Assert.True(name.window.openFlag);

		// the player types a name with '&' and confirms; closing the window starts step First
		name.inputName.value = "Tom&Cat";
		name.gameObject.SendMessage("SaveUserName");
		// Half a second lets the name window finish closing, which is what moves the step to
		// First.
		Host.Run(0.5f);
		Assert.Equal("TomCat", SaveData.instance.data.userName);
		Assert.Equal((int)CityTutorial.Place.First, Step);
		Assert.Equal("Welcome! Let's build a town.", t.message.text);
		Assert.False(t.fingers.activeSelf);
		// The name reaches the fake server asynchronously, so this polls for up to ten seconds
		// until the device's record shows it.
		Assert.True(Host.RunUntil(() => Boot.server.Devices.TryGetValue(Global.deviceId, out GameServer.Device d) && d.userName == "TomCat", 10f));

		// a tap on the message goes on: the field is pointed at
		t.tutorial.gameObject.SendMessage("NextData");
		Assert.Equal((int)CityTutorial.Place.CropTap, Step);
		Assert.True(t.fingers.activeSelf);
		Assert.Equal(new Vector3(43f, -140f, 0f), t.finger.transform.localPosition);
		Assert.True(t.colliders[2].activeSelf);

		// the town's parts move it on; only one step back is allowed
		Assert.True(CityTutorial.SetData(CityTutorial.Place.VegetableDrag));
		Assert.True(CityTutorial.SetData(CityTutorial.Place.CropTap, true));
		Assert.False(CityTutorial.SetData(CityTutorial.Place.NameInput, true));
		Assert.True(CityTutorial.SetData(CityTutorial.Place.OrderHelp, false));
		Assert.Equal((int)CityTutorial.Place.OrderHelp, Step);

		// the order help sheet opens with the step; closing it goes on
		Assert.True(t.paper.activeSelf);
		// The sheet name is the localized Sprite69 text followed by a page number: 9 for the order
		// help sheet.
		Assert.Equal(LocalizationCustom.Get("Sprite69") + "9", t.loader.spriteRenderer.sprite.name);
		// Ending the sheet that belongs to the current step moves the saved step on, here to
		// AnimalOrderTap.
		t.tutorial.EndPaper();
		Assert.False(t.paper.activeSelf);
		Assert.Equal((int)CityTutorial.Place.AnimalOrderTap, Step);
		// a help sheet of the town's parts opens and closes without moving the step
		CityTutorial.OpenPaperTutorialStatic(CityTutorial.PaperTutorialType.Animal);
		Assert.True(t.paper.activeSelf);
		t.tutorial.EndPaper();
		Assert.Equal((int)CityTutorial.Place.AnimalOrderTap, Step);

		// a new start resumes at the first step of that group: the step was saved
		Restart();
		// A new tutorial and name window are built for the new start and read the saved step on
		// their first frame.
		t = MakeTutorial(MakeNameInput());
		Host.Step();
		Assert.Equal((int)CityTutorial.Place.OrderTap, Step);
		Assert.Equal("Collect what you made.", t.message.text);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheTutorialEndsWithItsLastStepAndGrantsTheTutorialCat()
	{
		StartGame();
		SaveData.instance.data.tutorial = (int)CityTutorial.Place.Puzzle;
		// No name window is passed: the save already stands at the Puzzle step, long past naming.
		Tutorial t = MakeTutorial(null);
		Host.Step();
		Assert.True(CityTutorial.SetData(CityTutorial.Place.PuzzleHelp));
		// Before the end the tutorial cat, item 1, is not yet among the player's cat rows.
		Assert.Null(SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, 1));

		// the ready window opens the stage help sheet on that step; closing it ends the tutorial
		GameObject paper = new GameObject("StagePaper");
		paper.SetActive(false);
		ResourcesBytesLoader loader = Loader();
		// The ready window's call is reproduced here: given page 12's sheet name, the passed paper
		// object is expected to open and the passed loader to show that sheet.
		CityTutorial.CheckStageTutorial(LocalizationCustom.Get("Sprite69") + 12, paper, loader);
		Assert.True(paper.activeSelf);
		Assert.Equal(LocalizationCustom.Get("Sprite69") + "12", loader.spriteRenderer.sprite.name);
		// Ending the tutorial sets the step to End and grants cat 1 both as an ORM row and in the
		// in-memory userCatList.
		CityTutorial.End();
		Assert.Equal((int)CityTutorial.Place.End, Step);
		Assert.NotNull(SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, 1));
		Assert.Contains(SaveData.instance.userCatList, c => c.item_id == 1);

		// past the last step the tutorial is over: the next start does not run it
		Assert.False(CityTutorial.SetData(CityTutorial.Place.End));
		Assert.False(CityTutorial.Tutorial);
		Restart();
		t = MakeTutorial(null);
		Host.Step();
		Assert.False(CityTutorial.Tutorial);
		Assert.False(t.message.gameObject.activeSelf);
	}

	[Fact]
	public void AHelpSheetOfTheTownOpensOnce()
	{
		StartGame();
		// The tutorial is already over, so only the one-time town help sheets are under test.
		SaveData.instance.data.tutorial = (int)CityTutorial.Place.End;
		Tutorial t = MakeTutorial(null);
		Host.Step();

		CityTutorial.OpenPaperTutorialStatic(CityTutorial.PaperTutorialType.Restaurant);
		Assert.True(t.paper.activeSelf);
		// The restaurant sheet is page 6, and opening it records its seen flag.
		Assert.Equal(LocalizationCustom.Get("Sprite69") + "6", t.loader.spriteRenderer.sprite.name);
		Assert.True(CityTutorial.GetPaperFlag(CityTutorial.PaperTutorialType.Restaurant));
		t.tutorial.EndPaper();
		Assert.False(t.paper.activeSelf);
		Assert.Equal((int)CityTutorial.Place.End, Step);

		// A second request for a sheet already seen does nothing; the post sheet, page 13, still
		// opens.
		CityTutorial.OpenPaperTutorialStatic(CityTutorial.PaperTutorialType.Restaurant);
		Assert.False(t.paper.activeSelf);
		CityTutorial.OpenPaperTutorialStatic(CityTutorial.PaperTutorialType.Post);
		Assert.True(t.paper.activeSelf);
		Assert.Equal(LocalizationCustom.Get("Sprite69") + "13", t.loader.spriteRenderer.sprite.name);
		// The saved paper field holds the seen sheets as bit flags, the OR of the two
		// PaperTutorialType values.
		Assert.Equal((int)(CityTutorial.PaperTutorialType.Restaurant | CityTutorial.PaperTutorialType.Post), SaveData.instance.data.paper);
	}

	[Fact]
	public void AnEmptyNameIsNotTakenAndACatOrGuildNameGoesToItsOwner()
	{
		StartGame();
		NameInputWindow name = MakeNameInput();
		Host.Step();

		name.Open();
		// "&_" is cleaned to nothing. The window then stays open, the player keeps no name and the
		// already-named flag stays false.
		name.inputName.value = "&_";
		name.gameObject.SendMessage("SaveUserName");
		Host.Run(0.5f);
		Assert.True(name.window.openFlag);
		Assert.Equal("", SaveData.instance.data.userName);
		Assert.False(NameInputWindow.AlreadyNameInputFlag);

		// a cat's new name goes to its row
		SaveData.instance.GetDefaultItem(ORMAccess.CategoryType.Cat, Vector2.zero, false);
		name.catNameFlag = true;
		name.OpenCatName("", 1, 0);
		name.inputName.value = "Mi&ke";
		name.gameObject.SendMessage("SaveUserName");
		// No frames are run: a cat's new name is written to its row at once.
		Assert.Equal("Mike", SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Cat, 1).name);
		// Cleared so that the next save is not routed to the cat.
		name.catNameFlag = false;

		// the guild's name goes to the guild and not to the player
		GuildManager guild = Make<GuildManager>("Guild");
		// The guild flag and manager are private, so they are set by reflection.
		Set(name, "guildNameFlag", true);
		Set(name, "guildManager", guild);
		name.OpenGuildName();
		name.inputName.value = "Paw&s";
		name.gameObject.SendMessage("SaveUserName");
		Assert.Equal("Paws", guild.guildName);
		Assert.Equal("", SaveData.instance.data.userName);
	}

	[Fact]
	public void HelpPagesThroughItsTabsAndRemembersItWasSeen()
	{
		StartGame();
		HelpManager help = Make<HelpManager>("Help");
		help.resourcesBytesLoader = Loader();
		help.helpPaper = new GameObject("HelpPaper");
		help.prevPaperButton = Make<UISprite>("Prev");
		help.nextPaperButton = Make<UISprite>("Next");
		help.pageIndexLabel = Make<UILabel>("Page");
		help.endObject = new GameObject("End");
		help.flagEndObject = new GameObject("FlagEnd");
		UILabel tab = Make<UILabel>("Tab1");
		// Two tabs: the first has three pages and no tab label, the second has two pages and one
		// label. After switching, that label is expected to read "Cats".
		help.helpStatusList.Add(new HelpManager.HelpStatus { tabSpriteList = new List<UISprite>(), tabLabelList = new List<UILabel>(), spriteName = "Sprite69", paperMax = 3 });
		help.helpStatusList.Add(new HelpManager.HelpStatus { tabSpriteList = new List<UISprite>(), tabLabelList = new List<UILabel> { tab }, tabText = "28", spriteName = "Sprite69", paperMax = 2 });
		string sheet = LocalizationCustom.Get("Sprite69");

		help.OpenHelp();
		Assert.Equal(sheet + "1", help.resourcesBytesLoader.spriteRenderer.sprite.name);
		Assert.Equal("1/3", help.pageIndexLabel.text);
		Assert.False(help.flagEndObject.activeSelf);
		// Three NextPaper calls from page 1 stop at 3/3: the page never passes paperMax. On the
		// last page the end object shows and the next button hides.
		help.gameObject.SendMessage("NextPaper");
		help.gameObject.SendMessage("NextPaper");
		help.gameObject.SendMessage("NextPaper");
		Assert.Equal("3/3", help.pageIndexLabel.text);
		Assert.True(help.endObject.activeSelf);
		Assert.False(help.nextPaperButton.gameObject.activeSelf);

		// the other tab starts on its own first page; coming back resumes where it was
		help.gameObject.SendMessage("ChangeHelp", "1");
		Assert.Equal("1/2", help.pageIndexLabel.text);
		Assert.Equal("Cats", tab.text);
		help.gameObject.SendMessage("ChangeHelp", "0");
		Assert.Equal("3/3", help.pageIndexLabel.text);

		help.EndPaper();
		Assert.False(help.helpPaper.activeSelf);
		// HelpFlag read by a new HelpManager after a restart shows that the seen state went into
		// the save.
		Restart();
		help = Make<HelpManager>("Help");
		Assert.True(help.HelpFlag);
	}

	[Fact]
	public void TheLevelMeterShowsTheSavesLevelAndStarsAndFillsWithNewStars()
	{
		StartGame();
		// level 2 starts at 10 stars, level 3 at 25: 16 stars are 6 of 15
		SaveData.instance.data.level = 2;
		// Normal stars 3+3+3+3 = 12 plus difficult stars 2+2 = 4 give the 16 stars; (16 - 10) / 15
		// = 0.4.
		SaveData.instance.data.stageStars = new List<int> { 3, 3, 3, 3 };
		SaveData.instance.stageStarsData.difficult = new List<int> { 2, 2 };
		LevelMeter meter = Make<LevelMeter>("LevelMeter");
		meter.levelNumLabel = Make<UILabel>("Level");
		meter.levelMaxLabel = Make<UILabel>("Max");
		meter.levelMeter = Make<UISprite>("Meter");
		meter.heartParticle = Make<ParticleSystem>("Heart");
		Host.Step();
		Assert.Equal("2", meter.levelNumLabel.text);
		Assert.Equal(0.4f, meter.levelMeter.fillAmount, 3);

		// three stars more fill it to 9 of 15 over 45 frames
		meter.AddHaveStar(3);
		Host.Step();
		Assert.InRange(meter.levelMeter.fillAmount, 0.4f, 0.45f);
		for (int i = 0; i < 50; i++)
		{
			Host.Step();
		}
		Assert.Equal(0.6f, meter.levelMeter.fillAmount, 3);

		// eight more pass the level and wrap to 2 of 15; one more then fills on from there with no second level-up
		meter.AddHaveStar(8);
		Host.Run(2f);
		Assert.Equal(2f / 15, meter.levelMeter.fillAmount, 3);
		meter.AddHaveStar(1);
		float most = 0;
		for (int i = 0; i < 50; i++)
		{
			Host.Step();
			most = System.Math.Max(most, meter.levelMeter.fillAmount);
		}
		Assert.Equal(0.2f, meter.levelMeter.fillAmount, 3);
		Assert.InRange(most, 0f, 0.201f);

		// at the last level the meter is full and says so
		SaveData.instance.data.level = 6;
		// Init reads the level again; at level 6 the meter is expected to be full and labelled
		// MAX.
		meter.Init();
		Assert.Equal("MAX", meter.levelMaxLabel.text);
		Assert.Equal(1f, meter.levelMeter.fillAmount);
	}

	[Fact]
	public void TheAlbumMarksANewlyFoundItemOnce()
	{
		StartGame();
		// The first item's count of 2 is expected to show as "x2".
		SaveData.instance.collectionNumList[0] = 2;
		GameObject root = new GameObject("Album");
		root.SetActive(false);
		CollectionWindow album = root.AddComponent<CollectionWindow>();
		album.collectionWindow = Window("AlbumWindow");
		album.collectionManager = Make<CollectionManager>("CollectionManager");
		album.scrollBgBase = Boot.Child(root, "Bg");
		album.collectionItemBase = Child<CollectionItem>(root, "Item");
		album.collectionItemBase.sprite = Child<UISprite>(album.collectionItemBase.gameObject, "Sprite");
		album.collectionItemBase.numLabel = Child<UILabel>(album.collectionItemBase.gameObject, "Num");
		album.collectionItemBase.newMark = Boot.Child(album.collectionItemBase.gameObject, "New");
		root.SetActive(true);
		Host.Step();
		List<CollectionItem> slots = Get<List<CollectionItem>>(album, "saveCollectionList");
		// Forty-four slots are cloned from the single base item.
		Assert.Equal(44, slots.Count);

		album.OpenCollectionWindow();
		Assert.True(album.collectionWindow.openFlag);
		Assert.Equal("x2", slots[0].numLabel.text);
		// Item 6 is not found yet, so its slot shows the c_roulette_icon sprite.
		Assert.Equal("c_roulette_icon", slots[5].sprite.spriteName);
		Assert.All(slots, s => Assert.False(s.newMark.activeSelf));

		// item 6 is found: marked at the next look, and not at the one after
		SaveData.instance.collectionNumList[5] = 1;
		album.OpenCollectionWindow();
		Assert.True(slots[5].newMark.activeSelf);
		Assert.Equal("c_2_2", slots[5].sprite.spriteName);
		// The saved collectionNum string holds the counts joined by '_': 2, four zeros, then the
		// new 1 for item 6.
		Assert.StartsWith("2_0_0_0_0_1_", SaveData.instance.data.collectionNum);
		album.OpenCollectionWindow();
		Assert.False(slots[5].newMark.activeSelf);
	}

	[Fact]
	public void ADustTapAddsTrainingPointsAndRemovesTheDust()
	{
		StartGame();
		SaveData.instance.data.dustNum = 2;
		CageManager cage = Make<CageManager>("CageManager");
		TrainingLevelManager training = Make<TrainingLevelManager>("Training");
		training.levelLabel = Make<UILabel>("TrainingLevel");
		DustManager dust = Make<DustManager>("Dust");
		dust.cageManager = cage;
		dust.trainingLevelManager = training;
		int exp = SaveData.instance.data.trainingExp;

		// no dust is cleaned while a window is open
		MessageWindow window = Window("Window");
		window.Open();
		dust.gameObject.SendMessage("TouchEventDown");
		// A tap while a window is open must leave the dust in place; half a second after closing
		// lets the window finish closing.
		Host.Step();
		Assert.True(dust != null);
		window.Close();
		Host.Run(0.5f);

		dust.gameObject.SendMessage("TouchEventDown");
		Host.Step();
		// Unity's == on a destroyed object gives true, so this checks that the tap destroyed the
		// dust. The tap also adds one training point, takes the dust count from 2 to 1 and plays
		// the dust sound.
		Assert.True(dust == null);
		Assert.Equal(exp + 1, SaveData.instance.data.trainingExp);
		Assert.Equal(1, SaveData.instance.data.dustNum);
		Assert.Equal(TrainingLevelManager.ChangeLevelNum().ToString(), training.levelLabel.text);
		Assert.Contains(MainManager.SoundType.Dust, MainManager.instance.soundLogList);
	}

	/// <summary>
	/// A dress-up cell wired to the window and cage and added to the window's item list, which
	/// CreateShopitemList reads.
	/// </summary>
	static DressUpItem Cell(DressUpWindow window, CageManager cage, int itemNo)
	{
		DressUpItem cell = Make<DressUpItem>("Dress" + itemNo);
		cell.cageManager = cage;
		cell.dressUpWindow = window;
		cell.itemNo = itemNo;
		cell.itemSprite = Child<UISprite>(cell.gameObject, "Item");
		cell.itemNumLabel = Child<UILabel>(cell.gameObject, "Num");
		cell.checkSprite = Child<UISprite>(cell.gameObject, "Check");
		cell.hamsterAnimation = Child<HamsterAnimation>(cell.gameObject, "Hamster");
		window.itemList.Add(cell);
		return cell;
	}

	[Fact]
	public void WearingACostumePastTheCapacityOpensTheCapacityPurchase()
	{
		StartGame();
		// As the asserts below show, a negative value marks a worn piece and its magnitude is the
		// count. Hat 1 starts worn (-1), hat 2 is owned twice (2) and clothes 1 once (1).
		SaveData.instance.data.dress["0_1"] = -1;
		SaveData.instance.data.dress["0_2"] = 2;
		SaveData.instance.data.dress["1_1"] = 1;
		CageManager cage = Make<CageManager>("CageManager");
		BuyDiamondWindow buy = Make<BuyDiamondWindow>("BuyDiamondWindow");
		buy.window = Window("BuyWindow");
		buy.title = Make<UILabel>("Title");
		buy.text = Make<UILabel>("Text");
		buy.text2 = Make<UILabel>("Text2");
		buy.diamondText = Make<UILabel>("Price");
		buy.buySccessMethodList = new List<CallMethod>();
		DressUpWindow window = Make<DressUpWindow>("DressUpWindow");
		window.hamsterAnimation = Make<HamsterAnimation>("Hamster");
		window.hamsterAnimation.itemNumMax = 2;
		window.capacityLabel = Make<UILabel>("Capacity");
		window.dressCapacityPlusButton = Make<BuyDiamondButton>("CapacityPlus");
		window.dressCapacityPlusButton.itemType = BuyDiamondButton.ItemType.DressCapacity;
		window.dressCapacityPlusButton.buyDiamondWindow = buy;
		DressUpItem hat2 = Cell(window, cage, 2);
		window.baseCategory = DressUp.Type.Hat;
		window.CreateShopitemList();
		Host.Step();
		Assert.True(hat2.haveFlag);
		Assert.False(hat2.useFlag);

		// another hat takes the place of the one worn
		hat2.gameObject.SendMessage("Click");
		// Clicking hat 2 wears it and takes hat 1 off: 2 becomes -2 and -1 becomes 1, so one piece
		// is worn.
		Assert.Equal(-2, SaveData.instance.GetDress(DressUp.Type.Hat, 2));
		Assert.Equal(1, SaveData.instance.GetDress(DressUp.Type.Hat, 1));
		Assert.Equal("1/1", window.capacityLabel.text);
		Host.Step();
		Assert.True(hat2.checkSprite.gameObject.activeSelf);

		// clothes would make two worn with room for one: the capacity purchase opens instead
		window.baseCategory = DressUp.Type.Clothes;
		window.itemList.Clear();
		DressUpItem clothes = Cell(window, cage, 1);
		window.CreateShopitemList();
		Host.Step();
		clothes.gameObject.SendMessage("Click");
		// The clothes stay unworn at 1, and the capacity purchase window opens.
		Assert.Equal(1, SaveData.instance.GetDress(DressUp.Type.Clothes, 1));
		Assert.True(buy.window.openFlag);

		// taking a piece off is always allowed
		hat2.category = DressUp.Type.Hat;
		hat2.gameObject.SendMessage("Click");
		Assert.Equal(2, SaveData.instance.GetDress(DressUp.Type.Hat, 2));
		// After taking hat 2 off, its count goes back to 2 and no piece is worn.
		Assert.Equal(0, SaveData.instance.GetDressUseNum());
	}

	[Fact]
	public void TheRaceTutorialShowsItsPagesThenLetsTheRaceRun()
	{
		RaceTutorial race = Make<RaceTutorial>("RaceTutorial");
		race.firstWindow = Window("First");
		race.firstWindow.fillter = new GameObject("Filter");
		race.helpWindow = new GameObject("Help");
		race.helpList = new List<GameObject> { new GameObject("Page1"), new GameObject("Page2") };
		race.helpList.ForEach(p => p.SetActive(false));
		race.raceModeManager = Make<RaceModeManager>("Race");

		// HelpStart shows the first page. Each NextHelp hides the current page and shows the next,
		// and past the last page the help closes and the race's tutorial flag is cleared.
		race.HelpOpen();
		race.HelpStart();
		Assert.True(race.helpList[0].activeSelf);
		race.NextHelp();
		Assert.False(race.helpList[0].activeSelf);
		Assert.True(race.helpList[1].activeSelf);
		race.NextHelp();
		Assert.False(race.helpWindow.activeSelf);
		Assert.False(race.raceModeManager.tutorialFlag);
	}
}
