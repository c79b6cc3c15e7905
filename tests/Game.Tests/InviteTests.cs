/*
 * Drives the invite window, the invite share button, the tweet and line buttons and the social
 * login label with SendMessage and frame steps. It then checks their labels, the save and the
 * calls and device records that Boot.server keeps. Open and Button wire each component's children
 * while its root is inactive, and only then switch it on. Registered must run before any step that
 * needs the player's invite id. Sent counts the requests Boot.server logged for whatever
 * Global.deviceId is at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Invites and sharing: invite codes between two devices (own data folders) against one server stand-in,
// the reward tiers, sharing the invite id, and the tweet and LINE buttons with their lives
public class InviteTests : TestBase
{
	// the plugins' switches and the region are statics: a new start of the app has them as they were
	public override void Dispose()
	{
		(TwitterApp.installed, TwitterApp.result, LineApp.installed, LineApp.result) = (false, "-1", false, "-1");
		SocialConnector.lastText = null;
		Global.country = null;
		base.Dispose();
	}

	// the invite window as the scene holds it: code entry, reward rows, meter
	static InviteManager Open()
	{
		// The root stays inactive until every field below is set, so the component's own start-up
		// can't run with parts of the window still unassigned.
		GameObject root = new GameObject("Invite");
		root.SetActive(false);
		InviteManager invite = root.AddComponent<InviteManager>();
		invite.input = Child<UIInput>(root, "Input");
		invite.messageWindow = Window(root, "CodeWindow");
		invite.titleText = Child<UILabel>(root, "Title");
		invite.defaultText = Child<UILabel>(root, "Default");
		invite.errorLabel = Child<UILabel>(root, "Error");
		// These fields are filled through Set, while input, titleText and the other labels above
		// are assigned directly.
		Set(invite, "inviteNumLabel", Child<UILabel>(root, "InviteNum"));
		Set(invite, "inviteDescriptionLabel", Child<UILabel>(root, "Description"));
		Set(invite, "inviteMeter", Child<UISprite>(root, "Meter"));
		Set(invite, "inviteRewardWindow", Window(root, "RewardWindow"));
		GameObject panel = Boot.Child(root, "Panel");
		Set(invite, "draggablePanel", panel);
		// This single row is the template for the reward rows; RewardTiersShowTheInvitersProgress
		// expects it switched off once the rows are built.
		InviteRewardIndex row = Child<InviteRewardIndex>(panel, "Row");
		row.itemNameLabel = Child<UILabel>(row.gameObject, "Name");
		row.getCountLabel = Child<UILabel>(row.gameObject, "Count");
		row.getRankLabel = Child<UILabel>(row.gameObject, "Rank");
		row.clearLabel = Child<UILabel>(row.gameObject, "Clear");
		row.icon = Child<UISprite>(row.gameObject, "Icon");
		Set(invite, "rewardIndexBase", row);
		root.SetActive(true);
		return invite;
	}

	/// <summary>
	/// Makes an inactive child carrying a MessageWindow; the tests read its openFlag to see whether
	/// the code opened it.
	/// </summary>
	static MessageWindow Window(GameObject parent, string name)
	{
		GameObject go = Boot.Child(parent, name);
		go.SetActive(false);
		return go.AddComponent<JALNEDOR.ui.MessageWindow>();
	}

	/// <summary>
	/// The device field's name differs by endpoint ("device_id" for SubmitInviteCode, "deviceId"
	/// for Tweet), so the caller passes it. Only calls whose field equals the current device id are
	/// counted.
	/// </summary>
	static int Sent(string endpoint, string deviceField)
	{
		string id = Global.deviceId;
		return Boot.server.Calls.Count(c => c.Key == endpoint && c.Value.ContainsKey(deviceField) && c.Value[deviceField] == id);
	}

	// the save goes up (as the name window sends it) and the server's invite id comes back
	static string Registered()
	{
		// RunUntil steps frames until the save holds an id and fails the test if it never arrives;
		// the id must then match the server's record for this device.
		MainManager.instance.InitUserStatus();
		Assert.True(Host.RunUntil(() => !string.IsNullOrEmpty(SaveData.instance.data.resisteredId)));
		Assert.Equal(Boot.server.Devices[Global.deviceId].resisteredId, SaveData.instance.data.resisteredId);
		return SaveData.instance.data.resisteredId;
	}

	// enters code in the window and waits for the server's answer
	static void Submit(InviteManager invite, string code)
	{
		invite.gameObject.SendMessage("OpenInviteCodeWindow");
		invite.input.value = code;
		// Clearing the label first makes RunUntil wait for a fresh answer rather than return at
		// once on the previous submit's text.
		invite.errorLabel.text = "";
		invite.gameObject.SendMessage("SubmitInviteOkButton");
		Assert.True(Host.RunUntil(() => invite.errorLabel.text != ""));
	}

	[Fact]
	public void GoodCodeFromAnotherDeviceIsAcceptedOnceAndCountsForIt()
	{
		StartGame();
		string codeA = Registered();
		// idA keeps A's id so A's server record can still be read after the switch to device B.
		string idA = Global.deviceId;
		SaveData.instance.Save();

		// device B: an empty field sends nothing; A's code is taken, saved, and the window closes after two seconds
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir + "-B");
		Restart();
		InviteManager invite = Open();
		invite.gameObject.SendMessage("OpenInviteCodeWindow");
		Assert.True(invite.messageWindow.openFlag);
		invite.gameObject.SendMessage("SubmitInviteOkButton");
		// Half a second of frames after an empty submit must show no SubmitInviteCode call from
		// this device.
		Host.Run(0.5f);
		Assert.Equal(0, Sent("SubmitInviteCode", "device_id"));

		Submit(invite, codeA);
		Assert.Equal(LocalizationCustom.Get("262"), invite.errorLabel.text);
		Assert.True(SaveData.instance.data.inviteCodeFlag);
		Assert.Equal(1, Boot.server.Devices[idA].inviteCount);
		// At 1.5 seconds the window is still open and by 2.5 it is shut, which brackets the
		// two-second close.
		Host.Run(1.5f);
		Assert.True(invite.messageWindow.openFlag);
		Host.Run(1f);
		Assert.False(invite.messageWindow.openFlag);
		// closed once: the filter is free for the game's other uses
		MainManager.instance.DisplayFillter = true;
		Host.Step();
		Assert.True(MainManager.instance.DisplayFillter);

		// after a new start the flag is kept: the window stays shut and a second code is refused
		Restart();
		Assert.True(SaveData.instance.data.inviteCodeFlag);
		invite = Open();
		invite.gameObject.SendMessage("OpenInviteCodeWindow");
		Assert.False(invite.messageWindow.openFlag);
		invite.input.value = codeA;
		invite.gameObject.SendMessage("SubmitInviteOkButton");
		// The refusal also reaches no server count: A's inviteCount stays at 1.
		Assert.True(Host.RunUntil(() => invite.errorLabel.text == LocalizationCustom.Get("259")));
		Assert.Equal(1, Boot.server.Devices[idA].inviteCount);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void UnknownOrOwnCodeShowsItsErrorAndSavesNothing()
	{
		StartGame();
		string own = Registered();
		InviteManager invite = Open();

		// The player's own code and an unknown one each get their own error text, and neither
		// starts the close that an accepted code does.
		Submit(invite, own);
		Assert.Equal(LocalizationCustom.Get("261"), invite.errorLabel.text);
		Submit(invite, "1");
		Assert.Equal(LocalizationCustom.Get("260"), invite.errorLabel.text);
		// 2.5 seconds is longer than the close after an accepted code, yet the window stays open.
		Host.Run(2.5f);
		Assert.True(invite.messageWindow.openFlag);
		Assert.False(SaveData.instance.data.inviteCodeFlag);
		Assert.Null(Boot.server.Devices[Global.deviceId].invitedBy);
	}

	[Fact]
	public void RewardTiersShowTheInvitersProgress()
	{
		StartGame();
		// The count is set before Open so the window's first request reads it. With 3 of 5 the
		// label reads "3 / 5" and the meter 3 / 5 = 0.6, and the first two rows show as cleared.
		Boot.server.RegisterDevice(Global.deviceId).inviteCount = 3;
		InviteManager invite = Open();
		// The list is read once and then polled, so the test passes only if InviteManager adds
		// rows to this same list object.
		List<InviteRewardIndex> rows = Get<List<InviteRewardIndex>>(invite, "rewardList");
		Assert.True(Host.RunUntil(() => rows.Count == 3));
		Assert.Equal("3 / 5", Get<UILabel>(invite, "inviteNumLabel").text);
		Assert.Equal(0.6f, Get<UISprite>(invite, "inviteMeter").fillAmount, 3);
		Assert.Equal(new[] { true, true, false }, rows.Select(r => r.clearLabel.gameObject.activeSelf));
		Assert.Equal(LocalizationCustom.Get("265") + "5", rows[2].getRankLabel.text);
		Assert.Equal("10 Diamonds", rows[0].itemNameLabel.text);
		Assert.False(Get<InviteRewardIndex>(invite, "rewardIndexBase").gameObject.activeSelf);
	}

	[Fact]
	public void ShareSendsTheInviteIdOnceTheServerGaveIt()
	{
		StartGame();
		InviteShareButton share = Make<InviteShareButton>("Share");
		// Nulled here so any text left from an earlier share can't satisfy the check below.
		SocialConnector.lastText = null;
		share.gameObject.SendMessage("OnClick");
		Assert.Null(SocialConnector.lastText);

		string code = Registered();
		// Once the id exists the shared text carries the key-275 text followed by the code, and a
		// user action of category "200" reaches the server.
		share.gameObject.SendMessage("OnClick");
		Assert.Contains(LocalizationCustom.Get("275") + code, SocialConnector.lastText);
		Assert.True(Host.RunUntil(() => Boot.server.Devices[Global.deviceId].userActions.Any(a => a["action_category"] == "200")));
	}

	/// <summary>
	/// Builds a tweet or line button with its limit, label, error window and error label. One Step
	/// lets it start before any click.
	/// </summary>
	static T Button<T>(int limit, out MessageWindow errorWindow, out UILabel errorLabel) where T : MonoBehaviour
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		T button = go.AddComponent<T>();
		Set(button, "limit", limit);
		Set(button, "buttonLabel", Child<UILabel>(go, "Label"));
		errorWindow = Window(go, "ErrorWindow");
		errorLabel = Child<UILabel>(go, "ErrorLabel");
		Set(button, "errorWindow", errorWindow);
		Set(button, "errorLabel", errorLabel);
		go.SetActive(true);
		Host.Step();
		return button;
	}

	[Fact]
	public void TweetAndLineGiveOneLifeWithinTheirLimit()
	{
		StartGame();
		Global.country = "JP";
		TwitterApp.installed = true;
		TwitterApp.result = "-1";
		LineApp.installed = true;
		LineApp.result = "-1";
		MessageWindow window;
		UILabel error;
		TweetButtonCustom tweet = Button<TweetButtonCustom>(1, out window, out error);
		LineSendMessageButtonCustom line = Button<LineSendMessageButtonCustom>(1, out window, out error);
		int lives = SaveData.instance.data.chancePoint;

		// Worked through with a limit of 1: the first tweet raises lives by one, and the second
		// still reaches the server (tweetCount[0] becomes 2) but adds nothing, even half a second
		// later.
		tweet.gameObject.SendMessage("OnClick");
		Assert.True(Host.RunUntil(() => SaveData.instance.data.chancePoint == lives + 1));
		tweet.gameObject.SendMessage("OnClick");
		Assert.True(Host.RunUntil(() => Boot.server.Devices[Global.deviceId].tweetCount[0] == 2));
		Host.Run(0.5f);
		Assert.Equal(lives + 1, SaveData.instance.data.chancePoint);

		// The line button has its own limit and grants a second life. The value survives Restart,
		// so it was saved.
		line.gameObject.SendMessage("OnClick");
		Assert.True(Host.RunUntil(() => SaveData.instance.data.chancePoint == lives + 2));
		Restart();
		Assert.Equal(lives + 2, SaveData.instance.data.chancePoint);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void WithTheAppNotInstalledTheErrorWindowOpensAndNothingIsSent()
	{
		StartGame();
		Global.country = "JP";
		TwitterApp.installed = false;
		LineApp.installed = false;
		// Cleared so the emptiness check sees only this test's posts.
		TwitterApp.posts.Clear();
		MessageWindow tweetWindow;
		MessageWindow lineWindow;
		UILabel tweetError;
		UILabel lineError;
		TweetButtonCustom tweet = Button<TweetButtonCustom>(1, out tweetWindow, out tweetError);
		LineSendMessageButtonCustom line = Button<LineSendMessageButtonCustom>(1, out lineWindow, out lineError);

		// With neither app installed, each button opens its own error window. No post is made and
		// neither endpoint logs a call from this device.
		tweet.gameObject.SendMessage("OnClick");
		line.gameObject.SendMessage("OnClick");
		Host.Run(0.5f);
		Assert.True(tweetWindow.openFlag);
		Assert.Equal(LocalizationCustom.Get("461"), tweetError.text);
		Assert.True(lineWindow.openFlag);
		Assert.Empty(TwitterApp.posts);
		Assert.Equal(0, Sent("Tweet", "deviceId") + Sent("LineSendMessage", "deviceId"));
	}

	[Fact]
	public void TheSocialLoginButtonsLabelFollowsTheLanguage()
	{
		// Built without StartGame; the label is rewritten on a later Step after Global.country
		// changes, not only when the component starts.
		GameObject go = new GameObject("SocialLogin");
		go.SetActive(false);
		SocialLoginButton button = go.AddComponent<SocialLoginButton>();
		button.facebookActive = Boot.Child(go, "Active");
		button.facebookLabel = Child<UILabel>(go, "Label");
		go.SetActive(true);
		Global.country = "US";
		Host.Step();
		Assert.Equal("Log in with Facebook", button.facebookLabel.text);
		Global.country = "JP";
		Host.Step();
		Assert.Equal("Facebookでログイン", button.facebookLabel.text);
		Assert.Empty(Host.Errors);
	}
}
