/*
 * Builds the shop list for baseCategory by cloning a template ShopItem into one of two reusable
 * pools, lays the entries out, and tracks the confirmation flow. CreateShopitemList runs one-time
 * setup, fills itemTypeList, reuses or clones entries, positions them, sets their owned, equipped
 * and locked flags through CheckHaveItem, hides leftovers and the other pool, and marks the active
 * tab. Tabs reach SetTabOpen or SetTabOpenCity, which change the category and rebuild. A ShopItem
 * opens the confirmation and registers itself as currentShopItem, and SetPriceAndBuy forwards to
 * it. Update refreshes the limit labels every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopWindow : MonoBehaviour
{
    public MessageWindow messageWindow;
    public ShopItem shopItemBase;
    public ShopItem recipeItemBase;
    /// <summary>
    /// Crop field entry, shown only on the tree tab; the grid then starts one cell later to make
    /// room for it.
    /// </summary>
    public ShopItem cropItem;
    public ShopItem itemPack;
    public PossessionItem possessionItemBase;
    public TabItem tabItemBase;
    public GameObject tabItemObject;

    public UIPanel draggablePanel;
    public UIScrollView uIScrollView;

    public UIPanel tabDraggablePanel;
    public UIScrollView tabScrollView;

    public MessageWindow buySuccessWindow;

    public UILabel haveItemLabel;
    public UISprite haveItemSprite;

    /// <summary>
    /// Chooses recipeItemBase and recipeItemList over the shop ones and lays entries out as one
    /// column.
    /// </summary>
    public bool recipeFlag = false;
    /// <summary>
    /// When set, every entry gets the same item type.
    /// </summary>
    public bool buildingFlag = false;

    public BuyDiamondWindow.Category baseCategory = BuyDiamondWindow.Category.None;

    /// <summary>
    /// Rebuilt only when the category maps to an item type and a positive count; otherwise the
    /// existing contents are used.
    /// </summary>
    public List<BuyDiamondButton.ItemType> itemTypeList = new List<BuyDiamondButton.ItemType>();

    public List<BuyDiamondWindow.Category> tabCategoryList = new List<BuyDiamondWindow.Category>();

    /// <summary>
    /// Pools reused across rebuilds; entries past the needed count are hidden, not destroyed.
    /// </summary>
    public List<ShopItem> shopItemList = new List<ShopItem>();
    public List<ShopItem> recipeItemList = new List<ShopItem>();

    public List<TabItem> tabItemList = new List<TabItem>();

    public bool nonTab = false;

    /// <summary>
    /// Suffix marking the selected tab's sprite.
    /// </summary>
    const string TabOnName = "_on";

    /// <summary>
    /// Set after the first build so Start and OnEnable build only once.
    /// </summary>
    private bool create = false;

    /// <summary>
    /// Grid spacing in local units; recipes use a single column spaced by recipeItemDistanceY.
    /// </summary>
    const float itemDistanceX = 226.0f;
    const float itemDistanceY = 220.0f;
    const float recipeItemDistanceY = 170.0f;
    const float possessionDistanceX = 90.0f;
    const float tabDistanceX = 104.0f;

    private Vector3 pos;

    void Awake()
    {
    }

    void Start()
    {
        if (create == false)
        {
            CreateShopitemList();
        }
    }

    void OnEnable()
    {
        if (create == false)
        {
            CreateShopitemList();
        }

        // The header label and sprite follow the current language on each enable.
        if (haveItemLabel != null)
        {
            haveItemLabel.text = LocalizationCustom.Get("365");
        }

        if (haveItemSprite != null)
        {
            haveItemSprite.spriteName = LocalizationCustom.Japanese() == true ? "tx_item_jp" : "tx_item";
        }
    }

    void Update()
    {
        UpdateLimit();
    }

    /// <summary>
    /// Rebuilds the visible list for baseCategory; ShopItem calls it again after equip changes and
    /// recipe purchases so flags are re-read.
    /// </summary>
    public void CreateShopitemList()
    {
        // One-time setups run first, as the dress-up setup can replace baseCategory before it is
        // read.
        InitFurnitureDressUp();
        InitTabScrollView();

        ShopItem copy = null;

        ShopItem baseItem = recipeFlag == false ? shopItemBase : recipeItemBase;
        // Templates are active while cloning so copies come out active, and are switched off again
        // near the end.
        baseItem.gameObject.SetActive(true);

        if (possessionItemBase != null)
        {
            possessionItemBase.gameObject.SetActive(true);
        }

        if (tabItemBase != null)
        {
            tabItemBase.gameObject.SetActive(true);
        }

        // Buildings and recipes repeat one item type and tell entries apart by recipeNo; other
        // categories take consecutive enum values, so a base value of 10 with a count of 3 gives
        // 10, 11 and 12.
        BuyDiamondButton.ItemType itemType = BuyDiamondWindow.GetItemType(baseCategory);
        if (itemType != BuyDiamondButton.ItemType.Max)
        {
            int itemNum = BuyDiamondWindow.GetItemNum(baseCategory);
            if (itemNum > 0)
            {
                itemTypeList.Clear();
                for (int i = 0; i < itemNum; i++)
                {
                    if (buildingFlag == true || recipeFlag == true)
                    {
                        itemTypeList.Add(itemType);
                    }
                    else
                    {
                        itemTypeList.Add(itemType + i);
                    }
                }
            }
        }

        bool lockFlag = false;
        List<ShopItem> createShop = recipeFlag == false ? shopItemList : recipeItemList;
        List<ShopItem> destroyShop = recipeFlag == true ? shopItemList : recipeItemList;
        bool treeTab = itemType == BuyDiamondButton.ItemType.Tree;
        // 作物
        if (cropItem != null)
        {
            cropItem.gameObject.SetActive(treeTab);
            cropItem.itemType = BuyDiamondButton.ItemType.Crop;
            cropItem.cropFlag = true;
            cropItem.continueFlag = true;
        }

        int createItemNum = 0;
        // createItemNum counts filled slots while i walks itemTypeList. Recipes are skipped when
        // missing from master data or when condition_id is not 2, so later recipes move up to fill
        // the gap.
        for (int i = 0, iMax = itemTypeList.Count; i < iMax; i++)
        {
            if (recipeFlag == true)
            {
                if (SaveData.instance.mstRecipeList.Count <= i)
                {
                    continue;
                }

                Mst_Recipe recipe = SaveData.instance.mstRecipeList[i];
                if (recipe == null || recipe.condition_id != 2)
                {
                    continue;
                }
            }

            // The pool grows only when no spare entry exists. New copies take the template's
            // parent, scale and rotation, get recipeNo from i, and get Init from their own Start;
            // reused entries get their category before Init because setup maps it.
            if (createShop.Count < createItemNum + 1)
            {
                copy = Instantiate(baseItem);
                copy.transform.parent = baseItem.transform.parent;
                copy.transform.localScale = baseItem.transform.localScale;
                copy.transform.localEulerAngles = baseItem.transform.localEulerAngles;

                copy.itemType = itemTypeList[i];

                copy.recipeNo = i;

                SetPosition(baseItem, copy, createItemNum, treeTab);
    
                copy.gameObject.SetActive(true);

                createShop.Add(copy);
            }
            else
            {
                copy = createShop[createItemNum];
                copy.itemType = itemTypeList[i];

                SetPosition(baseItem, copy, createItemNum, treeTab);

                copy.category = baseCategory;
                copy.Init();

                copy.gameObject.SetActive(true);
            }

            // lockFlag carries from one entry to the next, so entry order decides what is locked.
            CheckHaveItem(copy, ref lockFlag);

            createItemNum++;
        }

        // 使わない生成コピーを非表示にする
        for (int i = 1, iMax = createShop.Count - createItemNum; i <= iMax; i++)
        {
            // Hides pool entries from index createItemNum up, walking back from the end: with 5
            // pooled and 3 used, indices 4 and 3 are hidden.
            if (createShop == null || createShop.Count - i < 0 || createShop.Count <= createShop.Count - i || createShop[createShop.Count - i] == null)
            {
                continue;
            }

            createShop[createShop.Count - i].gameObject.SetActive(false);
        }

        // 反対側は全て非表示にする
        if (destroyShop != null)
        {
            // The other mode's pool is hidden entirely so only one list shows.
            for (int i = 0, iMax = destroyShop.Count; i < iMax; i++)
            {
                if (destroyShop[i] == null)
                {
                    continue;
                }

                destroyShop[i].gameObject.SetActive(false);
            }
        }

        baseItem.gameObject.SetActive(false);

        if (possessionItemBase != null)
        {
            possessionItemBase.gameObject.SetActive(false);
        }

        if (tabItemBase != null)
        {
            tabItemBase.gameObject.SetActive(false);
        }

        create = true;

        string tabSpriteName = string.Empty;
        for (int i = 0, iMax = tabItemList.Count; i < iMax; i++)
        {
            if (tabItemList[i] == null)
            {
                continue;
            }

            // Strips the on suffix from each tab sprite and adds it back only for the tab matching
            // baseCategory.
            tabSpriteName = tabItemList[i].tabSprite.spriteName;
            tabSpriteName = tabSpriteName.Replace(TabOnName, string.Empty);

            if (tabItemList[i].category == baseCategory)
            {
                tabSpriteName += TabOnName;
            }

            tabItemList[i].tabSprite.spriteName = tabSpriteName;
        }

        UpdateLimit();
    }

    /// <summary>
    /// Recipes stack downward at recipeItemDistanceY. Others fill a two-column grid: cell is i,
    /// plus 1 on the crop tab, with x shifted by (cell % 2) * 226 and y by (cell / 2) * 220; on the
    /// crop tab i = 2 gives cell 3, so x +226 and y -220.
    /// </summary>
    void SetPosition(ShopItem baseItem, ShopItem shopItemCopy, int i, bool cropFlag)
    {
        pos = baseItem.transform.localPosition;
        if (recipeFlag == true)
        {
            pos.y -= i * recipeItemDistanceY;
        }
        else
        {
            int cell = i + (cropFlag == true ? 1 : 0);
            pos.x += (cell % 2) * itemDistanceX;
            pos.y -= (cell / 2) * itemDistanceY;
        }

        shopItemCopy.transform.localPosition = pos;
    }

    /// <summary>
    /// Resets the entry's flags and reads the user's items for the category; with category None
    /// nothing is read and all flags stay false.
    /// </summary>
    void CheckHaveItem(ShopItem shopItemCopy, ref bool lockFlag)
    {
        List<Tbl_User_Item> dataList = null;
        if (baseCategory != BuyDiamondWindow.Category.None)
        {
            dataList = SaveData.instance.oRMAccess.GetDataItemList((ORMAccess.CategoryType)((int)baseCategory - (int)BuyDiamondWindow.Category.Cat + 1));
        }

        shopItemCopy.category = baseCategory;
        shopItemCopy.haveFlag = false;
        shopItemCopy.useFlag = false;
        shopItemCopy.lockFlag = false;

        if (dataList != null)
        {
            // For cats the carried lock is recomputed: an entry is locked when the player's level
            // or training level is below a positive unlock value in its itemList entry.
            if (shopItemCopy.category == BuyDiamondWindow.Category.Cat)
            {
                lockFlag = false;

                if (SaveData.instance.data.level < BuyDiamondButton.itemList[(int)shopItemCopy.itemType].unlockLevel &&
                    BuyDiamondButton.itemList[(int)shopItemCopy.itemType].unlockLevel > 0)
                {
                    lockFlag = true;
                }

                if (TrainingLevelManager.ChangeLevelNum() < BuyDiamondButton.itemList[(int)shopItemCopy.itemType].unlockTrainingLevel &&
                    BuyDiamondButton.itemList[(int)shopItemCopy.itemType].unlockTrainingLevel > 0)
                {
                    lockFlag = true;
                }
            }

            shopItemCopy.lockFlag = lockFlag;
            // An entry counts as owned when a user item's id equals its itemList addNum; owning
            // clears the lock, and a use_flag of Cage1 marks it equipped.
            for (int dataListNo = 0, dataListNumMax = dataList.Count; dataListNo < dataListNumMax; dataListNo++)
            {
                if (dataList[dataListNo] != null && dataList[dataListNo].item_id == BuyDiamondButton.itemList[(int)shopItemCopy.itemType].addNum)
                {
                    shopItemCopy.haveFlag = true;

                    shopItemCopy.lockFlag = false;

                    if (dataList[dataListNo].use_flag == (int)ORMAccess.UseFlagType.Cage1)
                    {
                        shopItemCopy.useFlag = true;
                    }

                    break;
                }
            }

            // An unowned non-decoration entry stays open itself but locks the entries after it,
            // unless cats recompute it: with A owned and B, C unowned, A and B are open and C is
            // locked.
            if (shopItemCopy.haveFlag == false && shopItemCopy.category != BuyDiamondWindow.Category.Decoration)
            {
                lockFlag = true;
            }
        }
    }

    /// <summary>
    /// Refreshes localized names on both pools; null entries are skipped.
    /// </summary>
    public void SetItemName()
    {
        List<ShopItem> buildingList = new List<ShopItem>();
        buildingList.AddRange(recipeItemList);
        buildingList.AddRange(shopItemList);

        for (int i = 0, iMax = buildingList.Count; i < iMax; i++)
        {
            if (buildingList[i] == null)
            {
                continue;
            }

            buildingList[i].SetItemName();
        }
    }

    /// <summary>
    /// Shows the success window with text from localization key 386; does nothing without the
    /// window.
    /// </summary>
    void OpenBuySuccessWindow()
    {
        if (buySuccessWindow == null)
        {
            return;
        }

        buySuccessWindow.text = LocalizationCustom.Get("386");
        buySuccessWindow.Open(); 
    }

    void CheckBuyCat()
    {
        // Only the Cat category sets the tutorial flag and reloads the current scene.
        if (baseCategory == BuyDiamondWindow.Category.Cat)
        {
            // チュートリアル用
            CatSelectWindow.CatSelectOpenFlag = true;
            // 変更をセーブするためシーン再読込
            SceneManager2.instance.Load(Application.loadedLevelName);
        }
    }

    /// <summary>
    /// Runs once. In the dress-up scene it fixes the category to Crop, limits tabs to four
    /// categories and stops tab scrolling.
    /// </summary>
    void InitFurnitureDressUp()
    {
        if (initFurnitureDressUp == true)
        {
            return;
        }

        initFurnitureDressUp = true;

        // 家具の着せ替え画面はタブの内容が固定
        if (CageManager.DressUpScene == true)
        {
            baseCategory = BuyDiamondWindow.Category.Crop;

            tabCategoryList.Clear();
            tabCategoryList.Add(BuyDiamondWindow.Category.Crop);
            tabCategoryList.Add(BuyDiamondWindow.Category.Hurdle);
            tabCategoryList.Add(BuyDiamondWindow.Category.Slide);
            tabCategoryList.Add(BuyDiamondWindow.Category.Swing);

            // 家具着せ替え画面ではタブを動かさない
            if (tabScrollView != null)
            {
                tabScrollView.enabled = false;
            }
        }
    }

    /// <summary>
    /// Runs once. Outside the dress-up scene it moves the tab panel to its start offset and
    /// position, then records the result as defaults.
    /// </summary>
    void InitTabScrollView()
    {
        if (initTabScrollView == true)
        {
            return;
        }

        initTabScrollView = true;

        // ショップタブの初期位置を調整
        if (tabDraggablePanel != null)
        {
            if (CageManager.DressUpScene == false)
            {
                tabDraggablePanel.clipOffset = new Vector2(-4.5f, tabDraggablePanel.clipOffset.y);
                tabDraggablePanel.gameObject.transform.localPosition = new Vector3(9.5f, 380.0f, 0.0f);
            }
            
            tabPanelClipOffsetDefault = tabDraggablePanel.clipOffset;
            tabPanelPosDefault = tabDraggablePanel.gameObject.transform.localPosition;
        }
    }

    private bool initFurnitureDressUp = false;
    private bool initTabScrollView = false;
    private Vector2 tabPanelClipOffsetDefault;
    private Vector3 tabPanelPosDefault;

    [SerializeField]
    private BuyDiamondWindow.Category tabOpenCategory;

    [SerializeField]
    private FeelingCheckWindow feelingCheckWindow;

    /// <summary>
    /// Opens the tab stored in tabOpenCategory.
    /// </summary>
    public void SetTabOpen()
    {
        SetTabOpen(tabOpenCategory, true);
    }

    /// <summary>
    /// When nothing was built yet, one build runs with the old category before baseCategory changes
    /// and a second build follows; the window then opens if present.
    /// </summary>
    public void SetTabOpen(BuyDiamondWindow.Category category, bool shopOpen)
    {
        if (create == false)
        {
            CreateShopitemList();
        }

        baseCategory = category;

        CreateShopitemList();

        if (messageWindow != null)
        {
            messageWindow.Open();
        }
    }

    /// <summary>
    /// Clicks the first tab whose category matches and opens the window; no match leaves everything
    /// unchanged.
    /// </summary>
    public void SetTabOpenCity(BuyDiamondWindow.Category category)
    {
        for (int i = 0, iMax = tabItemList.Count; i < iMax; i++)
        {
            if (tabItemList[i] == null)
            {
                continue;
            }

            if (tabItemList[i].category == category)
            {
                tabItemList[i].OnClick();

                if (messageWindow != null)
                {
                    messageWindow.Open();
                }

                break;
            }
        }
    }

    /// <summary>
    /// Resets only the y of the list panel's clip offset and position, scrolling back to the top
    /// while keeping x.
    /// </summary>
    public void PanelReset()
    {
        Vector2 clip = draggablePanel.clipOffset;
        clip.y = 0.0f;
        draggablePanel.clipOffset = clip;
        Vector3 local = draggablePanel.gameObject.transform.localPosition;
        local.y = 0.0f;
        draggablePanel.gameObject.transform.localPosition = local;
    }

    public MessageWindow confirmationWindow;

    [SerializeField]
    private UISprite buyItemIcon;
    [SerializeField]
    private UILabel buyItemName;

    /// <summary>
    /// Set by ShopItem.OpenConfirmationWindow; SetPriceAndBuy acts on it.
    /// </summary>
    [HideInInspector]
    public ShopItem currentShopItem;

    public MessageWindow limitWindow;

    [SerializeField]
    private UILabel buildingLimitLabel;
    [SerializeField]
    private UILabel cropLimitLabel;
    [SerializeField]
    private UILabel treeLimitLabel;

    /// <summary>
    /// Opens with a scale close tween, copies the atlas and sprite name from the entry's icon, and
    /// wraps the name in localized text, with different keys for recipes and other items.
    /// </summary>
    public void OpenConfirmationWindow(UISprite itemSprite, string itemName, bool recipeFlag)
    {
        if (confirmationWindow == null)
        {
            return;
        }

        confirmationWindow.closeTweenType = MessageWindow.TweenType.Scale;
        confirmationWindow.openFlag = true;

        if (buyItemIcon != null)
        {
            buyItemIcon.atlas = itemSprite.atlas;
            buyItemIcon.spriteName = itemSprite.spriteName;
        }

        if (buyItemName != null)
        {
            if (recipeFlag == true)
            {
                buyItemName.text = LocalizationCustom.Get("700") + itemName + LocalizationCustom.Get("701");
            }
            else
            {
                buyItemName.text = LocalizationCustom.Get("699") + itemName + LocalizationCustom.Get("732");
            }
        }

        // チュートリアル用
        CityTutorial.SetData(CityTutorial.Place.BuyTree);
    }

    /// <summary>
    /// Confirm handler: passes openCoinShop as true to the registered item; nothing happens without
    /// one.
    /// </summary>
    public void SetPriceAndBuy()
    {
        if (currentShopItem == null)
        {
            return;
        }

        currentShopItem.SetPriceAndBuy(true);
    }

    /// <summary>
    /// Called every frame and after each build so the building, crop and tree limit labels stay
    /// current.
    /// </summary>
    private void UpdateLimit()
    {
        CreateFurniture.SetLimitLabel(buildingLimitLabel, cropLimitLabel, treeLimitLabel);
    }
}
