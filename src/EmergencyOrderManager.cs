/*
 * Runs a timed emergency order: when allowed, it picks two vegetable or fruit items the player
 * holds many of, asks for part of each, and pays coins if they are handed over. Update checks
 * eligibility every frame, creates an order through SetEmergencyOrder when no animal is stored,
 * shows the button and the time left, and fills in the order window while it is open. Check is the
 * submit step: it compares held amounts with the required ones, then either removes the items,
 * pays the reward, saves and reports, or opens the failure window. Order state lives in SaveData
 * fields; this class reads the timers but does not count them down.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EmergencyOrderManager : MonoBehaviour {
	/// <summary>
	/// Times are in seconds: InTime is 10800 and OutTime is 3600, and OutTime is written to the out
	/// timer when an order is created. Items held fewer than NumMin times are never picked.
	/// </summary>
	private const int				StartLevel	= 5;
	private const int				NumMin		= 10;
	public	const	float			InTime		= 3f * 3600f;
	private const float				OutTime		= 1f * 3600f;

	[SerializeField] private	MessageWindow		messageWindow;
	[SerializeField] private	MessageWindow		successWindow;
	[SerializeField] private	MessageWindow		failureWindow;

	[SerializeField] private	GameObject			emergencyButton;
	[SerializeField] private	UISprite			emergencyButtonImage;
	[SerializeField] private	UILabel				restTimeButtonLabel;
	[SerializeField] private	UISprite			emergencyAnimalImage;
	[SerializeField] private	UILabel				restTimeLabel;

	[SerializeField] private	List<UISprite>		needSpriteList	= new List<UISprite>();
	[SerializeField] private	List<UILabel>		needNumList		= new List<UILabel>();
	[SerializeField] private	List<UILabel>		haveNumList		= new List<UILabel>();

	[SerializeField] private	List<UILabel>		coinNumLabelList= new List<UILabel>();

	/// <summary>
	/// When true, the windows close as soon as the out timer runs out. Check sets it false on
	/// success so the success window is not closed by that path in UpdateRestTime.
	/// </summary>
	private bool autoClose = true;

	public void OpenEmergencyOrder()
	{
		messageWindow.openFlag	= true;
		autoClose	= true;
	}

	public  void    CloseEmergencyOrder() {
		messageWindow.openFlag	= false;
		successWindow.openFlag	= false;
		failureWindow.openFlag	= false;
	}

	private	void	Update()
	{
		// The button shows only from the tutorial's end step, from level 5, once the cooldown is over,
		// and while an order is running or allowed.
		bool	setFlag	= (SaveData.instance.emergencyOK || 0 < SaveData.instance.data.emergencyOrderOutTimer) &&
								(int)CityTutorial.Place.End <= SaveData.instance.data.tutorial && StartLevel <= SaveData.instance.GetCurrentLevelNum() && SaveData.instance.data.emergencyOrderInTimer <= 0;
		// A new order is made only when no animal is stored. If fewer than two items qualify,
		// setFlag turns false, the button stays hidden and the attempt repeats next frame.
		if (setFlag && SaveData.instance.data.emergencyOrderAnimalId <= 0)
		{
			setFlag	= SetEmergencyOrder(CatManager.StrokeAnimalId);
		}

		if (setFlag)
		{
			// Both sprites use the stored animal id, e.g. id 7 gives "chara_7_1".
			emergencyButtonImage.spriteName = emergencyAnimalImage.spriteName = "chara_" + SaveData.instance.data.emergencyOrderAnimalId + "_1";
		}

		// This runs before SetActive below, so UpdateRestTime sees the button's state from the
		// previous frame.
		UpdateRestTime();

		emergencyButton.SetActive(setFlag);

		if (messageWindow.GetWindowActiveInHierarchy())
		{
			SetItemSprite(SaveData.instance.data.emergencyOrderMstItemId1, needSpriteList[0]);
			SetItemSprite(SaveData.instance.data.emergencyOrderMstItemId2, needSpriteList[1]);

			needNumList[0].text	= "x" + SaveData.instance.data.emergencyOrderNeedNum1;
			needNumList[1].text	= "x" + SaveData.instance.data.emergencyOrderNeedNum2;

			SetHaveNum(SaveData.instance.data.emergencyOrderMstItemId1, haveNumList[0]);
			SetHaveNum(SaveData.instance.data.emergencyOrderMstItemId2, haveNumList[1]);

			// The shown reward is the sum of both items' coin values from GetCoinNum.
			int coinNum = GetCoinNum();
			for (int i = 0, imax = coinNumLabelList.Count; i < imax; ++i) {
				if (coinNumLabelList[i] == null) continue;

				coinNumLabelList[i].text = "x" + coinNum;
			}
		}
	}

	private void UpdateRestTime()
	{
		if(!emergencyButton.activeInHierarchy) return;
		TimeSpan	time	= TimeSpan.FromSeconds(SaveData.instance.data.emergencyOrderOutTimer);
		// At zero or negative time the labels keep their last text; the windows close only if
		// autoClose is set.
		if (time.Ticks   <= 0)
		{
			if (autoClose)
			{
				CloseEmergencyOrder();
			}
			return;
		}

		string timeStr	= string.Empty;
		// A day or more shows only the day count plus a localized suffix. Below a day, the span is
		// added to DateTime zero and formatted as a clock, e.g. 3600 seconds gives "01:00:00".
		if (0 < time.Days)
		{
			timeStr	= time.Days + LocalizationCustom.Get("143", LocalizationCustom.LocalizeType.Normal);
		}
		else
		{
			DateTime	nowTime	= new DateTime(0);
			timeStr		= nowTime.Add(time).ToString("HH:mm:ss");
		}
		restTimeLabel.text		= LocalizationCustom.Get("780", LocalizationCustom.LocalizeType.Normal) + timeStr + LocalizationCustom.Get("781", LocalizationCustom.LocalizeType.Normal);
		restTimeButtonLabel.text= timeStr;
	}

	public void Check()
	{
		// Both items must meet their counts; CheckNum also fails when the master id has no item.
		if (CheckNum(SaveData.instance.data.emergencyOrderMstItemId1, SaveData.instance.data.emergencyOrderNeedNum1)
			 && CheckNum(SaveData.instance.data.emergencyOrderMstItemId2, SaveData.instance.data.emergencyOrderNeedNum2))
		{
			successWindow.openFlag	= true;

			// MinusItem, GetCoinNum and the report below read the order's item ids and counts from
			// SaveData after this reset runs.
			SaveData.instance.EmergencyOrderReset();
			autoClose	= false;

			MinusItem();

			//	報酬追加。
			int	coinNum	= GetCoinNum();
			SaveData.instance.data.coinNum += coinNum;
			//	ガチャポイントも追加。
			SaveData.instance.data.chancePoint++;
			SaveData.instance.Save();
			
			//	使用品送信・・・。
			//{0}:52_1、61_2 {1}:果物か野菜を使った注文1 {2}:果物か野菜を使った注文2 {3}:使った数1 {4}:使った数２ {5}:報酬ねこコイン {6}:注文前の猫コイン保有枚数 {7}:注文後の猫コイン保有枚数
			BuyDiamondWindow.SendUserItemsData((int)BuyDiamondWindow.Category.EmergencyOrder, 0
				, SaveData.instance.data.emergencyOrderMstItemId1, SaveData.instance.data.emergencyOrderMstItemId2
				, SaveData.instance.data.emergencyOrderNeedNum1, SaveData.instance.data.emergencyOrderNeedNum2
				, coinNum, (SaveData.instance.data.coinNum - coinNum), SaveData.instance.data.coinNum);
		}
		else
		{
			failureWindow.openFlag	= true;
		}
	}

	private bool SetEmergencyOrder(int animalId)
	{
		List<SaveData.ItemSort>	list	= new List<SaveData.ItemSort>();
		list.AddRange(SaveData.instance.GetItemCitySort(ORMAccessMst.MstItemCategory.vegetables));
		list.AddRange(SaveData.instance.GetItemCitySort(ORMAccessMst.MstItemCategory.fruit));
		// Sorting by held count, largest first, makes the two biggest qualifying stocks become the
		// order.
		list.Sort((SaveData.ItemSort a, SaveData.ItemSort b) => {
			return b.num - a.num;
		});

		int setCount	= 0;
		for (int i = 0, imax = list.Count; i < imax; ++i)
		{
			if (list[i] == null) continue;

			if (NumMin <= list[i].num)
			{
				if (setCount == 0)
				{
					SaveData.instance.data.emergencyOrderMstItemId1	= list[i].index;
					SaveData.instance.data.emergencyOrderNeedNum1	= GetNum(list[i].num);
				}
				else
				{
					SaveData.instance.data.emergencyOrderMstItemId2	= list[i].index;
					SaveData.instance.data.emergencyOrderNeedNum2	= GetNum(list[i].num);
				}
				++setCount;
				// Once two items are found, the animal id is stored and the out timer starts. If
				// the loop ends with fewer than two, it returns false, though the first item's
				// fields may already be written.
				if (2 <= setCount)
				{
					SaveData.instance.data.emergencyOrderAnimalId	= animalId;
					SaveData.instance.data.emergencyOrderOutTimer	= OutTime;

					return true;
				}
			}
		}
		return false;
	}

	private int GetNum(int num)
	{
		// Asks for 20% to 30% of the held count, truncated: 50 held gives 10 to 15.
		return (int)(num * (0.2f + UnityEngine.Random.value * 0.1f));
	}

	private	void	SetItemSprite(int mstId, UISprite sprite)
	{
		Mst_Item	item	=	SaveData.instance.GetMstItem(mstId);
		if (item != null)
		{
			sprite.spriteName	= FurnitureManager.GetItemSpriteName((ORMAccessMst.MstItemCategory)item.category, item.item_id, false);
		}
	}

	private void SetHaveNum(int mstId, UILabel label)
	{
		Mst_Item	item	= SaveData.instance.GetMstItem(mstId);
		if (item != null)
		{
			label.text = SaveData.instance.GetItemCityNum((ORMAccessMst.MstItemCategory)item.category, item.item_id).ToString();
		}
	}

	private bool CheckNum(int mstId, int needNum)
	{
		Mst_Item	item	= SaveData.instance.GetMstItem(mstId);
		return (item != null && needNum <= SaveData.instance.GetItemCityNum((ORMAccessMst.MstItemCategory)item.category, item.item_id));
	}

	private	void MinusItem()
	{
		MinusItem(SaveData.instance.data.emergencyOrderMstItemId1, SaveData.instance.data.emergencyOrderNeedNum1);
		MinusItem(SaveData.instance.data.emergencyOrderMstItemId2, SaveData.instance.data.emergencyOrderNeedNum2);
	}

	private void MinusItem(int mstId, int needNum)
	{
		Mst_Item	item	= SaveData.instance.GetMstItem(mstId);
		if (item != null)
		{
			// Items are removed by adding a negative count.
			SaveData.instance.AddItemCity((ORMAccessMst.MstItemCategory)item.category, item.item_id, -needNum, false);
		}
	}

	private	int GetCoinNum()
	{
		return GetCoinNum(SaveData.instance.data.emergencyOrderMstItemId1) + GetCoinNum(SaveData.instance.data.emergencyOrderMstItemId2);
	}

	private int GetCoinNum(int mstId)
	{
		Mst_Item item = SaveData.instance.GetMstItem(mstId);
		if (item != null)
		{
			// The coin value is 30% of the master item's time using integer math, e.g. time 100
			// gives 300 / 10 = 30.
			return item.time * 3 / 10;
		}
		return 0;
	}
}
