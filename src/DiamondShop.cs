using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The diamond shop screen, and the shop settings the other screens read: diamond packs, login
/// bonus calendar, free-play offers, rewarded-video counters and offer-wall places.
/// </summary>
public class DiamondShop : MonoBehaviour
{
	/// <summary>
	/// One pack in a shop: price valueJP (yen for diamond packs, diamonds for coin packs) gives num.
	/// </summary>
	public class DiamondInfo
	{
		public string productId;
		public int valueJP;
		public int num;
		public string descriptionJP;
		public string descriptionEN;
		public string itemSpriteName;
		public int index;
		public bool saleFlag;

		public DiamondInfo(string productId, int valueJP, string valueEN, int num, string descriptionJP, string descriptionEN, string itemSpriteName, int index, string saleText, bool saleFlag)
		{
			this.productId = productId;
			this.valueJP = valueJP;
			this.num = num;
			this.descriptionJP = descriptionJP;
			this.descriptionEN = descriptionEN;
			this.itemSpriteName = itemSpriteName;
			this.index = index;
			this.saleFlag = saleFlag;
		}
	}

	/// <summary>
	/// One day of the login bonus calendar: diamonds or coins.
	/// </summary>
	public class LoginBonusItem
	{
		public bool diamond;
		public int itemNum;
		public string des;
		public string desEn;

		public LoginBonusItem(bool diamond, int itemNum, string des, string desEn)
		{
			this.diamond = diamond;
			this.itemNum = itemNum;
			this.des = des;
			this.desEn = desEn;
		}
	}

	/// <summary>
	/// Whether the offer wall is offered at a place.
	/// </summary>
	public class TapjoyAndCAReward
	{
		public bool show;

		public TapjoyAndCAReward(bool show)
		{
			this.show = show;
		}
	}

	// rewarded-video kinds (sent as action_category + 1000 * kind); Max = none
	public enum HeartType
	{
		Heart,
		Stamina,
		Disease,
		Max,
	}

	// the places that show the offer wall (index of TapjoyAndCARewardList)
	public enum TapjoyPlace
	{
		CoinShop = 5,
	}

	#region settings

	// the diamond packs on sale, by store product id
	public static List<DiamondInfo> DiamondInfoList = new List<DiamondInfo>
	{
		new DiamondInfo("diamond1",  120, string.Empty,  10, string.Empty,  string.Empty,  "shop_icon_diamond_1", 0, string.Empty, false),
		new DiamondInfo("diamond2",  360, string.Empty,  32, "+7%",  "+7%",  "shop_icon_diamond_2", 1, string.Empty, false),
		new DiamondInfo("diamond3",  600, string.Empty,  55, "+10%", "+10%", "shop_icon_diamond_3", 2, string.Empty, false),
		new DiamondInfo("diamond4", 1200, string.Empty, 115, "+15%", "+15%", "shop_icon_diamond_4", 3, string.Empty, false),
		new DiamondInfo("diamond5", 3000, string.Empty, 300, "+20%", "+20%", "shop_icon_diamond_5", 4, string.Empty, false),
		new DiamondInfo("diamond6", 6000, string.Empty, 625, "+25%", "+25%", "shop_icon_diamond_6", 5, string.Empty, false),
	};

	// items of each kind in the item pack
	public static int ItemPackNum = 5;
	// the item pack is still offered
	public static bool ItemPackFlag = true;

	// life refills are on sale
	public static bool HeartSale = false;

	// the free-play offers: shown, length in seconds, price and currency
	public static bool FreeStage = true;
	public static bool FreeStroke = true;
	public static int FreeStageTime = 3600;
	public static int FreeStrokeTime = 1800;
	public static int FreeStagePrice = 30;
	public static int FreeStrokePrice = 30;
	public static bool FreeStagePriceTypeDiamond = true;
	public static bool FreeStrokePriceTypeDiamond = true;

	// stages to clear before the title ad shows
	public static int AdDispStage = 10;

	// the login bonus calendar
	public static List<LoginBonusItem> LoginBonusItemList = new List<LoginBonusItem>();

	// the offer wall per TapjoyPlace
	public static List<TapjoyAndCAReward> TapjoyAndCARewardList = new List<TapjoyAndCAReward>
	{
		new TapjoyAndCAReward(true),
		new TapjoyAndCAReward(true),
		new TapjoyAndCAReward(true),
		new TapjoyAndCAReward(true),
		new TapjoyAndCAReward(true),
		new TapjoyAndCAReward(true),
	};

	// rewarded videos per HeartType: views to fill the gauge, reward, cool-down seconds, views a day
	private static readonly int[] UnityAdsHeartMaxNum = { 3, 3, 3 };
	private static readonly int[] UnityAdsItemNum = { 1, 1, 1 };
	private static readonly float[] UnityAdsHeartTime = { 1800f, 1800f, 1800f };
	private static readonly int[] UnityAdsDailyDispNum = { 10, 10, 10 };

	#endregion

	// rewarded-video state per HeartType, kept in PlayerPrefs (key + HeartType)
	private const string UnityAdsActiveKey = "UnityAdsActive";
	private const string HeartNumKey = "HeartNum";
	private const string UnityAdsDailyKey = "UnityAdsDaily";
	private const string HeartTypeItemGetFlagKey = "HeartTypeItemGetFlag";

