/*
 * Drives a purchase confirmation window for spending diamonds or coins, and holds static helpers
 * that grant bought items and describe shop categories. Open fills the labels and picks which of
 * the yes, free-stage and free-stroke buttons show, while Update keeps the free-time labels
 * current and writes free-time prices into the shared BuyDiamondButton.itemList. A click reaches
 * BuyStart or BuyStartDirectDiamond; these check the SaveData balance, deduct the price and call
 * BuySuccessDirect, which fires the success callbacks, then the close callbacks, then closes the
 * window. When the balance is short, the flow instead opens the check window, forwards to the coin
 * button's message targets, or starts billing. GetItem turns a Category and amount into SaveData
 * changes and saves, and the remaining static methods map a Category to tab sprites, labels,
 * names, log codes, icon sprites and PlayerPrefs-backed "New" tab state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ORMAccess;
using ORMAccessMst;
using Cross.Android;
using ObveZa.MonoBehaviour.WWW.Json;

public class BuyDiamondWindow : MonoBehaviour
{
    /// <summary>
    /// Label that Open fills from titleText; titleText and textText are plain strings set before
    /// Open, and Open copies them into the visible labels.
    /// </summary>
    public UILabel title;
    [HideInInspector]
    public string titleText;
    public UISprite itemSprite;
    public UILabel text;
    [HideInInspector]
    public string textText;
    public UILabel text2;
    /// <summary>
    /// Shows the price as "x" plus itemPrise, for example "x30"; hidden whenever freeSprite is
    /// shown, so the two are never visible together.
    /// </summary>
    public UILabel diamondText;
    public UISprite currencySprite;
    [HideInInspector]
    public int itemPrise;
    [HideInInspector]
    public BuyDiamondButton.CurrencyType currency;
    public GameObject plusButton;
    public GameObject coinButton;
    /// <summary>
    /// CallMethod targets sent on every successful purchase, before buyCloseMethodList, by
    /// BuySuccessDirect.
    /// </summary>
    public List<CallMethod> buySccessMethodList;
    public List<CallMethod> buyCloseMethodList;
    public MessageWindow window;
    [HideInInspector]
    public bool directFlag;
    [HideInInspector]
    public bool stageFreeFlag;
    [HideInInspector]
    public bool strokeFreeFlag;
    [HideInInspector]
    public bool saleFlag;
    public GameObject yesButton;
    public GameObject stageFreeButton;
    public GameObject strokeFreeButton;
    public UILabel stageFreeLabel;
    public UILabel strokeFreeLabel;
    public GameObject freeSprite;
    /// <summary>
    /// Yes button's local position cached on first use; Vector3.zero means it has not been captured
    /// yet.
    /// </summary>
    private Vector3 yesButtonPosDefault;
    /// <summary>
    /// Scratch copy of yesButtonPosDefault used to center the yes button without changing the
    /// cached default.
    /// </summary>
    private Vector3 pos;

    [SerializeField]
    private GameObject saleAnime;
    public List<GameObject> saleAnimeList = new List<GameObject>();
    public BuyCheckWindow checkWindow;
    [SerializeField]
    private MessageWindow coinShopWindow;
    /// <summary>
    /// Defaults to Max, the same value GetItemType returns for categories it does not map.
    /// </summary>
    public BuyDiamondButton.ItemType itemType = BuyDiamondButton.ItemType.Max;


    public const int BuyCatMax = 11;

    public const int BedMax = 22;
    public const int BowlMax = 2;
    public const int PoolMax = 7;
    public const int GroundMax = 12;

    public const int FoodMax = 7;
    public const int BackGroundMax = 8;
    public const int FenceMax = 8;
    public const int HurdleMax = 5;
    public const int ToyMax = 5;
    public const int DecorationMax = 32;
    public const int WheelMax = 21;
    public const int SlideMax = 5;
    public const int SwingMax = 5;

    /// <summary>
    /// Count returned by GetItemNum for categories with no real limit, so an id check such as
    /// itemId &lt;= GetItemNum(category) passes for any positive id up to this value.
    /// </summary>
    public const int Infinite = 9999999;

    //　期間が短いイベントチケットを使用しないよう
    // アイテムのリストを作る
    public static readonly List<BuyDiamondButton.ItemType> EventBedList = new List<BuyDiamondButton.ItemType>()
    {
    };

    /// <summary>
    /// Like EventBedList, each of these lists starts empty and is only filled if entries are added
    /// to its initializer.
    /// </summary>
    public static readonly List<BuyDiamondButton.ItemType> EventBowlList = new List<BuyDiamondButton.ItemType>()
    {
    };

    public static readonly List<BuyDiamondButton.ItemType> EventPoolList = new List<BuyDiamondButton.ItemType>()
    {
    };

    public static readonly List<BuyDiamondButton.ItemType> EventGroundList = new List<BuyDiamondButton.ItemType>()
    {
    };

    public static readonly List<BuyDiamondButton.ItemType> EventFoodList = new List<BuyDiamondButton.ItemType>()
    {
    };

    public static readonly List<BuyDiamondButton.ItemType> EventBackGroundList = new List<BuyDiamondButton.ItemType>()
    {
    };

    public static readonly List<BuyDiamondButton.ItemType> EventFenceList = new List<BuyDiamondButton.ItemType>()
    {
    };

    public static readonly List<BuyDiamondButton.ItemType> EventHurdleList = new List<BuyDiamondButton.ItemType>()
    {
    };

    public static readonly List<BuyDiamondButton.ItemType> EventToyList = new List<BuyDiamondButton.ItemType>()
    {
    };

    public static readonly List<BuyDiamondButton.ItemType> EventDecorationList = new List<BuyDiamondButton.ItemType>()
    {
    };

    public static readonly List<BuyDiamondButton.ItemType> EventWheelList = new List<BuyDiamondButton.ItemType>()
    {
    };

    public static readonly List<BuyDiamondButton.ItemType> EventSlideList = new List<BuyDiamondButton.ItemType>()
    {
    };

    public static readonly List<BuyDiamondButton.ItemType> EventSwingList = new List<BuyDiamondButton.ItemType>()
    {
    };

    /// <summary>
    /// Per-category "New" marker values read by GetTabNewValue; a tab shows as new only while its
    /// saved PlayerPrefs value is below its constant here, so with every constant at 0 and the
    /// default saved value 0 no tab is new.
    /// </summary>
    public const int NewBed = 0;
    public const int NewBowl = 0;
    public const int NewPool = 0;
    public const int NewGround = 0;

    public const int NewFood = 0;
    public const int NewBackGround = 0;
    public const int NewFence = 0;
    public const int NewHurdle = 0;
    public const int NewToy = 0;
    public const int NewDecoration = 0;
    public const int NewWheel = 0;
    public const int NewSlide = 0;
    public const int NewSwing = 0;

    /// <summary>
    /// Kinds of item action, in declaration order from Buy (0) to WheelGame (7).
    /// </summary>
    public enum ItemId
    {
        Buy,
        Use,
        Get,
        Roulette,
        BuyCoin,
        CollectionRoulette,
        DressUpGacha,
        WheelGame,
    }

    //課金ダイヤで購入した時、アイテムをプレイヤーの持ち物に割り振るのに使用
    //詳しくは、BuyDiamondWindow.GetItem参照
    public enum Category
    {
        /// <summary>
        /// The values are not contiguous: the furniture block Cat 41 to Swing 54 is turned into an
        /// ORMAccess.CategoryType by offset in GetItem, and CoinPack1 to CoinPack6 (10001 to 10006)
        /// become coin list indexes 0 to 5 by subtracting CoinPack1.
        /// </summary>
        None = -1,
        AdFree = 0,
        //追加
        Cat = 41,
        Building = 42,
        Restaurant = 43,
        Tree = 44,
        Post = 45,
        Crop = 46,
        Food = 47,
        Shop = 48,
        Order = 49,
        Hurdle = 50,
        Decoration = 51,
        Wheel = 52,
        Slide = 53,
        Swing = 54,
        FurnitureMax = 69,
        Coin = 1,
        Cash = 2,
        ContinueTicket = 3,//コンテ
        GachaTicket = 4,//ガチャチケ
        LifeUp = 5,//ライフ
        Hammer = 11,//ハンマー
        Rainbow = 12,//レインボー
        LifeLimitPlus = 13,//ライフ上限アップ
        Slow = 14,//スロー
        Bomb = 15,//ボム
        Cross = 16,//クロス
        StagePlayUnlock = 17,
        CatCapacity = 18,
        BabyCatCapacity = 19,
        ItemPack = 20,
        Diamond = 21,//ダイヤ
        Diamond_2 = 22,
        Diamond_3 = 23,
        Diamond_4 = 24,
        Diamond_5 = 25,
        Diamond_6 = 26,
        StageUnlock = 31,
        DifficultStageUnlock = 32,
        EventContinueTicket = 33,//イベント限定コンティニュー
        Badge = 34,
        MovePlus = 35,//手数+5
        Shuffle = 36,//入替え
        Skill = 37,//スキル
        SkillUnlock = 38,//スキル5ターンアンロック
        CouplingShortening = 71,
        TrainingStamina = 72,
        Collection = 73,//コレクション（ランダム）
        CollectionGacha = 74,//コレクションガチャ
        DressUpGacha = 75,//BuyDiamondButtonの対応しない要素
        StageFree = 76,
        StrokeFree = 77,
        WheelGame = 78,
        WheelGameReStartOne = 79,
        WheelGameSlow = 80,
        DressCapacity = 81,
        DiseaseMedicine = 82,
        CollectionGachaTicket = 83,//コレクションガチャチケ
        DressGachaTicket = 84,//ドレスアップチケ
        GuildCreate = 85,
        Recipe = 86,
        Extension = 87,
        Shorter = 88,
        CityAnimalCapacity = 89,
        Sale = 90,
        EmergencyOrder = 91,
        CoinPack1 = 10001,
        CoinPack2 = 10002,
        CoinPack3 = 10003,
        CoinPack4 = 10004,
        CoinPack5 = 10005,
        CoinPack6 = 10006,
    }

    /// <summary>
    /// Prefix of the PlayerPrefs key for each tab's seen "New" value; the category's integer value
    /// is appended, so Building gives "FurnitureShopTabKey42".
    /// </summary>
    const string FurnitureShopTabKey = "FurnitureShopTabKey";

    /// <summary>
    /// Sets the free sprite, price label and sale animations once from the inspector values before
    /// the first frame.
    /// </summary>
    void Start()
    {
        InitBuy();
    }

    /// <summary>
    /// Runs every frame so the free-time labels and the free-time item prices stay in step with
    /// DiamondShop while the window exists.
    /// </summary>
    void Update()
    {
        UpdateStageStrokeFree();
    }

    /// <summary>
    /// Click handler for the window's own object; directFlag picks the direct purchase path, and
    /// otherwise the normal BuyStart path runs.
    /// </summary>
    void OnClick()
    {
        if (directFlag) {
            BuyStartDirectDiamond();
        }
        else {
            BuyStart();
        }
    }

    /// <summary>
    /// Shows freeSprite only when the price is 0, and shows the price label only when freeSprite is
    /// missing or hidden, so a free item shows no "x0".
    /// </summary>
    void InitBuy()
    {
        if (freeSprite != null) {
            freeSprite.SetActive(itemPrise == 0);
        }

        if (diamondText != null) {
            if (freeSprite == null) {
                diamondText.gameObject.SetActive(true);
            }
            else {
                diamondText.gameObject.SetActive(!freeSprite.activeSelf);
            }
        }

        SetHeartSale();
        SetSale();
    }

    /// <summary>
    /// Each non-null entry of saleAnimeList is active only when this window allows free stages and
    /// DiamondShop.HeartSale is on; null entries are skipped rather than breaking the loop.
    /// </summary>
    void SetHeartSale()
    {
        for (int i = 0, max = saleAnimeList.Count; i < max; i++) {
            if (saleAnimeList[i] == null) {
                continue;
            }

            saleAnimeList[i].SetActive(stageFreeFlag && DiamondShop.HeartSale);
        }
    }

    /// <summary>
    /// Mirrors saleFlag onto the optional saleAnime object.
    /// </summary>
    void SetSale()
    {
        if (saleAnime == null) {
            return;
        }

        saleAnime.SetActive(saleFlag);
    }

    /// <summary>
    /// Captures the yes button's position only once, while the cache still holds zero, so later
    /// centering in Open can always return it to its inspector position.
    /// </summary>
    void SetyesButtonPosDefault()
    {
        if (yesButton != null && yesButtonPosDefault == Vector3.zero) {
            yesButtonPosDefault = yesButton.transform.localPosition;
        }
    }

    /// <summary>
    /// Must be called after titleText, textText, itemPrise and currency are set, because it copies
    /// them into the labels; it also sets window.openFlag to true and rebuilds the button layout
    /// each time.
    /// </summary>
    public void Open()
    {
        window.openFlag = true;
        title.text = titleText;
        text.text = textText;
        // Secondary text always comes from localization key "650" in Normal mode, whatever
        // textText holds.
        text2.text = LocalizationCustom.Get("650", LocalizationCustom.LocalizeType.Normal);
        diamondText.text = "x" + itemPrise.ToString();

        if (currencySprite != null) {
            // Diamond shows the diamond sprite, and any other currency shows the coin sprite.
            currencySprite.spriteName = currency != BuyDiamondButton.CurrencyType.Diamond ? "coin" : "diamond";
        }

        // Repeats the free/price visibility rule from InitBuy, because itemPrise may have changed
        // since Start.
        if (freeSprite != null) {
            freeSprite.SetActive(itemPrise == 0);
        }

        if (freeSprite == null) {
            diamondText.gameObject.SetActive(true);
        }
        else {
            diamondText.gameObject.SetActive(!freeSprite.activeSelf);
        }

        // The free-stage button is offered only when this window allows it, the button exists,
        // DiamondShop.FreeStage is on and no free-stage time is still running (stageFreeTimer at 0
        // or below).
        bool stageFlag = false;

        if (stageFreeFlag && stageFreeButton != null && DiamondShop.FreeStage && SaveData.instance.data.stageFreeTimer <= 0) {
            stageFlag = true;
        }

        // Same four conditions for the free-stroke button, using strokeFreeTimer and
        // DiamondShop.FreeStroke.
        bool strokeFlag = false;

        if (strokeFreeFlag && strokeFreeButton != null && DiamondShop.FreeStroke && SaveData.instance.data.strokeFreeTimer <= 0) {
            strokeFlag = true;
        }

        if (stageFreeButton != null) {
            stageFreeButton.SetActive(stageFlag);
        }

        // The stroke button is hidden whenever the stage button shows, so at most one free-time
        // button is visible.
        if (strokeFreeButton != null) {
            strokeFreeButton.SetActive(stageFlag ? false : strokeFlag);
        }

        // 無料ボタンだけの場合
        if (!stageFlag && !strokeFlag) {
            // With no free-time button, the yes button is centered horizontally by setting x to 0
            // while keeping its cached y and z.
            if (yesButton != null) {
                SetyesButtonPosDefault();
                pos = yesButtonPosDefault;
                pos.x = 0;
                yesButton.transform.localPosition = pos;
                yesButton.SetActive(true);
            }
        }
        else // 通常ボタンがある場合
        {
            // With a free-time button showing, the yes button goes back to its cached position and
            // is hidden, leaving the free-time button as the action.
            if (yesButton != null) {
                SetyesButtonPosDefault();
                yesButton.transform.localPosition = yesButtonPosDefault;
                yesButton.SetActive(false);
            }
        }

        // Re-applies the sale animations because stageFreeFlag and saleFlag may have been changed
        // by the caller before Open.
        SetHeartSale();
        SetSale();
    }

    /// <summary>
    /// Builds each label as localized prefix plus the free time divided by 60 plus localized
    /// suffix; for example a FreeStageTime of 1800 shows the prefix, 30 and the suffix.
    /// </summary>
    void UpdateStageStrokeFree()
    {
        if (stageFreeLabel != null) {
            stageFreeLabel.text = LocalizationCustom.Get("267", LocalizationCustom.LocalizeType.Normal) + DiamondShop.FreeStageTime / 60 + LocalizationCustom.Get("269", LocalizationCustom.LocalizeType.Normal);
        }

        if (strokeFreeLabel != null) {
            strokeFreeLabel.text = LocalizationCustom.Get("268", LocalizationCustom.LocalizeType.Normal) + DiamondShop.FreeStrokeTime / 60 + LocalizationCustom.Get("269", LocalizationCustom.LocalizeType.Normal);
        }

        // Only while the stage label is active in the hierarchy, the shared StageFree entry of
        // BuyDiamondButton.itemList is overwritten with DiamondShop's price, currency and time, so
        // a purchase through that entry uses the current server values.
        if (stageFreeLabel != null && stageFreeLabel.gameObject.activeInHierarchy) {
            int itemNo = (int)BuyDiamondButton.ItemType.StageFree;

            if (BuyDiamondButton.itemList[itemNo] != null) {
                BuyDiamondButton.itemList[itemNo].itemPrice = DiamondShop.FreeStagePrice;
                // DiamondShop.FreeStagePriceTypeDiamond picks diamonds when true and coins when
                // false.
                BuyDiamondButton.itemList[itemNo].currency = DiamondShop.FreeStagePriceTypeDiamond ? BuyDiamondButton.CurrencyType.Diamond : BuyDiamondButton.CurrencyType.Coin;
                BuyDiamondButton.itemList[itemNo].addNum = DiamondShop.FreeStageTime;
            }
        }

        // Same refresh for the StrokeFree entry, gated on the stroke label being active.
        if (strokeFreeLabel != null && strokeFreeLabel.gameObject.activeInHierarchy) {
            int itemNo = (int)BuyDiamondButton.ItemType.StrokeFree;

            if (BuyDiamondButton.itemList[itemNo] != null) {
                BuyDiamondButton.itemList[itemNo].itemPrice = DiamondShop.FreeStrokePrice;
                BuyDiamondButton.itemList[itemNo].currency = DiamondShop.FreeStrokePriceTypeDiamond ? BuyDiamondButton.CurrencyType.Diamond : BuyDiamondButton.CurrencyType.Coin;
                BuyDiamondButton.itemList[itemNo].addNum = DiamondShop.FreeStrokeTime;
            }
        }
    }

    /// <summary>
    /// Only clears window.openFlag; it fires no callbacks and changes no balance.
    /// </summary>
    public void Close()
    {
        window.openFlag = false;
    }

    // 確認画面から改めて呼ばれるように．
    public void BuyStart()
    {
        // Checked here too, so a call from the confirmation screen takes the same path as OnClick
        // would.
        if (directFlag) {
            BuyStartDirectDiamond();
            return;
        }

        Debug.Log("OnClickBuy");

        // CheckCurrency with shopOpen true opens the check window itself when the balance is
        // short, so nothing else happens on failure here.
        if (CheckCurrency(true, currency, itemPrise)) {
            // Only Diamond and Coin are deducted; CheckCurrency never returns true for any other
            // currency, so no other type reaches this point.
            if (currency == BuyDiamondButton.CurrencyType.Diamond) {
                SaveData.instance.data.diamondPoint -= itemPrise;
            }
            else if (currency == BuyDiamondButton.CurrencyType.Coin) {
                SaveData.instance.data.coinNum -= itemPrise;
            }

            // 無料購入も含めて
            BuySuccessDirect();
        }
    }

    /// <summary>
    /// Success callbacks run before close callbacks, so a receiver of the close list sees state
    /// already changed by the success list; the window is closed only if assigned, and the purchase
    /// sound plays last.
    /// </summary>
    public void BuySuccessDirect()
    {
        for (int i = 0; i < buySccessMethodList.Count; i++) {
            buySccessMethodList[i].Send();
        }

        for (int i = 0; i < buyCloseMethodList.Count; i++) {
            buyCloseMethodList[i].Send();
        }

        if (window) {
            window.openFlag = false;
        }

        MainManager.instance.PlaySound(MainManager.SoundType.BuyShop);
    }

    /// <summary>
    /// Looks up the item's currency and price through BuyDiamondButton, then applies the same
    /// balance check as the overload below.
    /// </summary>
    public bool CheckCurrency(bool shopOpen, BuyDiamondButton.ItemType itemType)
    {
        return CheckCurrency(shopOpen, BuyDiamondButton.GetCurrencyType(itemType), BuyDiamondButton.GetPrice(itemType));
    }

    /// <summary>
    /// Returns true when the matching SaveData balance is at least the price; for example 50
    /// diamonds against a price of 50 passes, 49 does not, and a price of 0 passes with any balance
    /// of 0 or more.
    /// </summary>
    public bool CheckCurrency(bool shopOpen, BuyDiamondButton.CurrencyType currency, int itemPrice)
    {
        if (currency == BuyDiamondButton.CurrencyType.Diamond && SaveData.instance.data.diamondPoint >= itemPrice ||
            currency == BuyDiamondButton.CurrencyType.Coin && SaveData.instance.data.coinNum >= itemPrice) {
            return true;
        }

        // On failure, the check window is opened for the short currency only when the caller asks
        // for it and the check window is assigned; otherwise the method just returns false.
        if (shopOpen && checkWindow != null) {
            checkWindow.SetCurrencyType(currency);
            checkWindow.messageWindow.openFlag = true;
        }

        return false;
    }

    //直接お金を渡す
    public void BuyStartDirectDiamond()
    {
        Debug.Log("OnClickBuy");

        // Same balance test as CheckCurrency, but without opening the check window on failure,
        // because this path has its own fallbacks below.
        if (currency == BuyDiamondButton.CurrencyType.Diamond && SaveData.instance.data.diamondPoint >= itemPrise ||
            currency == BuyDiamondButton.CurrencyType.Coin && SaveData.instance.data.coinNum >= itemPrise) {
            if (currency == BuyDiamondButton.CurrencyType.Diamond) {
                SaveData.instance.data.diamondPoint -= itemPrise;
            }
            else if (currency == BuyDiamondButton.CurrencyType.Coin) {
                SaveData.instance.data.coinNum -= itemPrise;
            }

            // 無料購入も含めて
            BuySuccessDirect();
        }
        else {
            // coinFlag is set to false here, so only Coin currency enters the first branch, where
            // the conditional therefore selects coinButton.
            bool coinFlag = false;

            if (currency == BuyDiamondButton.CurrencyType.Coin || coinFlag) {
                GameObject button = (currency == BuyDiamondButton.CurrencyType.Diamond) ? plusButton : coinButton;

                if (button != null) {
                    // Replays the coin button's TouchMessage targets as if it had been tapped,
                    // sending each non-null target its method name and string parameter;
                    // DontRequireReceiver keeps a missing handler from raising an error.
                    TouchMessage message = button.GetComponent<TouchMessage>();

                    for (int i = 0; i < message.sendObjects.Count; i++) {
                        if (message.sendObjects[i].sendObject != null) {
                            message.sendObjects[i].sendObject.SendMessage(message.sendObjects[i].methodName, message.sendObjects[i].stringParam, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }
            }
            else//課金
            {
                //購入コード
                BillingControllerCustom billingController = this.gameObject.GetComponent<BillingControllerCustom>();
                // Diamond and any other currency fall to billing, using a BillingControllerCustom
                // on this same GameObject if one is attached; with none attached nothing happens.
                if (billingController != null) {
                    billingController.OnClickExecuteOnCode();
                }
            }
        }
    }

    #region プレイヤーに各アイテムを追加

    //Category==アイテムの種類
    //itemId == 処理を行うアイテムのID（デフォルトでは0にすれば良い）
    //itemNmu　=　各処理を行うための引数
    //scale == キャット用　スケールを指定する
    static public int GetItem(Category category, int itemId, int itemNum, int scale = 0, bool reloadScene = true)
    {
        int value = 0;

        switch (category) {
            // Counter categories add itemNum to one SaveData field and return the field's new
            // value; for example a Hammer grant of 3 on a count of 2 returns 5.
            case Category.ContinueTicket:
                SaveData.instance.data.continuePoint += itemNum;
                value = SaveData.instance.data.continuePoint;
                break;
            case Category.EventContinueTicket:
                SaveData.instance.data.eventContinueTicket += itemNum;
                value = SaveData.instance.data.eventContinueTicket;
                break;
            case Category.LifeUp:
                SaveData.instance.data.chancePoint += itemNum;
                value = SaveData.instance.data.chancePoint;
                break;
            case Category.Hammer:
                SaveData.instance.data.hammerPoint += itemNum;
                value = SaveData.instance.data.hammerPoint;
                break;
            case Category.Rainbow:
                SaveData.instance.data.rainbowPoint += itemNum;
                value = SaveData.instance.data.rainbowPoint;
                break;
            // Raises both the extra life limit and the current life count by itemNum, and returns
            // the new limit, not the life count.
            case Category.LifeLimitPlus:
                SaveData.instance.data.addChance += itemNum;
                SaveData.instance.data.chancePoint += itemNum;
                value = SaveData.instance.data.addChance;
                break;
            case Category.Bomb:
                SaveData.instance.data.bombPoint += itemNum;
                value = SaveData.instance.data.bombPoint;
                break;
            case Category.Cross:
                SaveData.instance.data.crossPoint += itemNum;
                value = SaveData.instance.data.crossPoint;
                break;
            case Category.MovePlus:
                SaveData.instance.data.movePlus += itemNum;
                value = SaveData.instance.data.movePlus;
                break;
            case Category.Shuffle:
                SaveData.instance.data.shuffleNum += itemNum;
                value = SaveData.instance.data.shuffleNum;
                break;
            case Category.Diamond:
                SaveData.instance.data.diamondPoint += itemNum;
                value = SaveData.instance.data.diamondPoint;
                break;
            case Category.Coin:
                SaveData.instance.data.coinNum += itemNum;
                value = SaveData.instance.data.coinNum;
                break;
            // Treats itemId as a star count and itemNum as how many stages from the first to
            // unlock: missing entries are appended with itemId and existing ones are only raised,
            // never lowered, so stars [2] with itemId 3 and itemNum 3 become [3, 3, 3].
            case Category.StageUnlock:
                WorldManager.worldMode = WorldManager.Mode.Normal;

                for (int i = 0; i < itemNum; i++) {
                    if (SaveData.instance.data.stageStars.Count < i + 1) {
                        SaveData.instance.data.stageStars.Add(itemId);
                    }
                    else if (SaveData.instance.data.stageStars[i] < itemId) {
                        SaveData.instance.data.stageStars[i] = itemId;
                    }

                    // Each stage is saved with its 1-based number, so index 0 is stored as stage
                    // 1.
                    SaveData.instance.StageSave((int)WorldManager.Mode.Normal, i + 1, SaveData.instance.data.stageStars[i]);
                }

                // Recomputes the player level from the updated stars before any scene reload.
                SaveData.instance.SetLevelFromStar(true);

                // Reloading the current scene lets it rebuild from the new save; callers pass
                // reloadScene false to grant without a reload.
                if (reloadScene) {
                    SceneManager2.instance.Load(Application.loadedLevelName);
                }

                break;
            // Same append-or-raise pass as StageUnlock, on the difficult stage list and saved
            // under the Difficult mode, but without the level recalculation.
            case Category.DifficultStageUnlock:
                WorldManager.worldMode = WorldManager.Mode.Difficult;

                for (int i = 0; i < itemNum; i++) {//ハートが全ステージに解放されるのは違和感がある
                    if (SaveData.instance.stageStarsData.difficult.Count < i + 1) {
                        SaveData.instance.stageStarsData.difficult.Add(itemId);
                    }
                    else if (SaveData.instance.stageStarsData.difficult[i] < itemId) {
                        SaveData.instance.stageStarsData.difficult[i] = itemId;
                    }

                    SaveData.instance.StageSave((int)WorldManager.Mode.Difficult, i + 1, SaveData.instance.stageStarsData.difficult[i]);
                }

                if (reloadScene) {
                    SceneManager2.instance.Load(Application.loadedLevelName);
                }

                break;
            case Category.Cat:
            case Category.Building:
            case Category.Restaurant:
            case Category.Tree:
            case Category.Post:
            case Category.Crop:
            case Category.Food:
            case Category.Shop:
            case Category.Order:
            case Category.Hurdle://ＣＭ
            case Category.Decoration:
            case Category.Wheel:
            case Category.Slide:
            case Category.Swing:
                //Category型の値とAssetBundleの保存値等と対応させたのでキャストで対応できない
                //そのまま変数渡しで済めばこのようにエレガントに書けた
                ORMAccess.CategoryType catType = (ORMAccess.CategoryType)((int)category - (int)Category.Cat + 1);
                MainManager.instance.GetCatGift(catType, itemId, scale);

                // Only cat grants reload the user's cat data before the optional scene reload.
                if (catType == ORMAccess.CategoryType.Cat) {
                    SaveData.instance.LoadUserCat();
                }

                if (reloadScene) {
                    SceneManager2.instance.Load(Application.loadedLevelName);
                }

                break;
            // itemId is 1-based here: itemId 1 increments index 0, and an itemId of 0 or past the
            // list end throws an index exception.
            case Category.Collection:
                List<int> coll = SaveData.instance.collectionNumList;
                coll[itemId - 1] = coll[itemId - 1] + 1;
                break;
            // Adds the dress item, returns its count from GetDress, and sets gachaFree to 1.
            case Category.DressUpGacha:
                SaveData.instance.GetDressItem((DressUp.Type)itemId, itemNum);
                value = SaveData.instance.GetDress((DressUp.Type)itemId, itemNum);
                SaveData.instance.data.gachaFree = 1;
                break;
            // A free-stage grant raises lives to at least 5, leaving a count already at 5 or more
            // unchanged, and sets (rather than adds to) the free-stage timer.
            case Category.StageFree:
                if (SaveData.instance.data.chancePoint < 5) {
                    SaveData.instance.data.chancePoint = 5;
                }

                SaveData.instance.data.stageFreeTimer = itemNum;
                break;
            // Likewise the free-stroke timer is replaced by itemNum, not extended.
            case Category.StrokeFree:
                SaveData.instance.data.strokeFreeTimer = itemNum;
                break;
            case Category.WheelGameReStartOne:
                SaveData.instance.data.wheelGameReStartOne += itemNum;
                value = SaveData.instance.data.wheelGameReStartOne;
                break;
            case Category.WheelGameSlow:
                SaveData.instance.data.wheelGameSlow += itemNum;
                value = SaveData.instance.data.wheelGameSlow;
                break;
            case Category.DressCapacity:
                SaveData.instance.data.dressCapacity += itemNum;
                value = SaveData.instance.data.dressCapacity;
                break;
            case Category.CollectionGachaTicket:
                SaveData.instance.data.collectionGachaTicket += itemNum;
                value = SaveData.instance.data.collectionGachaTicket;
                break;
            case Category.DressGachaTicket:
                SaveData.instance.data.dressGachaTicket += itemNum;
                value = SaveData.instance.data.dressGachaTicket;
                break;
            case Category.CoinPack1:
            case Category.CoinPack2:
            case Category.CoinPack3:
            case Category.CoinPack4:
            case Category.CoinPack5:
            case Category.CoinPack6: {
                    // Maps the pack to a coin list index, so CoinPack3 gives 2; when the list
                    // holds that index, the pack's coin amount is added and the new coin total is
                    // returned at once, so the Save call after the switch is not reached on this
                    // path.
                    int packIndex = (int)category - (int)Category.CoinPack1;

                    if (CoinShop.coinInfoList != null && CoinShop.coinInfoList.Count > packIndex) {
                        return SaveData.instance.data.coinNum += CoinShop.coinInfoList[packIndex].num;
                    }
                    // When the coin list is missing or too short, no coins are added and the
                    // method saves and returns 0.
                    break;
                }
        }

        // Reached by every category except a CoinPack found in the coin list, including categories
        // with no case, which change nothing and return 0.
        SaveData.instance.Save();

        return value;
    }

    #endregion

    #region アイテムボタン用

    void OnEnable()
    {
    }

    #endregion

    /// <summary>
    /// Starts a JSON request to URL.InsertUserItems with the device id and the given values; note
    /// the field mapping, where stageNumber goes out as "coin_type", the diamond values as
    /// "coin_usage", "coin_before" and "coin_after", the item counts as "user_state01" to
    /// "user_state03", and "app_ver" is always "1".
    /// </summary>
    public static void SendUserItemsData(int itemCategory, int itemId, int stageNumber, int itemNum, int itemBefore, int itemAfter, int diamondValue, int diamondBefore, int diamondAfter)
    {
        JsonManager.Create(URL.InsertUserItems, new string[]
                        {"device_id", Global.deviceId,
                         "item_category", itemCategory.ToString(),
                         "item_id", itemId.ToString(),
                         "coin_type", stageNumber.ToString(),
                         "coin_usage", diamondValue.ToString(),
                         "coin_before", diamondBefore.ToString(),
                         "coin_after", diamondAfter.ToString(),
                         "user_state01", itemNum.ToString(),
                         "user_state02", itemBefore.ToString(),
                         "user_state03", itemAfter.ToString(),
                         "app_ver", "1"}
        ).Start();
    }

    #region ショップ用UISprite取得処理

    /// <summary>
    /// Sets the tab icon for the furniture categories only; any other category sets an empty sprite
    /// name, and a null sprite is ignored.
    /// </summary>
    public static void SetTabSprite(UISprite sprite, Category category)
    {
        if (sprite == null) {
            return;
        }

        string sprName = string.Empty;

        switch (category) {
            case Category.Cat:
                sprName = "s_bt_dog";
                break;
            case Category.Building:
                sprName = "s_bt_bed";
                break;
            case Category.Restaurant:
                sprName = "s_bt_bowl";
                break;
            case Category.Tree:
                sprName = "s_bt_pool";
                break;
            case Category.Post:
                sprName = "s_bt_flooring";
                break;
            case Category.Food:
                sprName = "s_bt_food";
                break;
            case Category.Shop:
                sprName = "s_bt_garden";
                break;
            case Category.Order:
                sprName = "s_bt_fence";
                break;
            case Category.Hurdle:
                sprName = "s_bt_hurdle";
                break;
            case Category.Crop:
                sprName = "s_bt_toy";
                break;
            case Category.Decoration:
                sprName = "s_bt_decoration";
                break;
            case Category.Wheel:
                sprName = "s_bt_wheel";
                break;
            case Category.Slide:
                sprName = "s_bt_attraction";
                break;
            case Category.Swing:
                sprName = "s_bt_swing";
                break;
        }

        sprite.spriteName = sprName;
    }

    #endregion

    #region ショップ用ラベル取得処理

    /// <summary>
    /// Sets the tab text from Button-mode localization keys per furniture category; any other
    /// category sets empty text, and a null label is ignored.
    /// </summary>
    public static void SetTabLabel(UILabel label, Category category)
    {
        if (label == null) {
            return;
        }

        string labelName = string.Empty;

        switch (category) {
            case Category.Cat:
                labelName = LocalizationCustom.Get("28", LocalizationCustom.LocalizeType.Button);
                break;
            case Category.Building:
                labelName = LocalizationCustom.Get("65", LocalizationCustom.LocalizeType.Button);
                break;
            case Category.Restaurant:
                labelName = LocalizationCustom.Get("63", LocalizationCustom.LocalizeType.Button);
                break;
            case Category.Tree:
                labelName = LocalizationCustom.Get("66", LocalizationCustom.LocalizeType.Button);
                break;
            case Category.Post:
                labelName = LocalizationCustom.Get("68", LocalizationCustom.LocalizeType.Button);
                break;
            case Category.Food:
                labelName = LocalizationCustom.Get("64", LocalizationCustom.LocalizeType.Button);
                break;
            case Category.Shop:
                labelName = LocalizationCustom.Get("69", LocalizationCustom.LocalizeType.Button);
                break;
            case Category.Order:
                labelName = LocalizationCustom.Get("67", LocalizationCustom.LocalizeType.Button);
                break;
            case Category.Hurdle:
                labelName = LocalizationCustom.Get("86", LocalizationCustom.LocalizeType.Button);
                break;
            case Category.Crop:
                labelName = LocalizationCustom.Get("87", LocalizationCustom.LocalizeType.Button);
                break;
            case Category.Decoration:
                labelName = LocalizationCustom.Get("70", LocalizationCustom.LocalizeType.Button);
                break;
            case Category.Wheel:
                labelName = LocalizationCustom.Get("71", LocalizationCustom.LocalizeType.Button);
                break;
            case Category.Slide:
                labelName = LocalizationCustom.Get("88", LocalizationCustom.LocalizeType.Button);
                break;
            case Category.Swing:
                labelName = LocalizationCustom.Get("89", LocalizationCustom.LocalizeType.Button);
                break;
        }

        label.text = labelName;
    }

    #endregion

    #region カテゴリに対応するアイテムの種類

    /// <summary>
    /// Returns the item type used for a category's tab, and Max for every category not listed,
    /// which callers can treat as no item.
    /// </summary>
    public static BuyDiamondButton.ItemType GetItemType(Category category)
    {
        switch (category) {
            case Category.Cat:
                return BuyDiamondButton.ItemType.Cat1;
            case Category.Building:
                return BuyDiamondButton.ItemType.Building;
            case Category.Restaurant:
                return BuyDiamondButton.ItemType.Restaurant;
            case Category.Tree:
                return BuyDiamondButton.ItemType.Tree;
            case Category.Post:
                return BuyDiamondButton.ItemType.Post;
            case Category.Food:
                return BuyDiamondButton.ItemType.Food1;
            case Category.Shop:
                return BuyDiamondButton.ItemType.BackGround1;
            case Category.Order:
                return BuyDiamondButton.ItemType.Fence1;
            case Category.Hurdle:
                return BuyDiamondButton.ItemType.Hurdle1;
            case Category.Crop:
                return BuyDiamondButton.ItemType.Crop;
            case Category.Decoration:
                return BuyDiamondButton.ItemType.Decoration1;
            case Category.Wheel:
                return BuyDiamondButton.ItemType.Wheel1;
            case Category.Slide:
                return BuyDiamondButton.ItemType.Slide1;
            case Category.Swing:
                return BuyDiamondButton.ItemType.Swing1;
            case Category.Recipe:
                return BuyDiamondButton.ItemType.Recipe;
            default:
                return BuyDiamondButton.ItemType.Max;
        }
    }

    #endregion

    #region カテゴリの所持数（ショップ用・カテゴリ指定タブ毎の所有家具数等を取得）

    /// カテゴリ指定タブ毎の所有家具数等を取得
    public static int GetItemNum(Category category)
    {
        if (SaveData.instance == null) {
            return -1;
        }

        switch (category) {
            case Category.Cat:
                return Infinite;
            case Category.Building:
                return SaveData.instance.GetBuildingList(BuildingCategory.building).Count;
            case Category.Restaurant:
                return Infinite;
            case Category.Tree:
                return SaveData.instance.GetBuildingList(BuildingCategory.tree).Count;
            case Category.Post:
                return Infinite;
            case Category.Food:
                return Infinite;
            case Category.Shop:
                return Infinite;
            case Category.Order:
                return Infinite;
            case Category.Hurdle:
                return Infinite;
            case Category.Crop:
                return Infinite;
            case Category.Decoration:
                return SaveData.instance.GetBuildingList(BuildingCategory.decoration).Count;
            case Category.Wheel:
                return Infinite;
            case Category.Slide:
                return Infinite;
            case Category.Swing:
                return Infinite;
            case Category.Recipe:
                return SaveData.instance.mstRecipeList != null ? SaveData.instance.mstRecipeList.Count : -1;
        }

        return 0;
    }

    #endregion

    #region タブの値を保存

    /// 見たNewを保存する
    public static void UpdateTabKeyValue(Category category)
    {
        PlayerPrefs.SetInt(FurnitureShopTabKey + (int)category, GetTabNewValue(category));
    }

    #endregion

    #region タブNewの表示を切り替えるかを返す（個数指定）

    /// タブNewの表示を切り替えるかを返す（個数指定）
    public static int GetTabKeyValue(Category category)
    {
        // Defaults to 0 when the tab has never been seen.
        return PlayerPrefs.GetInt(FurnitureShopTabKey + (int)category, 0);
    }

    /// タブNewボタン表示切替
    public static bool GetTabIsNew(Category category)
    {
        // True only while the saved value is lower than the current constant; for example a saved
        // 2 against a constant of 3 shows New.
        return GetTabKeyValue(category) < GetTabNewValue(category);
    }

    #endregion

    #region NewMarkのカテゴリごとのNo.

    public static int GetTabNewValue(Category category)
    {
        // Cat shares NewBed with Building, and categories outside the furniture block return -1,
        // which never exceeds a saved value of 0 or more.
        switch (category) {
            case Category.Cat:
                return NewBed;
            case Category.Building:
                return NewBed;
            case Category.Restaurant:
                return NewBowl;
            case Category.Tree:
                return NewPool;
            case Category.Post:
                return NewGround;
            case Category.Food:
                return NewFood;
            case Category.Shop:
                return NewBackGround;
            case Category.Order:
                return NewFence;
            case Category.Hurdle:
                return NewHurdle;
            case Category.Crop:
                return NewToy;
            case Category.Decoration:
                return NewDecoration;
            case Category.Wheel:
                return NewWheel;
            case Category.Slide:
                return NewSlide;
            case Category.Swing:
                return NewSwing;
        }

        return -1;
    }
    #endregion

    #region リクエスト時のPOSTのカテゴリ名（行動ログサーバー時）

    // リクエスト時のPOSTのカテゴリ名
    public static string GetItemPost(Category category)
    {
        // Short per-category codes, returning an empty string for categories outside the furniture
        // block.
        switch (category) {
            case Category.Cat:
                return "c";
            case Category.Building:
                return "h";
            case Category.Restaurant:
                return "b";
            case Category.Tree:
                return "t";
            case Category.Post:
                return "f";
            case Category.Food:
                return "fd";
            case Category.Shop:
                return "w";
            case Category.Order:
                return "wd";
            case Category.Hurdle:
                return "m";
            case Category.Crop://ToyCategory
                return "d";
            case Category.Decoration:
                return "deco_state";
            case Category.Wheel:
                return "wh";
            case Category.Slide:
                return "s";
            case Category.Swing:
                return "sw";
        }

        return string.Empty;
    }
    #endregion

    #region 各カテゴリの名前

    /// <summary>
    /// Uses the same Button-mode keys as SetTabLabel, so a tab label and this name always match;
    /// unlisted categories give an empty string.
    /// </summary>
    public static string GetItemName(Category category)
    {
        switch (category) {
            case Category.Cat:
                return LocalizationCustom.Get("28", LocalizationCustom.LocalizeType.Button);
            case Category.Building:
                return LocalizationCustom.Get("65", LocalizationCustom.LocalizeType.Button);
            case Category.Restaurant:
                return LocalizationCustom.Get("63", LocalizationCustom.LocalizeType.Button);
            case Category.Tree:
                return LocalizationCustom.Get("66", LocalizationCustom.LocalizeType.Button);
            case Category.Post:
                return LocalizationCustom.Get("68", LocalizationCustom.LocalizeType.Button);
            case Category.Food:
                return LocalizationCustom.Get("64", LocalizationCustom.LocalizeType.Button);
            case Category.Shop:
                return LocalizationCustom.Get("69", LocalizationCustom.LocalizeType.Button);
            case Category.Order:
                return LocalizationCustom.Get("67", LocalizationCustom.LocalizeType.Button);
            case Category.Hurdle:
                return LocalizationCustom.Get("86", LocalizationCustom.LocalizeType.Button);
            case Category.Crop:
                return LocalizationCustom.Get("87", LocalizationCustom.LocalizeType.Button);
            case Category.Decoration:
                return LocalizationCustom.Get("70", LocalizationCustom.LocalizeType.Button);
            case Category.Wheel:
                return LocalizationCustom.Get("71", LocalizationCustom.LocalizeType.Button);
            case Category.Slide:
                return LocalizationCustom.Get("88", LocalizationCustom.LocalizeType.Button);
            case Category.Swing:
                return LocalizationCustom.Get("89", LocalizationCustom.LocalizeType.Button);
        }

        return string.Empty;
    }

    /// <summary>
    /// Resolves a display name for one specific item: cats and buildings through their master
    /// records, food and recipes through the food master, and fixed localization keys for puzzle
    /// items and currencies; a missing master record, Restaurant, Post, Crop and any unlisted
    /// category give an empty string.
    /// </summary>
    public static string GetItemNameCity(Category category, int itemNo)
    {
        switch (category) {
            case Category.Cat:
                Mst_Cat mstCat = SaveData.instance.SearchCat(itemNo);

                if (mstCat != null) {
                    return LocalizationCustom.Get(mstCat.name, LocalizationCustom.LocalizeType.Normal);
                }
                break;
            case Category.Building:
            case Category.Tree:
            case Category.Decoration:
                Mst_Building mstBuilding = SaveData.instance.GetMstBuilding(category, itemNo);

                if (mstBuilding != null) {
                    return LocalizationCustom.Get(mstBuilding.name, LocalizationCustom.LocalizeType.Normal);
                }
                break;
            case Category.Restaurant:
            case Category.Post:
            case Category.Crop:
                break;
            case Category.Food:
            case Category.Recipe:
                return SaveData.instance.GetMstItemName(MstItemCategory.food, itemNo);
            case Category.Hammer:
                return LocalizationCustom.Get("90", LocalizationCustom.LocalizeType.Normal);
            case Category.Rainbow:
                return LocalizationCustom.Get("438", LocalizationCustom.LocalizeType.Normal);
            case Category.Bomb:
                return LocalizationCustom.Get("440", LocalizationCustom.LocalizeType.Normal);
            case Category.Cross:
                return LocalizationCustom.Get("442", LocalizationCustom.LocalizeType.Normal);
            case Category.Coin:
                return LocalizationCustom.Get("85", LocalizationCustom.LocalizeType.Normal);
            case Category.ContinueTicket:
                return LocalizationCustom.Get("485", LocalizationCustom.LocalizeType.Normal);
            case Category.LifeUp:
                return LocalizationCustom.Get("84", LocalizationCustom.LocalizeType.Normal);
            case Category.Diamond:
                return LocalizationCustom.Get("49", LocalizationCustom.LocalizeType.Normal);
            case Category.Shuffle:
                return LocalizationCustom.Get("517", LocalizationCustom.LocalizeType.Normal);
            case Category.CoinPack1:
            case Category.CoinPack2:
            case Category.CoinPack3:
            case Category.CoinPack4:
            case Category.CoinPack5:
            case Category.CoinPack6: {
                    int packIndex = (int)category - (int)Category.CoinPack1;
                    string coin = string.Empty;

                    if (CoinShop.coinInfoList != null && CoinShop.coinInfoList.Count > packIndex) {
                        coin = " (x" + CoinShop.coinInfoList[packIndex].num + ")";
                    }

                    // Pack names are the localized text plus the 1-based pack number and, when the
                    // coin list has that pack, its amount; CoinPack2 with 500 coins gives the text
                    // followed by "2 (x500)".
                    return LocalizationCustom.Get("779", LocalizationCustom.LocalizeType.Normal) + (packIndex + 1) + coin;
                }
        }
        return string.Empty;
    }

    #endregion

    /// <summary>
    /// Prefixes the item sprite name, so Wheel 3 gives "shop_icon_wheel_3_1"; for Cat or an
    /// unlisted category the result is just "shop_icon_".
    /// </summary>
    public static string GetShopItemSpriteName(Category category, int itemId)
    {
        string str = "shop_icon_";
        str += GetItemSpriteName(category, itemId);
        return str;
    }

    /// <summary>
    /// Wheel and Swing names end in "_1", so Swing 2 gives "swing_2_1"; Cat and unlisted categories
    /// give an empty string.
    /// </summary>
    public static string GetItemSpriteName(Category category, int itemId)
    {
        string str = string.Empty;

        switch (category) {
            case Category.Cat:
                str = string.Empty;
                break;
            case Category.Building:
                str = "bed_" + itemId;
                break;
            case Category.Restaurant:
                str = "bowl_" + itemId;
                break;
            case Category.Tree:
                str = "pool_" + itemId;
                break;
            case Category.Post:
                str = "flooring_" + itemId;
                break;
            case Category.Food:
                str = "food_" + itemId;
                break;
            case Category.Shop:
                str = "back_ground_" + itemId;
                break;
            case Category.Order:
                str = "fence_" + itemId;
                break;
            case Category.Hurdle:
                str = "hurdle_" + itemId;
                break;
            case Category.Crop:
                str = "toy_" + itemId;
                break;
            case Category.Decoration:
                str = "decorate_" + itemId;
                break;
            case Category.Wheel:
                str = "wheel_" + itemId + "_1";
                break;
            case Category.Slide:
                str = "attraction_" + itemId;
                break;
            case Category.Swing:
                str = "swing_" + itemId + "_1";
                break;
        }

        return str;
    }

    /// <summary>
    /// Returns null for every category, so a caller must handle null rather than an empty list.
    /// </summary>
    public static List<BuyDiamondButton.ItemType> GetEventItemList(CategoryType category)
    {
        return null;
    }

    #region バナーが選んだ時ポップするやつ アイコンのスプライト指定

    /// <summary>
    /// Picks the icon for a reward popup, assigns it to the sprite and also returns it. Categories
    /// that set isEach choose their own atlas or leave the atlas as it is; all others are moved to
    /// the normal sprite atlas, if one is loaded, after the switch.
    /// </summary>
    public static string SetSpriteName(UISprite sprite, Category category, int itemId, bool hide = false)
    {
        string spr = string.Empty;
        bool isEach = false;

        switch (category) {
            case Category.ContinueTicket:
                spr = "moves_up";
                break;
            case Category.LifeUp:
                spr = "life";
                break;
            case Category.Hammer:
                spr = "item_puzzle_1";
                break;
            case Category.Rainbow:
                spr = "block_19_1";
                break;
            case Category.LifeLimitPlus:
                spr = "add_life";
                break;
            case Category.Bomb:
                spr = "block_1_2";
                break;
            case Category.Cross:
                spr = "block_1_5";
                break;
            case Category.Diamond:
                spr = "diamond";
                break;
            case Category.Coin:
                spr = "coin";
                break;
            case Category.StageUnlock:
                spr = "frame_6_1";
                break;
            case Category.DifficultStageUnlock:
                spr = "frame_6_6";
                break;
            case Category.EventContinueTicket:
                spr = "continue_event";
                break;
            case Category.Badge:
                spr = "event_badge";
                break;
            case Category.MovePlus:
                spr = "move_plus";
                break;
            case Category.Shuffle:
                spr = "item_puzzle_2";
                break;
            case Category.Cat:
                // Valid cat ids run from 1 to the master cat count; outside that range the name
                // stays empty, and with hide set the sprite is tinted black.
                if (itemId <= SaveData.instance.mst_catList.Count && itemId > 0) {
                    sprite.atlas = MainManager.instance.catAtlasList.backgroundAtlas;
                    spr = CatManager.GetImageNameNGUI(itemId);

                    if (hide) {
                        sprite.color = Color.black;
                    }
                }
                isEach = true;
                break;
            case Category.Restaurant:
            case Category.Post:
            case Category.Crop://ToyCategory
            case Category.Shop:
            case Category.Order:
            case Category.Hurdle:
            case Category.Wheel:
            case Category.Slide:
            case Category.Swing:
                // Goes through the private overload, which changes the atlas, position and scale,
                // and returns an empty name when itemId is out of range for the category.
                spr = GetItemSpriteName(sprite, itemId, category);

                isEach = true;
                break;
            case Category.Building:
                // The name is built from the string form of the BuildingCategory value plus the
                // id, with the shop atlas.
                spr = "shop_icon_" + BuildingCategory.building + "_" + itemId;
                sprite.atlas = MainManager.instance.catAtlasList.shopAtlas;
                isEach = true;
                break;
            case Category.Tree:
                spr = "shop_icon_" + BuildingCategory.tree + "_" + itemId;
                sprite.atlas = MainManager.instance.catAtlasList.shopAtlas;
                isEach = true;
                break;
            case Category.Decoration:
                spr = "shop_icon_" + BuildingCategory.decoration + "_" + itemId;
                sprite.atlas = MainManager.instance.catAtlasList.shopAtlas;
                isEach = true;
                break;
            case Category.Food:
                spr = "type_food_" + itemId;
                sprite.atlas = MainManager.instance.catAtlasList.backgroundAtlas;
                isEach = true;
                break;
            case Category.CollectionGachaTicket:
                spr = "ticket_collection";
                break;
            case Category.DressGachaTicket:
                spr = "ticket_dress";
                break;
            case Category.Collection:
                if (hide) {
                    spr = "c_roulette_icon";
                }
                else {
                    // Lays collection items out four to a group: itemId 6 gives group (5 / 4) + 1
                    // = 2 and slot (5 % 4) + 1 = 2, so "c_2_2"; with hide set the roulette icon
                    // shows instead.
                    spr = "c_" + ((itemId - 1) / 4 + 1) + "_" + ((itemId - 1) % 4 + 1);
                }

                sprite.atlas = MainManager.instance.catAtlasList.collectionAtlas;
                isEach = true;
                break;
            // GuildCreate leaves the name empty and still takes the normal atlas below.
            case Category.GuildCreate:
                break;
            case Category.Recipe:
                spr = "pict_3";
                isEach = false;
                break;
            case Category.CoinPack1:
            case Category.CoinPack2:
            case Category.CoinPack3:
            case Category.CoinPack4:
            case Category.CoinPack5:
            case Category.CoinPack6:
                // CoinPack1 gives "shop_icon_coin_1", up to CoinPack6 giving "shop_icon_coin_6".
                int packIndex = (int)category - (int)Category.CoinPack1;
                spr = "shop_icon_coin_" + (packIndex + 1);
                isEach = false;
                break;
        }

        if (!isEach) {
            if (MainManager.instance.catAtlasList != null && MainManager.instance.catAtlasList.normalSprite != null) {
                // The atlas is reassigned only when its name differs, so a sprite already on the
                // normal atlas is left untouched.
                if (sprite.atlas.name != MainManager.instance.catAtlasList.normalSprite.atlas.name) {
                    sprite.atlas = MainManager.instance.catAtlasList.normalSprite.atlas;
                }
            }
        }
        sprite.spriteName = spr;
        return spr;
    }

    /// <summary>
    /// Takes its arguments as sprite, id, category, unlike the public overload of the same name;
    /// for an id from 1 up to GetItemNum(category) it switches the sprite to the shop atlas, moves
    /// it 10 units back along z and reshapes its scale.
    /// </summary>
    static string GetItemSpriteName(UISprite sprite, int itemId, Category category)
    {
        string spriteName = string.Empty;

        if (itemId <= BuyDiamondWindow.GetItemNum(category) && itemId > 0) {
            sprite.atlas = MainManager.instance.catAtlasList.shopAtlas;
            // The offset is added to the current position, so each call on the same sprite moves
            // it another 10 units back.
            sprite.transform.localPosition += Vector3.back * 10;
            spriteName = BuyDiamondWindow.GetShopItemSpriteName(category, itemId);

            //x:y = 730:556 の比率になる長さにしたいので
            // 556/730 = 0.761
            Vector3 localScale = sprite.transform.localScale;
            // Keeps width and sets height to 0.761 of it; a scale x of 100 gives y 76.1.
            localScale.y = localScale.x * 0.761f;
            sprite.transform.localScale = localScale;
        }

        return spriteName;
    }


    #endregion

    /// <summary>
    /// Fallback display for an unsupported reward: the name comes from localization key "364" in
    /// Normal mode and the icon is "block_24_1"; both arguments must be non-null.
    /// </summary>
    public static void NotSupport(UISprite iconSprite, UILabel itemNameLabel)
    {
        itemNameLabel.text = LocalizationCustom.Get("364", LocalizationCustom.LocalizeType.Normal);
        iconSprite.spriteName = "block_24_1";
    }
}
