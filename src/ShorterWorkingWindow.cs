/*
 * Window that lets the player pay diamonds to finish a furniture manager's timer early. OpenWindow
 * stores the manager and opens the message window. A non-null manager is what marks the window as
 * active. Each frame, Update reads the current cost and displays it, or closes everything once the
 * cost reaches zero. ClickOk checks the diamond balance, deducts the cost, logs the purchase,
 * tells the manager the shortening succeeded and saves. AllClose clears the manager, which stops
 * Update.
 */
using UnityEngine;

using System;
using Miscellaneous;
using ORMAccessMst;
using SaveDataBaseList;
using UltimateDatabaseElementParameter;
using Zukan;
using BlackJackS;

/// <summary>
/// 作物育成時間短縮ウィンドウ
/// </summary>
public class ShorterWorkingWindow : MonoBehaviour
{
    [SerializeField]
    private MessageWindow messageWindow;

    [SerializeField]
    private MessageWindow confirmsionWindow;

    [SerializeField]
    private BuyDiamondWindow buyDiamondWindow;

    [SerializeField]
    private UILabel payNum;
    private FurnitureManager furnitureManager;
    private int payValue = 0;
    private
        System.Action action;

    /// <summary>
    ///購入する際に折り返す際に使用
    /// </summary>
    public void OpenWindow(FurnitureManager furnitureManager)
    {
        this.furnitureManager = furnitureManager;
        messageWindow.openFlag = true;

    }

    void Update()
    {
        if (furnitureManager == null)
        {
            return;
        }
        // The cost is re-read every frame because it depends on the remaining time.
        payValue = furnitureManager.GetShorteningValue();
        if (payValue <= 0)
        {
            AllClose();
        }
        else
        {
            payNum.text = payValue.ToString();
        }
    }

    public void ClickOk()
    {
        if (buyDiamondWindow.CheckCurrency(true, BuyDiamondButton.CurrencyType.Diamond, payValue) == true)
        {
            // Deducted before SendHistory so the logged balance is the one after payment.
            SaveData.instance.data.diamondPoint -= payValue;

            Place sendType = Place.RestTime;
            int itemId = 0;
            int maxTime = 0;
            int restTime = 0;
            if (furnitureManager.useItem != null && furnitureManager.useItem.use_flag == CraftItemInfo.ItemUseFlag.Building)
            {
                sendType = Place.Construction;
            }
            if (furnitureManager.buildingItem != null)
            {
                // A positive createNo takes precedence; otherwise itemNo is logged.
                itemId = furnitureManager.buildingItem.createNo <= 0 ? furnitureManager.buildingItem.itemNo : furnitureManager.buildingItem.createNo;
                maxTime = (int)furnitureManager.buildingItem.maxTime;
                restTime = (int)furnitureManager.buildingItem.restTime;
            }
            SendHistory(sendType, (int)furnitureManager.buildingCategory, itemId, payValue, maxTime, restTime);

            furnitureManager.SuccessShortening();
            // Saved after SuccessShortening so the stored data includes both the payment and the
            // finished timer.
            SaveData.instance.Save();

            AllClose();
            CityTutorial.SetData(CityTutorial.Place.CropShorteningEnd, false);
            MainManager.instance.PlaySound(MainManager.SoundType.UseDiamond);
        }
    }

    public void AllClose()
    {
        messageWindow.openFlag = false;
        confirmsionWindow.openFlag = false;
        // Clearing the manager makes Update return early until OpenWindow is called again.
        furnitureManager = null;
    }

    /// <summary>
    /// ウィンドウを閉じる
    /// </summary>
    public void CloseWindow()
    {
        if (messageWindow != null)
        {
            messageWindow.openFlag = false;
        }
        // Marks the tutorial step when the player declines and closes the window.
        CityTutorial.SetData(CityTutorial.Place.CropShortening, true);
    }

    /// <summary>
    /// ウィンドウ開いているかチェック
    /// </summary>
    /// <returns>開いているかどうか</returns>
    public bool CheckOpen()
    {
        if (messageWindow == null)
        {
            return false;
        }
        return messageWindow.openFlag;
    }


    public enum Place
    {
        Construction, RestTime, Recipe, Order
    }

    public static void SendHistory(Place place, int buildingCategory, int itemNo, int diamondNum, int maxTime, int restTime, int itemIdBuy = -1)
    {
        // A negative itemIdBuy, including the default -1, is sent as 0. The balance sent is read
        // at the time of the call.
        BuyDiamondWindow.SendUserItemsData((int)BuyDiamondWindow.Category.Shorter, itemIdBuy < 0 ? 0 : itemIdBuy, (int)place, buildingCategory, restTime, maxTime, itemNo, diamondNum, SaveData.instance.data.diamondPoint);
    }
}
