/*
 * Loads the town or builds single components with hand-wired children, then drives them with
 * SendMessage and frame steps. It checks the save, the calls Boot.server logged and the counters
 * kept by the ad plugin classes. Heart is checked for its life bar, free badge and refill
 * animation, and UnityAdsButton for its three-view gauge and wait. NoLifeWindow is checked for
 * opening once, and TitleAdOpner and TapjoyShowOfferButton for their plugin calls. Dispose sets
 * Chartboost.interstitialReady and AdMobRewardedVideo.watched back to true, the values the other
 * tests start from.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Lives and ads: the life bar, the out-of-lives window, rewarded videos, the title ad and the offer wall
public class LivesAndAdsTests : TestBase
{
	public override void Dispose()
	{
		Chartboost.interstitialReady = true;
		AdMobRewardedVideo.watched = true;
		base.Dispose();
	}

	// the town with its life bar, as the game loads it
	Heart LoadCage()
	{
		StartGame();
		EnterTown();
		// Takes the first Heart in the loaded town, so LoadCage's callers assume the town holds
		// one.
		return Object.FindObjectOfType<Heart>();
	}

	static int HeartsShown(Heart heart)
	{
		// The search includes inactive children, so activeSelf alone decides what counts. Frame
		// sprites share the "heart_" prefix and are left out by name.
		return heart.GetComponentsInChildren<UISprite>(true).Count(s => s.name.StartsWith("heart_") && !s.name.StartsWith("heart_frame") && s.gameObject.activeSelf);
	}

	[Fact]
	public void TheBarShowsTheLivesAndABoughtRefillRaisesItWithItsAnimation()
	{
		Heart heart = LoadCage();
		SaveData.instance.data.chancePoint = 2;
		// One Step is enough for the bar to follow a changed life count.
		Host.Step();
		Assert.Equal(2, HeartsShown(heart));

		// the bought hearts fly in from below the bar, each landing with its sound
		List<UISprite> flying = new List<UISprite>();
		// Five flying hearts, as many as the refill test expects to see animate.
		for (int i = 0; i < 5; i++)
		{
			flying.Add(Child<UISprite>(heart.gameObject, "BuyHeart" + i));
		}
		Set(heart, "buyHeartList", flying);
		Set(heart, "buyHeartParticle", Child<ParticleSystem>(heart.gameObject, "BuyParticle"));

		GameObject shop = new GameObject("Shop");
		BuyDiamondWindow buy = ShopScene.BuyWindow(shop);
		BuyDiamondButton button = ShopScene.BuyButton(shop, buy, BuyDiamondButton.ItemType.LifeUp);
		// Worked: with 30 diamonds the LifeUp purchase leaves 5 (a cost of 25) and lives go from 2
		// to 7.
		SaveData.instance.data.diamondPoint = 30;
		button.gameObject.SendMessage("OnClick");
		Host.Step();
		buy.yesButton.SendMessage("OnClick");
		Host.Step();

		Assert.Equal(7, SaveData.instance.data.chancePoint);
		Assert.Equal(5, SaveData.instance.data.diamondPoint);
		// The bar shows five hearts while the save holds seven lives.
		Assert.Equal(5, HeartsShown(heart));
		// HeartAnimeNum counts hearts still flying; the last one starts below the bar (y < 0).
		Assert.Equal(5, Heart.HeartAnimeNum);
		Assert.True(flying[4].gameObject.activeSelf);
		Assert.True(flying[4].transform.localPosition.y < 0);

		// Sounds are counted before the animation so that exactly five new HeatSound entries can
		// be required after it.
		int sounds = MainManager.instance.soundLogList.Count(s => s == MainManager.SoundType.HeatSound);
		Host.Run(2f);
		Assert.Equal(0, Heart.HeartAnimeNum);
		Assert.Equal(0f, flying[4].transform.localPosition.y, 2);
		Assert.Equal(sounds + 5, MainManager.instance.soundLogList.Count(s => s == MainManager.SoundType.HeatSound));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FreePlayShowsItsBadgeUntilItsTimerRunsOut()
	{
		Heart heart = LoadCage();
		SaveData.instance.data.chancePoint = 0;
		// A 3-second free timer with no lives: one heart and the badge show after 1 second, then
		// after 3.5 seconds in all the timer rests at 0, not below it.
		SaveData.instance.data.stageFreeTimer = 3f;
		Host.Run(1f);
		Assert.True(heart.heartFree.gameObject.activeSelf);
		Assert.Equal(1, HeartsShown(heart));

		Host.Run(2.5f);
		Assert.Equal(0f, SaveData.instance.data.stageFreeTimer);
		Assert.False(heart.heartFree.gameObject.activeSelf);
		Assert.Equal(0, HeartsShown(heart));

		// a bar with no free badge still follows the lives
		heart.heartFree = null;
		SaveData.instance.data.chancePoint = 3;
		Host.Step();
		Assert.Equal(3, HeartsShown(heart));
		Assert.Empty(Host.Errors);
	}

	// the rewarded-video button of the lives, with its gauge, its info window and its wait
	class VideoButton
	{
		public UnityAdsButton button;
		public GameObject buttonObject;
		public BoxCollider collider;
		public UILabel timeLabel;
		public UISprite gauge;
	}

	/// <summary>
	/// The gauge lives inside the info window and is also the button's heartSprite and its only
	/// half-alpha sprite. The root is switched on last, after every field is set.
	/// </summary>
	static VideoButton BuildVideoButton()
	{
		VideoButton v = new VideoButton();
		GameObject root = new GameObject("UnityAdsButton");
		root.SetActive(false);
		v.button = root.AddComponent<UnityAdsButton>();
		v.buttonObject = Boot.Child(root, "Button");
		v.collider = v.buttonObject.AddComponent<BoxCollider>();
		GameObject timeObject = Boot.Child(v.buttonObject, "Time");
		v.timeLabel = timeObject.AddComponent<UILabel>();
		MessageWindow info = Child<MessageWindow>(root, "Info");
		info.gameObject.SetActive(false);
		v.gauge = Child<UISprite>(info.gameObject, "Gauge");
		Set(v.button, "heartType", DiamondShop.HeartType.Heart);
		Set(v.button, "buttonObject", v.buttonObject);
		Set(v.button, "boxCollider", v.collider);
		Set(v.button, "timeObject", timeObject);
		Set(v.button, "timeLabel", v.timeLabel);
		Set(v.button, "infoWindow", info);
		Set(v.button, "heartSprite", v.gauge);
		Set(v.button, "halfAlphaSpriteList", new List<UISprite> { v.gauge });
		Set(v.button, "cageHideButton", false);
		root.SetActive(true);
		return v;
	}

	/// <summary>
	/// Each InsertUserAction call from this device as its field dictionary, in logged order.
	/// </summary>
	static List<Dictionary<string, string>> ViewsPosted()
	{
		return Boot.server.Calls.Where(c => c.Key == "InsertUserAction" && c.Value["device_id"] == Global.deviceId).Select(c => c.Value).ToList();
	}

	void StartVideos()
	{
		StartGame();
		// a new day: the videos are offered from zero views
		DiamondShop.InitUnityAdsDailyAll();
		DiamondShop.SetHeartNum(DiamondShop.HeartType.Heart, 0);
	}

	[Fact]
	public void WatchedVideosFillTheGaugeGrantALifeAndStartTheWait()
	{
		StartVideos();
		SaveData.instance.data.chancePoint = 1;
		VideoButton v = BuildVideoButton();
		v.button.OpenInfo();
		Host.Step();
		Assert.True(v.buttonObject.activeSelf);

		// game time of the third view: the frames stepped while its report travels count down the wait
		float thirdView = 0f;
		for (int i = 1; i <= 3; i++)
		{
			// Taken just before each click, so after the loop it holds the time of the third view.
			thirdView = Time.time;
			v.button.gameObject.SendMessage("OnClick");
			Host.Step();
			// Waits until this view's report is logged: one more InsertUserAction per click.
			Assert.True(Host.RunUntil(() => ViewsPosted().Count == i));
			if (i == 2)
			{
				// the gauge and the day's count are kept over a new start of the app
				SaveData.instance.Save();
				Restart();
				Assert.Equal(2, DiamondShop.GetHeartNum(DiamondShop.HeartType.Heart));
				Assert.Equal(2, DiamondShop.GetUnityAdsDaily(DiamondShop.HeartType.Heart));
				// A new button is built after Restart, and the remaining click goes to it.
				v = BuildVideoButton();
				v.button.OpenInfo();
				Host.Step();
			}
		}
		List<Dictionary<string, string>> views = ViewsPosted();
		// The three reports carry categories 700, 701 and 702 and view numbers 1, 2 and 3.
		Assert.Equal(new[] { "700", "701", "702" }, views.Select(p => p["action_category"]));
		Assert.Equal(new[] { "1", "2", "3" }, views.Select(p => p["action_state02"]));

		// the gauge fills, grants one life, and the video is off while its wait runs
		Host.Run(1.5f);
		Assert.Equal(2, SaveData.instance.data.chancePoint);
		Assert.Equal(0, DiamondShop.GetHeartNum(DiamondShop.HeartType.Heart));
		Assert.False(v.buttonObject.activeSelf);
		// the thirty minutes' wait started within five seconds of the third view
		float wait = SaveData.instance.data.lifeVideoTimer;
		// Adding back the time stepped since the third view recovers the wait's starting value.
		// For example, with 2 seconds elapsed, a wait of 1799 gives 1801, inside the range.
		Assert.InRange(wait + (Time.time - thirdView), 1800f, 1805f);

		// offered again the next day while the wait runs: shown, but not to be tapped until it ends
		DiamondShop.InitUnityAdsDailyAll();
		Assert.Equal(0, DiamondShop.GetUnityAdsDaily(DiamondShop.HeartType.Heart));
		Host.Step();
		Assert.True(v.buttonObject.activeSelf);
		Assert.False(v.collider.enabled);
		Assert.StartsWith("00:29:", v.timeLabel.text);
		// One long step of 1800 seconds ends the wait; the following Step lets the button turn its
		// collider back on and hide the time.
		Host.Step(1800f);
		Host.Step();
		Assert.True(v.collider.enabled);
		Assert.False(v.timeLabel.gameObject.activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ASkippedVideoCountsNothing()
	{
		StartVideos();
		VideoButton v = BuildVideoButton();
		v.button.OpenInfo();
		AdMobRewardedVideo.watched = false;
		v.button.gameObject.SendMessage("OnClick");
		// The condition is never true, so this is a plain half-second wait and its result is
		// ignored.
		Host.RunUntil(() => false, 0.5f);
		Assert.Equal(0, DiamondShop.GetHeartNum(DiamondShop.HeartType.Heart));
		Assert.Empty(ViewsPosted());
		Assert.Equal(0f, v.gauge.fillAmount);
	}

	/// <summary>
	/// appButton starts inactive so the test can see the window switch it on. The lives buy button
	/// gets its own buy window on the same root.
	/// </summary>
	static NoLifeWindow BuildNoLifeWindow()
	{
		GameObject root = new GameObject("NoLifeWindow");
		root.SetActive(false);
		NoLifeWindow noLife = root.AddComponent<NoLifeWindow>();
		noLife.noLifeWindow = Child<MessageWindow>(root, "Window");
		noLife.noLifeWindow.gameObject.SetActive(false);
		noLife.titleLabel = Child<UILabel>(root, "Title");
		noLife.facebookButtonLabel = Child<UILabel>(root, "Facebook");
		noLife.tweetButtonLabel = Child<UILabel>(root, "Tweet");
		noLife.moreObject = Boot.Child(root, "More");
		noLife.tapJoyObject = Boot.Child(root, "Tapjoy");
		noLife.appButton = Boot.Child(root, "App");
		noLife.appButton.SetActive(false);
		noLife.adIcon = Boot.Child(root, "AdIcon");
		noLife.lifePointBuyButton = ShopScene.BuyButton(root, ShopScene.BuyWindow(root), BuyDiamondButton.ItemType.LifeUp);
		root.SetActive(true);
		return noLife;
	}

	[Fact]
	public void TheOutOfLivesWindowOpensOnceAndNeverAfterARestart()
	{
		StartGame();
		NoLifeWindow noLife = BuildNoLifeWindow();
		Host.Step();
		Assert.False(noLife.noLifeWindow.openFlag);
		// With lives left the window stays shut, but the app button is still switched on.
		Assert.True(noLife.appButton.activeSelf);

		// The second window is built after lives reach 0 and opens on its first Step, with the
		// tweet label from MainManager.
		SaveData.instance.data.chancePoint = 0;
		noLife = BuildNoLifeWindow();
		Host.Step();
		Assert.True(noLife.noLifeWindow.openFlag);
		Assert.Equal(MainManager.instance.GetTweetButtonLabel(), noLife.tweetButtonLabel.text);

		// its lives button offers the lives purchase
		noLife.gameObject.SendMessage("Life");
		Host.Step();
		Assert.False(noLife.adIcon.activeSelf);
		Assert.True(noLife.lifePointBuyButton.buyDiamondWindow.window.openFlag);
		Assert.Equal(BuyDiamondButton.ItemType.LifeUp, noLife.lifePointBuyButton.buyDiamondWindow.itemType);

		// A third window with lives still at 0 stays shut, and after Restart it stays shut too.
		noLife = BuildNoLifeWindow();
		Host.Step();
		Assert.False(noLife.noLifeWindow.openFlag);

		Restart();
		SaveData.instance.data.chancePoint = 0;
		noLife = BuildNoLifeWindow();
		Host.Step();
		Assert.False(noLife.noLifeWindow.openFlag);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheTitleAdPlaysOncePastItsStage()
	{
		StartGame();
		TitleAdOpner opener = Make<TitleAdOpner>("TitleAd");
		opener.adController = Make<Cross.Android.Ad.AdController>("AdController");
		int played = Chartboost.shownCount;
		// Worked: stageStars gets AdDispStage - 2 entries and no ad plays. One more entry below
		// makes AdDispStage - 1, where the opener starts waiting.
		SaveData.instance.data.stageStars.AddRange(Enumerable.Repeat(3, DiamondShop.AdDispStage - 2));
		Host.Run(0.5f);
		Assert.Equal(played, Chartboost.shownCount);

		// past the stage it waits for the ad to load, then plays it once
		SaveData.instance.data.stageStars.Add(3);
		// While no interstitial is ready nothing plays. Once one is, exactly one plays and play is
		// set.
		Chartboost.interstitialReady = false;
		Host.Run(0.5f);
		Assert.Equal(played, Chartboost.shownCount);
		Chartboost.interstitialReady = true;
		Host.Run(0.5f);
		Assert.Equal(played + 1, Chartboost.shownCount);
		Assert.True(opener.play);
	}

	[Fact]
	public void TheOfferWallOpensFromAPlaceOnTheList()
	{
		// No StartGame: the offer button works without a started game.
		TapjoyShowOfferButton button = Make<TapjoyShowOfferButton>("OfferButton");
		Set(button, "tapjoyPlace", DiamondShop.TapjoyPlace.CoinShop);
		int shown = TJPlacement.shown.Count;
		button.gameObject.SendMessage("OnClick");
		Assert.Equal(shown + 1, TJPlacement.shown.Count);
		Assert.Equal("OfferWall", TJPlacement.shown.Last());

		// A place equal to the list's count is one past its last index, and the click shows
		// nothing.
		Set(button, "tapjoyPlace", (DiamondShop.TapjoyPlace)DiamondShop.TapjoyAndCARewardList.Count);
		button.gameObject.SendMessage("OnClick");
		Assert.Equal(shown + 1, TJPlacement.shown.Count);
	}
}