	public MessageWindow confirmationWindow;

	[HideInInspector]
	public DiamondShopItem currentDiamondShopItem;//購入するアイテム

	public void OpenConfirmationWindow()
	{
		if (confirmationWindow == null) return;

		confirmationWindow.openFlag = true;
	}

	/// <summary>
	/// The diamond pack of a store product id, or null.
	/// </summary>
	public static DiamondInfo GetDiamondInfo(string productId)
	{
		for (int i = 0; i < DiamondInfoList.Count; i++)
		{
			if (DiamondInfoList[i].productId == productId)
			{
				return DiamondInfoList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// true when the item is sold at a sale price (life refills while HeartSale is on).
	/// </summary>
	public static bool CheckSale(BuyDiamondButton.ItemType itemType)
	{
		return HeartSale && itemType == BuyDiamondButton.ItemType.LifeUp;
	}

	/// <summary>
	/// Fills the login bonus calendar.
	/// </summary>
	public static void SetLoginBonusList()
	{
		LoginBonusItemList.Clear();
		LoginBonusItemList.Add(new LoginBonusItem(false, 100, "コイン100枚", "100 coins"));
		LoginBonusItemList.Add(new LoginBonusItem(false, 200, "コイン200枚", "200 coins"));
		LoginBonusItemList.Add(new LoginBonusItem(false, 300, "コイン300枚", "300 coins"));
		LoginBonusItemList.Add(new LoginBonusItem(true, 1, "ダイヤ1個", "1 diamond"));
		LoginBonusItemList.Add(new LoginBonusItem(false, 500, "コイン500枚", "500 coins"));
		LoginBonusItemList.Add(new LoginBonusItem(false, 600, "コイン600枚", "600 coins"));
		LoginBonusItemList.Add(new LoginBonusItem(false, 700, "コイン700枚", "700 coins"));
		LoginBonusItemList.Add(new LoginBonusItem(true, 2, "ダイヤ2個", "2 diamonds"));
		LoginBonusItemList.Add(new LoginBonusItem(false, 1000, "コイン1000枚", "1000 coins"));
		LoginBonusItemList.Add(new LoginBonusItem(true, 3, "ダイヤ3個", "3 diamonds"));
	}

	#region rewarded video

	/// <summary>
	/// The video can be watched: not used up by a filled gauge and under today's limit.
	/// </summary>
	public static bool GetUnityAdsActive(HeartType type)
	{
		return PlayerPrefs.GetInt(UnityAdsActiveKey + (int)type, 1) == 1 && GetUnityAdsDaily(type) < UnityAdsDailyDispNum[(int)type];
	}

	public static void SetUnityAdsActive(HeartType type, bool active)
	{
		PlayerPrefs.SetInt(UnityAdsActiveKey + (int)type, active ? 1 : 0);
	}

	/// <summary>
	/// Views counted toward the gauge.
	/// </summary>
	public static int GetHeartNum(HeartType type)
	{
		return PlayerPrefs.GetInt(HeartNumKey + (int)type, 0);
	}

	/// <summary>
	/// Sets the gauge count; a raise is one more view today (also counted in the save).
	/// </summary>
	public static void SetHeartNum(HeartType type, int num)
	{
		int heartNum = GetHeartNum(type);
		if (num > heartNum)
		{
			PlayerPrefs.SetInt(UnityAdsDailyKey + (int)type, GetUnityAdsDaily(type) + num - heartNum);
			SaveData.instance.data.unityAdsDaily += num - heartNum;
		}
		PlayerPrefs.SetInt(HeartNumKey + (int)type, num);
	}

	public static int GetUnityAdsHeartMaxNum(HeartType type)
	{
		return UnityAdsHeartMaxNum[(int)type];
	}

	public static int GetUnityAdsItemNum(HeartType type)
	{
		return UnityAdsItemNum[(int)type];
	}

	public static float GetUnityAdsHeartTime(HeartType type)
	{
		return UnityAdsHeartTime[(int)type];
	}

	public static int GetUnityAdsDailyDispNum(HeartType type)
	{
		return UnityAdsDailyDispNum[(int)type];
	}

	/// <summary>
	/// Views today.
	/// </summary>
	public static int GetUnityAdsDaily(HeartType type)
	{
		return PlayerPrefs.GetInt(UnityAdsDailyKey + (int)type, 0);
	}

	/// <summary>
	/// New day: every video kind is offered again from zero views.
	/// </summary>
	public static void InitUnityAdsDailyAll()
	{
		SaveData.instance.data.unityAdsDaily = 0;
		for (int i = 0; i < (int)HeartType.Max; i++)
		{
			PlayerPrefs.SetInt(UnityAdsDailyKey + i, 0);
			PlayerPrefs.SetInt(UnityAdsActiveKey + i, 1);
		}
	}

	/// <summary>
	/// A free item from a filled gauge is waiting to be used.
	/// </summary>
	public static bool GetHeartTypeItemGetFlag(HeartType type)
	{
		return PlayerPrefs.GetInt(HeartTypeItemGetFlagKey + (int)type, 0) == 1;
	}

	public static void SetHeartTypeItemGetFlag(HeartType type, bool flag)
	{
		PlayerPrefs.SetInt(HeartTypeItemGetFlagKey + (int)type, flag ? 1 : 0);
	}

	#endregion
}
