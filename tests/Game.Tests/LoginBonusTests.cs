/*
 * Pins Boot.server's clock to a chosen time, builds the login bonus screen by hand and waits for
 * the UtilFlags reply. It then checks the items granted, the streak and total counters, the
 * calendar cells and the cat bonus. Each test calls StartOn first, which starts the game, fixes
 * the clock and sets the tutorial value that lets the request go out. Restart between days keeps
 * the save, so each day's result builds on the previous one. Dispose returns the clock to
 * DateTime.Now and clears the two static bonus flags.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The login bonus: the daily bonus asked of the server, granted, saved and shown; the cat bonus after it
public class LoginBonusTests : TestBase
{
	/// <summary>
	/// A 9 o'clock start keeps AddHours(10), at 19 o'clock, within the same day.
	/// </summary>
	static readonly DateTime Day1 = new DateTime(2026, 3, 2, 9, 0, 0);

	public override void Dispose()
	{
		if (Boot.server != null)
		{
			Boot.server.Clock = () => DateTime.Now;
		}
		// statics of the game that the bonus sets: a new start of the app has them clear
		LoginBonus.isBonus = false;
		RouletteManager.RouletteBonusFlag = false;
		base.Dispose();
	}

	void StartOn(DateTime day)
	{
		StartGame();
		Boot.server.Clock = () => day;
		// 21 lets the request go out; BeforeTheTutorialEndsNoRequestIsSent shows that 20 sends
		// none.
		SaveData.instance.data.tutorial = 21;
	}

	// the login bonus screen as its scene holds it: panel, logo, message window, labels and one calendar cell
	static LoginBonus BuildScreen(bool cat)
	{
		GameObject root = new GameObject("LoginBonus");
		root.SetActive(false);
		LoginBonus bonus = root.AddComponent<LoginBonus>();
		// With cat set, the same screen is the cat bonus, and its logo is swapped from the
		// login_bonus_tx set here to cat_bonus_tx.
		bonus.catBonusFlag = cat;
		bonus.loginBonusPanel = Boot.Child(root, "Panel");
		bonus.dispFilter = Boot.Child(root, "Filter");
		bonus.loginBonusLogo = Child<UISprite>(bonus.loginBonusPanel, "Logo");
		bonus.loginBonusLogo.spriteName = "login_bonus_tx";
		bonus.messageWindow = Child<MessageWindow>(bonus.loginBonusPanel, "Window");
		bonus.messageWindow.gameObject.SetActive(false);
		bonus.bonusParticle = Boot.Child(bonus.loginBonusPanel, "Particle");
		bonus.bonusParticle.SetActive(false);
		bonus.totalLabel = Child<UILabel>(bonus.loginBonusPanel, "Total");
		bonus.continueLabel = Child<UILabel>(bonus.loginBonusPanel, "Continue");
		bonus.itemLabel = Child<UILabel>(bonus.loginBonusPanel, "Item");
		bonus.getItemSprite = Child<UISprite>(bonus.loginBonusPanel, "GetItem");
		bonus.getItemNumLabel = Child<UILabel>(bonus.loginBonusPanel, "GetItemNum");

		// The one cell is the template for the calendar; the daily test expects it switched off
		// once the cells are built.
		LoginBonusBase cell = Child<LoginBonusBase>(bonus.loginBonusPanel, "Cell");
		cell.icon = Child<UISprite>(cell.gameObject, "Icon");
		cell.icon.gameObject.AddComponent<BreathMove>();
		cell.frame = Child<UISprite>(cell.gameObject, "Frame");
		cell.frame.spriteName = "login_bonus_frame_1";
		cell.check = Child<UISprite>(cell.gameObject, "Check");
		cell.filter = Child<UISprite>(cell.gameObject, "Filter");
		cell.desLabel = Child<UILabel>(cell.gameObject, "Des");
		bonus.bonusBase = cell;
		bonus.bonusTotalY = 2;
		bonus.offsetPos = new Vector3(100, 120, 0);
		root.SetActive(true);
		return bonus;
	}

	static int UtilFlagsCalls()
	{
		return Boot.server.Calls.Count(c => c.Key == "UtilFlags" && c.Value["device_id"] == Global.deviceId);
	}

	// steps until the screen has the server's answer, then a second for the logo to fade in
	static void RunReply(LoginBonus bonus)
	{
		// Waits up to 10 seconds for loginBonusFlag to be set from the reply, then 1.2 seconds for
		// the logo to fade in.
		Assert.True(Host.RunUntil(() => Get<LoginBonus.LoginBonusFlag>(bonus, "loginBonusFlag") != null, 10f));
		Host.Run(1.2f);
	}

	static LoginBonusBase Cell(int index)
	{
		// Cells are named by column and row with five per row: index 3 is bonus_3_0, and index 7
		// is bonus_2_1.
		return GameObject.Find("bonus_" + (index % 5) + "_" + (index / 5)).GetComponent<LoginBonusBase>();
	}

	[Fact]
	public void DailyBonusGrantsTheStreaksCellSavesAndShowsIt()
	{
		StartOn(Day1);
		int coins = SaveData.instance.data.coinNum;
		SaveData.instance.data.friendStrokeGetNum = 4;
		SaveData.instance.data.raceDaily = 2;
		int newsDay = MainManager.NewsLaterDay;
		LoginBonus bonus = BuildScreen(false);
		RunReply(bonus);

		var sent = Boot.server.Calls.Last(c => c.Key == "UtilFlags" && c.Value["device_id"] == Global.deviceId).Value;
		// The request carries app_ver "30" and the country in lower case.
		Assert.Equal("30", sent["app_ver"]);
		Assert.Equal(Global.country.ToLower(), sent["country_code"]);
		Assert.True(bonus.loginBonusPanel.activeSelf);
		Assert.True(bonus.messageWindow.openFlag);
		Assert.True(bonus.bonusParticle.activeSelf);
		// The first day gives 100 coins and a streak of 1. It zeroes friendStrokeGetNum and
		// raceDaily, lowers NewsLaterDay by one and sets the roulette bonus flag.
		Assert.Equal(coins + 100, SaveData.instance.data.coinNum);
		Assert.Equal(0, SaveData.instance.data.friendStrokeGetNum);
		Assert.Equal(0, SaveData.instance.data.raceDaily);
		Assert.Equal(newsDay - 1, MainManager.NewsLaterDay);
		Assert.True(RouletteManager.RouletteBonusFlag);
		Assert.Equal(LocalizationCustom.Get("351") + "1" + LocalizationCustom.Get("352"), bonus.continueLabel.text);
		Assert.Equal("x100", bonus.getItemNumLabel.text);
		Assert.Equal("coin", bonus.getItemSprite.spriteName);

		// the next day continues the streak (a player on a 3-day streak): the fourth cell, 1 diamond, is
		// today's; the days before are greyed
		Restart();
		// A saved streak of 3 makes the next day the fourth, and the total of 2 counts the two
		// days logged so far.
		SaveData.instance.data.continueLoginTotal = 3;
		int diamonds = SaveData.instance.data.diamondPoint;
		Boot.server.Clock = () => Day1.AddDays(1);
		bonus = BuildScreen(false);
		RunReply(bonus);
		Assert.Equal(coins + 100, SaveData.instance.data.coinNum);
		Assert.Equal(diamonds + 1, SaveData.instance.data.diamondPoint);
		Assert.Equal("diamond", bonus.getItemSprite.spriteName);
		Assert.Equal(LocalizationCustom.Get("351") + "4" + LocalizationCustom.Get("352"), bonus.continueLabel.text);
		Assert.Equal(LocalizationCustom.Get("353") + "2" + LocalizationCustom.Get("354"), bonus.totalLabel.text);
		Assert.Equal("login_bonus_frame_2", Cell(3).frame.spriteName);
		Assert.True(Cell(3).check.gameObject.activeSelf);
		// The day before today is greyed and unchecked, while the day after is not greyed and
		// shows its coin prize.
		Assert.True(Cell(2).filter.gameObject.activeSelf);
		Assert.False(Cell(2).check.gameObject.activeSelf);
		Assert.False(Cell(4).filter.gameObject.activeSelf);
		Assert.Equal("coin", Cell(4).icon.spriteName);
		Assert.False(bonus.bonusBase.gameObject.activeSelf);

		// a day missed starts the streak again at the first cell; the total goes on
		Restart();
		// Skipping two days after the second login resets the streak to 1 and adds another 100
		// coins, 200 in all, while the total reaches 3.
		Boot.server.Clock = () => Day1.AddDays(3);
		bonus = BuildScreen(false);
		RunReply(bonus);
		Assert.Equal(coins + 200, SaveData.instance.data.coinNum);
		Assert.Equal(1, SaveData.instance.data.continueLoginTotal);
		Assert.Equal(LocalizationCustom.Get("353") + "3" + LocalizationCustom.Get("354"), bonus.totalLabel.text);

		// After a further start both the coins and the 3-day total are read back from the save.
		Restart();
		Assert.Equal(coins + 200, SaveData.instance.data.coinNum);
		Assert.Equal(3, SaveData.instance.data.totalLoginDay);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ASecondRequestTheSameDayGrantsNothing()
	{
		StartOn(Day1);
		RunReply(BuildScreen(false));
		int coins = SaveData.instance.data.coinNum;

		Restart();
		// Ten hours later is the same day: the panel stays hidden, no coins come, and the total
		// stays at 1.
		Boot.server.Clock = () => Day1.AddHours(10);
		LoginBonus bonus = BuildScreen(false);
		RunReply(bonus);
		Assert.False(bonus.loginBonusPanel.activeSelf);
		Assert.Equal(coins, SaveData.instance.data.coinNum);
		Assert.Equal(1, SaveData.instance.data.totalLoginDay);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CatBonusShowsOnceAfterADailyBonus()
	{
		StartOn(Day1);
		// Before any daily bonus the cat screen stays hidden, though its logo is already swapped.
		LoginBonus cat = BuildScreen(true);
		Host.Run(1f);
		Assert.False(cat.loginBonusPanel.activeSelf);
		Assert.Equal("cat_bonus_tx", cat.loginBonusLogo.spriteName);

		RunReply(BuildScreen(false));
		int coins = SaveData.instance.data.coinNum;
		cat = BuildScreen(true);
		Host.Run(1.5f);
		Assert.True(cat.loginBonusPanel.activeSelf);
		Assert.True(cat.messageWindow.openFlag);
		Assert.Equal(1, SaveData.instance.data.totalLoginDayCat);
		Assert.Equal(1, SaveData.instance.data.totalLoginDay);
		Assert.Equal(coins + 100, SaveData.instance.data.coinNum);
		// The cat bonus adds 100 coins and one cat day without a UtilFlags request of its own: the
		// daily screen's call is still the only one.
		Assert.Equal(1, UtilFlagsCalls());

		// A second cat screen the same day stays hidden and the cat total stays at 1.
		cat = BuildScreen(true);
		Host.Run(1.5f);
		Assert.False(cat.loginBonusPanel.activeSelf);
		Assert.Equal(1, SaveData.instance.data.totalLoginDayCat);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BeforeTheTutorialEndsNoRequestIsSent()
	{
		StartOn(Day1);
		SaveData.instance.data.tutorial = 20;
		LoginBonus bonus = BuildScreen(false);
		// The condition is never true, so this waits the full half second. In that time no
		// UtilFlags call is logged, the panel stays off and the logo's alpha stays at 0.
		Host.RunUntil(() => false, 0.5f);
		Assert.Equal(0, UtilFlagsCalls());
		Assert.False(bonus.loginBonusPanel.activeSelf);
		Assert.Equal(0, bonus.loginBonusLogo.alpha);
	}
}
