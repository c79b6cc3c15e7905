using UnityEngine;
using System;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

/// <summary>
/// The game's resident manager (kept across scenes): sound effects, the input filter, shared
/// atlases and ads, identity numbers and gifts of owned items, and the upload of the user's save.
/// </summary>
public class MainManager : MonoBehaviour
{
	public static MainManager instance;

	// days left before the news shows again; one less each login bonus day
	public static int NewsLaterDay = 0;

	public enum SoundType
	{
		TouchSound,
		Box,
		Dust,
		HeatSound,
		LoginBonus,
		BuyShop,
		CashExchange,
		UseDiamond,
		ChangeShopCategory,
		BuildingConstruction,
		BuildingComplete,
		BuildingFinish,
		BuildingHarvest,
		TreeConstruction,
		TreeFinish,
		TreeHarvest,
		CropPlanting,
		CropHarvest,
		FoodHarvest,
		OrderButton,
		OrderRecieve,
		OrderStamp1,
		OrderStamp2,
		OrderRewardReceive,
	}

	/// <summary>
	/// Where ads are shown and how often.
	/// </summary>
	[Serializable]
	public class AdList
	{
		[Serializable]
		public class Ad
		{
			// the place (WallType)
			public int wallType;
			// chance to show, 0-100
			public int percentage;
		}

		public List<Ad> adList = new List<Ad>();
	}

	// seconds one sound effect sounds (there are no clips to measure)
	private const float SoundTime = 1f;

	// the full-screen filter that blocks input
	public GameObject fillterObject;
	public CatAtlasList catAtlasList;
	public AdmobVideoMediationManager admobVideoMediationManager;
	public MessageWindow tapJoyMessageWindow;
	// keeps the device id in the local database
	public ORMAccessDeviceId oRMAccessDeviceId;

	// the ad places: the no-life window always offers its ad
	public AdList adList = new AdList
	{
		adList = new List<AdList.Ad>
		{
			new AdList.Ad { wallType = (int)WallType.No_Life_2, percentage = 100 },
		},
	};

	// the cat screens (name prompt wording)
	public bool catFlag;
	// a reward video was started from the stage ready window
	public bool videoActiveTrue;
	// the town layout changed and must be uploaded
	public bool updateUserOuchiInfo;

	// the sound effects played, oldest first
	public List<SoundType> soundLogList = new List<SoundType>();
	// the background music is paused
	public bool bgmPause;

