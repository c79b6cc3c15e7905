using System;
using System.Linq;
using ORMAccess;
using ORMAccessMst;
using UnityEngine;
using Xunit;

// Moving the game to a new device: device A uploads its save and gets a change code, device B (a fresh data
// folder against the same server) redeems it and receives A's save
public class DeviceChangeTests : TestBase
{
	// the town with the device change screen in it, as the scene would hold it
	static DeviceChangeCode OpenScreen()
	{
		EnterTown();
		GameObject root = new GameObject("DeviceChange");
		root.SetActive(false);
		DeviceChangeCode screen = root.AddComponent<DeviceChangeCode>();
		screen.uiInputChangeCode = Child<UIInput>(root, "ChangeCodeInput");
		screen.uiInputInvitationCode = Child<UIInput>(root, "InvitationInput");
		screen.changeWindow = Window(root, "ChangeWindow");
		screen.codeWindow = Window(root, "CodeWindow");
		screen.errorWindow = Window(root, "ErrorWindow");
		screen.changeCodeLabel = Child<UILabel>(root, "ChangeCode");
		screen.invitationCodeLabel = Child<UILabel>(root, "InvitationCode");
		screen.expirationDateLabel = Child<UILabel>(root, "ExpirationDate");
		screen.errorLabel = Child<UILabel>(root, "Error");
		screen.changeDesLabelList.Add(Child<UILabel>(root, "ChangeDes"));
		screen.invitaionDesLabelList.Add(Child<UILabel>(root, "InvitationDes"));
		screen.exampleChangeLabel = Child<UILabel>(root, "ExampleChange");
		screen.exampleInvitationLabel = Child<UILabel>(root, "ExampleInvitation");
		screen.expirationDateDesLabel = Child<UILabel>(root, "ExpirationDateDes");
		root.SetActive(true);
		return screen;
	}

	static JALNEDOR.ui.MessageWindow Window(GameObject parent, string name)
	{
		GameObject go = Boot.Child(parent, name);
		go.SetActive(false);
		return go.AddComponent<JALNEDOR.ui.MessageWindow>();
	}

	static int CallCount(string endpoint)
	{
		return Boot.server.Calls.Count(c => c.Key == endpoint);
	}

	// device A: its save goes up and the code, invite id and expiry are shown; returns { invite id, code }
	string[] DeviceAGetsCode(int coins, int diamonds)
	{
		SaveData.instance.data.coinNum = coins;
		SaveData.instance.data.diamondPoint = diamonds;
		DeviceChangeCode screen = OpenScreen();
		int asked = CallCount("DeviceLoadChangeCode");

		screen.DeviceLoadChangeCode();
		screen.DeviceLoadChangeCode();
		Assert.True(Host.RunUntil(() => screen.codeWindow.gameObject.activeSelf));
		Assert.Equal(asked + 1, CallCount("DeviceLoadChangeCode"));
		GameServer.Device account = Boot.server.Devices[Global.deviceId];
		Assert.Equal(account.changeCode, screen.changeCodeLabel.text);
		Assert.Equal(account.resisteredId, screen.invitationCodeLabel.text);
		Assert.False(string.IsNullOrEmpty(screen.expirationDateLabel.text));
		Assert.Contains("\"coinNum\":" + coins, account.saveData);
		return new[] { screen.invitationCodeLabel.text, screen.changeCodeLabel.text };
	}