	// sound effects sounding now, with their seconds left
	private Dictionary<SoundType, float> playingSoundList = new Dictionary<SoundType, float>();
	private bool displayFillter;
	// an upload of the save is on its way
	private bool saving;

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(this);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		// the values every server request sends: the device id is made once and kept
		Global.mono = this;
		Global.country = System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName;
		Global.deviceId = oRMAccessDeviceId.GetDeviceId();
		if (string.IsNullOrEmpty(Global.deviceId))
		{
			Global.deviceId = Guid.NewGuid().ToString("N");
			oRMAccessDeviceId.InsertDeviceId(Global.deviceId);
		}
	}

	void Update()
	{
		// sound effects end
		var endList = new List<SoundType>();
		var keyList = new List<SoundType>(playingSoundList.Keys);
		for (int i = 0; i < keyList.Count; i++)
		{
			float rest = playingSoundList[keyList[i]] - Time.deltaTime;
			if (rest <= 0f)
			{
				endList.Add(keyList[i]);
			}
			else
			{
				playingSoundList[keyList[i]] = rest;
			}
		}
		for (int i = 0; i < endList.Count; i++)
		{
			playingSoundList.Remove(endList[i]);
		}

		// the moved town goes up with the save
		if (updateUserOuchiInfo && !saving)
		{
			updateUserOuchiInfo = false;
			SaveUserStatus(SaveUserStatusFinish, SaveUserStatusFailure);
		}
	}

	#region sound

	/// <summary>
	/// Plays a sound effect; with checkIsPlay a sound still sounding is not started again.
	/// </summary>
	public void PlaySound(SoundType type, bool checkIsPlay = false)
	{
		if (checkIsPlay && playingSoundList.ContainsKey(type))
		{
			return;
		}
		playingSoundList[type] = SoundTime;
		soundLogList.Add(type);
	}

	public void PauseBGM(bool pause)
	{
		bgmPause = pause;
	}

	public void StopSoundAll()
	{
		playingSoundList.Clear();
	}

	#endregion

	/// <summary>
	/// The full-screen filter that blocks input while on.
	/// </summary>
	public bool DisplayFillter
	{
		get { return displayFillter; }
		set
		{
			displayFillter = value;
			if (fillterObject != null)
			{
				fillterObject.SetActive(value);
			}
		}
	}

	/// <summary>
	/// The ad of a place, or null when the place shows none.
	/// </summary>
	public AdList.Ad GetAdFlag(int wallType)
	{
		for (int i = 0; i < adList.adList.Count; i++)
		{
			if (adList.adList[i].wallType == wallType)
			{
				return adList.adList[i];
			}
		}
		return null;
	}

	public string GetTweetButtonLabel()
	{
		return LocalizationCustom.Get("460", LocalizationCustom.LocalizeType.Normal);
	}

	#region owned items

	/// <summary>
	/// The smallest identity number (state03) not yet used by the item itemNo of the category.
	/// </summary>
	public int GetIdentityNo(ORMAccess.CategoryType type, int itemNo)
	{
		List<Tbl_User_Item> list = SaveData.instance.oRMAccess.GetDataItemList(type);
		var usedList = new HashSet<int>();
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].item_id == itemNo)
			{
				usedList.Add(list[i].state03);
			}
		}
		int identityNo = 0;
		while (usedList.Contains(identityNo))
		{
			identityNo++;
		}
		return identityNo;
	}

	/// <summary>
	/// Gives the player a cat or furniture item; it goes to the owned (not placed) items. scale is
	/// the cat's size.
	/// </summary>
	public void GetCatGift(ORMAccess.CategoryType type, int itemId, int scale)
	{
		BuyDiamondWindow.Category category = (BuyDiamondWindow.Category)((int)type - 1 + (int)BuyDiamondWindow.Category.Cat);
		int identityNo = GetIdentityNo(type, itemId);
		int time = SaveData.instance.GetCreateTime(category, itemId);
		SaveData.instance.oRMAccess.InsertDataItem(type, itemId, 0, 0, identityNo, scale, 0, time, time, 0, 0, 0, ORMAccess.UseFlagType.Get);
	}

	#endregion

	#region user status on the server

	/// <summary>
	/// Uploads the player's save to the server.
	/// </summary>
	public void SaveUserStatus(Action<JsonOperation> success, Action<JsonOperation> failure)
	{
		saving = true;
		DisplayFillter = true;
		JsonOperation jo = JsonManager.Create(URL.SaveUserStatus, success, failure, null,
			"device_id", Global.deviceId,
			"user_name", SaveData.instance.data.userName,
			"save_data", SaveData.instance.GetSaveString());
		jo.Start();
	}

	public void SaveUserStatusFinish(JsonOperation jo)
	{
		saving = false;
		DisplayFillter = false;
		// the server's account ids for this device (the invite id the change screen shows)
		UserStatus userStatus = jo.GetJson<UserStatus>();
		if (userStatus != null && !string.IsNullOrEmpty(userStatus.resisteredId))
		{
			SaveData.instance.data.user_id = userStatus.user_id;
			SaveData.instance.data.resisteredId = userStatus.resisteredId;
			SaveData.instance.Save();
		}
	}

	public void SaveUserStatusFailure(JsonOperation jo)
	{
		saving = false;
		DisplayFillter = false;
	}

	/// <summary>
	/// Sends the changed user status (name) to the server.
	/// </summary>
	public void InitUserStatus()
	{
		SaveUserStatus(SaveUserStatusFinish, SaveUserStatusFailure);
	}

	/// <summary>
	/// Takes the save the server holds for this device (after a device change) in place of the
	/// local one, then starts the scene again.
	/// </summary>
	public void LoadDataForcing()
	{
		DisplayFillter = true;
		JsonOperation jo = JsonManager.Create(URL.LoadUserStatus, LoadDataForcingSuccess, LoadDataForcingFailure, null,
			"device_id", Global.deviceId);
		jo.Start();
	}

	private void LoadDataForcingSuccess(JsonOperation jo)
	{
		DisplayFillter = false;
		UserStatus userStatus = jo.GetJson<UserStatus>();
		if (userStatus == null || string.IsNullOrEmpty(userStatus.save_data))
		{
			return;
		}
		SaveData.instance.SetSaveString(userStatus.save_data);
		// the server's account ids, now this device's
		SaveData.instance.data.user_id = userStatus.user_id;
		SaveData.instance.data.resisteredId = userStatus.resisteredId;
		SaveData.instance.Save();
		SceneManager2.instance.Load(Application.loadedLevelName);
	}

	private void LoadDataForcingFailure(JsonOperation jo)
	{
		DisplayFillter = false;
	}

	/// <summary>
	/// The server's reply to LoadUserStatus.
	/// </summary>
	public class UserStatus
	{
		public string save_data;
		public string user_id;
		public string resisteredId;
	}

	#endregion
}