	// device B: a new install (own data folder) against the same server
	void SwitchToDeviceB()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir + "-B");
		Restart();
	}

	// device B enters A's invite id and change code, and the town starts again with what it received
	static void DeviceBRedeems(string[] a, int coins)
	{
		DeviceChangeCode screen = OpenScreen();
		screen.uiInputInvitationCode.value = a[0];
		screen.uiInputChangeCode.value = a[1];
		screen.DeviceExecuteDeviceChange();
		Assert.True(Host.RunUntil(() => SaveData.instance.data.coinNum == coins));
		Host.Run(2f);
	}

	[Fact]
	public void NewDeviceReceivesTheOldDevicesSave()
	{
		StartGame();
		string[] a = DeviceAGetsCode(7777, 55);
		string idA = Global.deviceId;

		SwitchToDeviceB();
		string idB = Global.deviceId;
		Assert.NotEqual(idA, idB);
		Assert.Equal(0, SaveData.instance.data.coinNum);
		DeviceBRedeems(a, 7777);
		Assert.Equal(55, SaveData.instance.data.diamondPoint);
		Assert.Equal(a[0], Boot.server.Devices[idB].resisteredId);
		// the invite id is this device's at once
		Assert.Equal(a[0], SaveData.instance.data.resisteredId);
		Assert.False(Boot.server.Devices.ContainsKey(idA));

		// the town starts again with the moved save, which is kept on the new device
		Assert.Equal("Cage", Application.loadedLevelName);
		Restart();
		Assert.Equal(idB, Global.deviceId);
		Assert.Equal(7777, SaveData.instance.data.coinNum);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheTownItsCatsAndStockGoAlongAndStayAfterARestart()
	{
		// device A moves the bakery, gets a cat and cabbages
		StartGame();
		EnterTown();
		FurnitureManager bakery = CityTests.Placed(CategoryType.Building, 1);
		CityTests.Hold(bakery);
		CityTests.Drag(bakery, new Vector3(650f, -150f, 0f));
		CityScene.selectBuilding.BuildingMoveFinish();
		Host.Step();
		MainManager.instance.GetCatGift(CategoryType.Cat, 3, 1);
		SaveData.instance.AddItemCity(MstItemCategory.vegetables, 2, 7, true);
		string[] a = DeviceAGetsCode(300, 0);

		SwitchToDeviceB();
		DeviceBRedeems(a, 300);
		void HasTownOfA()
		{
			Assert.Equal(new Vector2(630f, -106f), (Vector2)CityTests.Placed(CategoryType.Building, 1).transform.localPosition);
			Assert.Contains(SaveData.instance.userCatList, c => c.item_id == 3);
			Assert.Equal(7, SaveData.instance.GetItemCityNum(MstItemCategory.vegetables, 2));
		}
		HasTownOfA();
		Restart();
		EnterTown();
		HasTownOfA();
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void WrongOrExpiredCodeShowsItsErrorAndEmptyFieldSendsNothing()
	{
		StartGame();
		string[] a = DeviceAGetsCode(500, 3);
		SwitchToDeviceB();
		DeviceChangeCode screen = OpenScreen();
		int sent = CallCount("DeviceExecuteDeviceChange");

		// an empty field: nothing goes out
		screen.uiInputInvitationCode.value = a[0];
		screen.DeviceExecuteDeviceChange();
		Host.Run(0.5f);
		Assert.Equal(sent, CallCount("DeviceExecuteDeviceChange"));

		// a wrong code: error code 2
		screen.uiInputChangeCode.value = a[1] + "9";
		screen.DeviceExecuteDeviceChange();
		Assert.True(Host.RunUntil(() => screen.errorWindow.gameObject.activeSelf));
		Assert.Equal(LocalizationCustom.Get("458"), screen.errorLabel.text);

		// the right code after its expiry: the other message
		screen.errorWindow.Close();
		Host.Run(0.5f);
		Assert.False(screen.errorWindow.gameObject.activeSelf);
		Func<DateTime> clock = Boot.server.Clock;
		Boot.server.Clock = () => DateTime.Now.AddDays(8);
		try
		{
			screen.uiInputChangeCode.value = a[1];
			screen.DeviceExecuteDeviceChange();
			Assert.True(Host.RunUntil(() => screen.errorWindow.gameObject.activeSelf));
		}
		finally
		{
			Boot.server.Clock = clock;
		}
		Assert.Equal(LocalizationCustom.Get("459"), screen.errorLabel.text);
		Assert.Equal(sent + 2, CallCount("DeviceExecuteDeviceChange"));
		Assert.Equal(0, SaveData.instance.data.coinNum);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AFailedSaveLetsTheCodeBeAskedForAgain()
	{
		StartGame();
		DeviceChangeCode screen = OpenScreen();
		string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		// the server is out of reach while the save goes up
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:1/");
		try
		{
			screen.DeviceLoadChangeCode();
			Assert.True(Host.RunUntil(() => !Get<bool>(MainManager.instance, "saving")));
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", server);
		}
		screen.DeviceLoadChangeCode();
		Assert.True(Host.RunUntil(() => screen.codeWindow.gameObject.activeSelf));
		Assert.Equal(Boot.server.Devices[Global.deviceId].changeCode, screen.changeCodeLabel.text);
	}

	[Fact]
	public void TheKeptDeviceIdCanBeChanged()
	{
		StartGame();
		UnityEngine.Object.FindObjectOfType<ORMAccessDeviceId>().UpdateDeviceId("moved-device");
		Restart();
		Assert.Equal("moved-device", Global.deviceId);
	}
}
