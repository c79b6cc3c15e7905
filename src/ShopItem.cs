/*
 * Drives one shop entry that shows a recipe, a crop field or a building from master data and runs
 * its purchase or equip toggle. Init, run from Start and by ShopWindow on reused entries, picks
 * SetRecipe, SetCrop or SetBuilding by flag to fill price, currency, cityItemId and labels.
 * OpenConfirmationWindow registers the item as the ShopWindow's currentShopItem. SetPriceAndBuy
 * writes its price, currency and id into the static BuyDiamondButton.itemList entry for itemType,
 * checks currency, and buys a recipe at once or hands placement to CreateFurniture with the shop
 * moved off screen. BuySuccess or BuyCancel bring the shop back; Click equips or removes owned
 * items.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ShopItem : MonoBehaviour
{
    /// <summary>
    /// Optional; Click updates cage furniture and decorations only when this is set.
    /// </summary>
    public CageManager cageManager;

    public ShopWindow shopWindow;
    public BuyDiamondButton buyDiamondButton;
    public GameObject soldOutObject;

    /// <summary>
    /// Index into the static BuyDiamondButton.itemList; entries are shared, so SetPriceAndBuy
    /// overwrites the entry for this type with this item's values before each purchase.
    /// </summary>
    public BuyDiamondButton.ItemType itemType;
    /// <summary>
    /// Set by ShopWindow.CheckHaveItem. The user-item category is derived as category minus Cat
    /// plus one, so Cat itself maps to value 1 and the next category to 2.
    /// </summary>
    public BuyDiamondWindow.Category category;

    public GameObject useButton;
    public UISprite itemSprite;
    public UISprite lockSprite;
    public UILabel priceLabel;
    public UILabel descriptionLabel;
    public UILabel addNumLabel;

    public UILabel useLabel;
    public UILabel useButtonLabel;
    public UISprite useButtonSprite;

    public UILabel gradeLabel;

    /// <summary>
    /// useFlag, haveFlag and lockFlag are reset and recomputed by ShopWindow.CheckHaveItem on every
    /// list build; Click reads them.
    /// </summary>
    public bool useFlag = false;
    public bool haveFlag = false;
    public bool lockFlag = false;
    // 家具を使わなくても解放出来る場合も有る
    public int unlockLevel = 0;

    [SerializeField]
    private UISprite createItemSprite;
    [SerializeField]
    private UILabel createNumLabel;
    [SerializeField]
    private UISprite payIcon;

    /// <summary>
    /// Filled by SetBuilding, SetRecipe or SetCrop and copied into itemList by SetPriceAndBuy.
    /// </summary>
    private int price = 0;

    public bool recipeFlag = false;
    public bool cropFlag = false;
    public int recipeNo = 0;

    private Vector2 defaultSize = new Vector2(0, 0);
    private int catIconSize = 80;
    /// <summary>
    /// True for a coin price, false for diamonds; buildings use coins only when money_type is 0.
    /// </summary>
    private bool coin = true;
    private string itemName = string.Empty;
    /// <summary>
    /// Building item_id, recipe id, or 1 for the crop field; SetPriceAndBuy stores it as the
    /// itemList addNum, which Click and CheckHaveItem match against user item ids.
    /// </summary>
    public int cityItemId = 0;

    [SerializeField]
    private UISprite recipeItemSprite;
    [SerializeField]
    private UILabel recipeMoneyLabel;
    [SerializeField]
    private UILabel recipeNameLabel;
    [SerializeField]
    private UILabel recipeTimeLabel;

    [SerializeField]
    private CreateFurniture createFurniture;

    /// <summary>
    /// When true, BuySuccess leaves the confirmation and shop windows open; buildings set it when
    /// their time is 0 or less, and ShopWindow sets it for the crop entry.
    /// </summary>
    public bool continueFlag = false;

    [SerializeField]
    private List<UISprite> recipeMaterialSpriteList = new List<UISprite>();
    [SerializeField]
    private List<UILabel> recipeMaterialNumList = new List<UILabel>();

    void Awake()
    {

    }

    void Start()
    {
        Init();
    }

    /// <summary>
    /// Recipe is checked before crop, so an entry with both flags is treated as a recipe.
    /// </summary>
    public void Init()
    {
        // 所持アイテム一覧のときは除外
        if (buyDiamondButton == null)
        {
            return;
        }

        // Keeps the button pointing at the same itemList entry this item writes to.
        buyDiamondButton.itemType = itemType;

        if (recipeFlag == true)
        {
            SetRecipe();
        }
        else if (cropFlag == true)
        {
            SetCrop();
        }
        else
        {
            SetBuilding();
        }
    }

    void Update()
    {
        // Runs every frame so the buy button and sold-out marker follow the recipe count in
        // SaveData.
        SetRecipeBuyButton();
    }

    /// <summary>
    /// True for Post, Food, Shop and Order; Click ignores taps on an equipped item of these
    /// categories.
    /// </summary>
    private bool NotRemoveItem()
    {
        if (category == BuyDiamondWindow.Category.Post ||
            category == BuyDiamondWindow.Category.Food ||
            category == BuyDiamondWindow.Category.Shop ||
            category == BuyDiamondWindow.Category.Order)
        {
            return true;
        }

        return false;
    }

    void Click()
    {
        // Only owned, unlocked items react. An owned Cat item also returns below, so Cat entries
        // never change here.
        if (lockFlag == true || haveFlag == false)
        {
            return;
        }

        if (NotRemoveItem() == true && useFlag == true)
        {
            return;
        }

        if (haveFlag == true && category == BuyDiamondWindow.Category.Cat)
        {
            return;
        }

        ORMAccess.CategoryType setCategory = (ORMAccess.CategoryType)((int)category - (int)BuyDiamondWindow.Category.Cat + 1);
        // The id comes from the itemList entry, which SetPriceAndBuy fills with cityItemId.
        int itemId = BuyDiamondButton.itemList[(int)itemType].addNum;
        // An equipped item goes back to the Get state; otherwise the item is set to Cage1.
        if (useFlag == true)
        {
            // 外す
            SaveData.instance.UpdateItemUseFlag((ORMAccess.CategoryType)((int)category - (int)BuyDiamondWindow.Category.Cat + 1), itemId, 0, ORMAccess.UseFlagType.Get);
        }
        else
        {
            // Non-decoration categories allow one item in Cage1, so every item of the category now
            // in Cage1 is moved back to Get first; decorations can be equipped side by side.
            if (category != BuyDiamondWindow.Category.Decoration)
            {
                // 外す
                List<Tbl_User_Item> dataList = SaveData.instance.oRMAccess.GetDataItemList(setCategory);
                for (int i = 0, iMax = dataList.Count; i < iMax; i++)
                {
                    if (dataList[i] == null)
                    {
                        continue;
                    }

                    if (dataList[i].use_flag == (int)ORMAccess.UseFlagType.Cage1)
                    {
                        SaveData.instance.UpdateItemUseFlag(setCategory, dataList[i].item_id, 0, ORMAccess.UseFlagType.Get);
                    }
                }
            }

            // 使う
            SaveData.instance.UpdateItemUseFlag(setCategory, itemId, 0, ORMAccess.UseFlagType.Cage1);
        }
        if (cageManager != null)
        {
            // itemIdOrg keeps the real id while itemId becomes -1 on removal, which is what
            // GetDataItemOne and ChangeFurnitureSprite then receive.
            int itemIdOrg = itemId;
            if (useFlag == true)
            {
                itemId = -1;
            }

            if (category == BuyDiamondWindow.Category.Decoration)
            {
                // decorationList is indexed by id minus one, so item 3 uses entry 2.
                cageManager.decorationManager.decorationList[itemIdOrg - 1].useItem = SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Decoration, itemId, 0);
                cageManager.decorationManager.decorationList[itemIdOrg - 1].UpdatePositionFromDatabase();
            }
            
            cageManager.ChangeFurnitureSprite(category, itemId, itemIdOrg);
        }

        // 所持状態をクリアする
        shopWindow.CreateShopitemList();
    }

    /// <summary>
    /// Reads the building at index recipeNo in the category's master list; when the list is null or
    /// too short the entry hides itself. The icon name joins the category enum name and item id, so
    /// crop item 2 gives shop_icon_crop_2.
    /// </summary>
    void SetBuilding()
    {
        if (recipeFlag == true || cropFlag == true)
        {
            return;
        }

        if (SaveData.instance == null)
        {
            return;
        }

        ORMAccessMst.BuildingCategory setCategory = SaveData.instance.ChangeCategoryToBuildingCategory(category);
        List<Mst_Building> buildingList = SaveData.instance.GetBuildingList(setCategory);
        if (buildingList == null || buildingList.Count <= recipeNo)
        {
            gameObject.SetActive(false);
            return;
        }

        Mst_Building building = buildingList[recipeNo];

        cityItemId = building.item_id;

        price = building.money;
        coin = building.money_type == 0;

        itemName = building.name;

        recipeItemSprite.spriteName = "shop_icon_" + setCategory + "_" + cityItemId;

        payIcon.spriteName = GetCreateItemSpriteName(coin);
        recipeMoneyLabel.text = "" + price;
        SetItemName();

        // The produced resource is always shown as coins, with create_num prefixed by a plus sign,
        // e.g. +5.
        createItemSprite.spriteName = "coin";
        createNumLabel.text = "+" + building.create_num;

        continueFlag = building.time <= 0;
    }

    string GetCreateItemSpriteName(bool coin)
    {
        return coin ? "coin" : "diamond";
    }

    /// <summary>
    /// Reads recipe recipeNo from mstRecipeList and hides the entry when that index is past the
    /// end. Recipes are always priced in coins, using condition_num.
    /// </summary>
    void SetRecipe()
    {
        if (recipeFlag == false || SaveData.instance == null || SaveData.instance.mstRecipeList == null)
        {
            return;
        }
        if (SaveData.instance.mstRecipeList.Count <= recipeNo)
        {
            gameObject.SetActive(false);
            return;
        }
        
        Mst_Recipe recipe = SaveData.instance.mstRecipeList[recipeNo];

        cityItemId = recipe.id;

        price = recipe.condition_num;
        coin = true;

        itemName = recipe.name;

        recipeItemSprite.spriteName = "food_" + recipe.id;
        recipeMoneyLabel.text = "" + price;
        // time is divided by 60 with integer division, so 150 shows as 2 followed by the Japanese
        // or English minute unit.
        recipeTimeLabel.text = "" + recipe.time / 60 + (LocalizationCustom.Japanese() == true ? "分" : "m");
        SetItemName();

        // Four material slots are looked up; a material missing from master data hides its sprite,
        // and sprite slots beyond the fourth are skipped. Sprite names join the item category enum
        // name and item_id.
        List<Mst_Item> itemList = new List<Mst_Item>();
        itemList.Add(SaveData.instance.GetMstItem(recipe.need_item_id_1));
        itemList.Add(SaveData.instance.GetMstItem(recipe.need_item_id_2));
        itemList.Add(SaveData.instance.GetMstItem(recipe.need_item_id_3));
        itemList.Add(SaveData.instance.GetMstItem(recipe.need_item_id_4));

        for (int i = 0, iMax = recipeMaterialSpriteList.Count; i < iMax; i++)
        {
            if (recipeMaterialSpriteList[i] == null || itemList.Count <= i)
            {
                continue;
            }

            if (itemList[i] != null)
            {
                recipeMaterialSpriteList[i].spriteName = "" + (ORMAccessMst.MstItemCategory)itemList[i].category + "_" + itemList[i].item_id;
                recipeMaterialSpriteList[i].gameObject.SetActive(true);
            }
            else
            {
                recipeMaterialSpriteList[i].gameObject.SetActive(false);
            }
        }

        // Counts are written as x plus the number even for slots whose sprite was hidden.
        List<int> numList = new List<int>();
        numList.Add(recipe.need_item_num_1);
        numList.Add(recipe.need_item_num_2);
        numList.Add(recipe.need_item_num_3);
        numList.Add(recipe.need_item_num_4);

        for (int i = 0, iMax = recipeMaterialNumList.Count; i < iMax; i++)
        {
            if (recipeMaterialNumList[i] == null || numList.Count <= i)
            {
                continue;
            }

            recipeMaterialNumList[i].text = "x" + numList[i];
        }

        SetRecipeBuyButton();
    }

    /// <summary>
    /// For recipes the buy button shows only while the city holds none of this recipe; the sold-out
    /// marker shows for any entry whose button exists and is inactive.
    /// </summary>
    void SetRecipeBuyButton()
    {
        if (recipeFlag == true)
        {
            if (buyDiamondButton != null)
            {
                buyDiamondButton.gameObject.SetActive(SaveData.instance.GetItemCityNum(ORMAccessMst.MstItemCategory.recipe, cityItemId) == 0);
            }
        }

        if (soldOutObject != null)
        {
            soldOutObject.SetActive(buyDiamondButton != null && buyDiamondButton.gameObject.activeSelf == false);
        }
    }

    /// <summary>
    /// itemName is a localization key; when it is empty the label keeps its current text.
    /// ShopWindow.SetItemName calls this on every entry.
    /// </summary>
    public void SetItemName()
    {
        if (recipeNameLabel != null && itemName != string.Empty)
        {
            recipeNameLabel.text = LocalizationCustom.Get(itemName);
        }
    }

    /// <summary>
    /// Called through ShopWindow.SetPriceAndBuy after confirmation. The category limit is checked
    /// first: when reached, the confirmation closes without a tween, the limit window opens if
    /// limitWindowOpen is set, and limitTrueShopWindowClose also closes the shop's message window.
    /// </summary>
    public void SetPriceAndBuy(bool openCoinShop, bool buyContinue = false, Vector3 prevPos = default(Vector3), bool limitWindowOpen = true, bool limitTrueShopWindowClose = false)
    {
        if (shopWindow != null && CreateFurniture.CheckLimit(SaveData.instance.ChangeCategoryToBuildingCategory(category)) == true)
        {
            shopWindow.confirmationWindow.closeTweenType = MessageWindow.TweenType.None;
            shopWindow.confirmationWindow.openFlag = false;
            if (limitWindowOpen == true && shopWindow.limitWindow != null)
            {
                shopWindow.limitWindow.openFlag = true;
            }

            if (limitTrueShopWindowClose == true)
            {
                shopWindow.confirmationWindow.closeTweenType = MessageWindow.TweenType.None;
                shopWindow.confirmationWindow.openFlag = false;
                shopWindow.messageWindow.openFlag = false;
            }

            return;
        }

        // The shared itemList entry is overwritten here, so the purchase uses this item's price,
        // currency and id.
        int buyDiamondButtonNo = (int)itemType;

        buyDiamondButton.itemType = itemType;

        BuyDiamondButton.itemList[buyDiamondButtonNo].currency = coin == true ? BuyDiamondButton.CurrencyType.Coin : BuyDiamondButton.CurrencyType.Diamond;
        BuyDiamondButton.itemList[buyDiamondButtonNo].itemPrice = price;

        BuyDiamondButton.itemList[buyDiamondButtonNo].addNum = cityItemId;

        // Stops when CheckCurrency returns false; openCoinShop is passed through to it.
        if (buyDiamondButton.buyDiamondWindow.CheckCurrency(openCoinShop, itemType) == false)
        {
            return;
        }

        // Recipes need no placement, so OpenBuyWindow runs at once, the list is rebuilt to show
        // the new ownership, and the confirmation closes before order progress is added.
        if (recipeFlag == true)
        {
            buyDiamondButton.OpenBuyWindow();

            // レシピの所持状態をクリアする
            shopWindow.CreateShopitemList();

            shopWindow.confirmationWindow.openFlag = false;

            // 注文を進める
            OrderManager.OrderAddProgress(OrderManager.OrderType.AddRecipe, 0, 1, false);
        }
        else if (cropFlag == true)
        {
            if (createFurniture != null)
            {
                // identityNo comes from MainManager for the crop category and item id and goes
                // with this item to CreateFurniture.Create.
                int identityNo = MainManager.instance.GetIdentityNo(ORMAccess.CategoryType.Crop, cityItemId);
                createFurniture.Create(ORMAccessMst.BuildingCategory.crop, cityItemId, identityNo, this, null, buyContinue, prevPos);
                // 予めボタンを開けない、開くと家具位置設定に影響が出る為非表示とする
                SetShopWindow(false);
            }
        }
        else
        {
            if (createFurniture != null)
            {
                // Buildings use the building category for CreateFurniture and the user-item
                // category for the identity number.
                ORMAccessMst.BuildingCategory setCategory = SaveData.instance.ChangeCategoryToBuildingCategory(category);
                ORMAccess.CategoryType setCategoryORM = (ORMAccess.CategoryType)((int)category - (int)BuyDiamondWindow.Category.Cat + 1);
                int identityNo = MainManager.instance.GetIdentityNo(setCategoryORM, cityItemId);

                createFurniture.Create(setCategory, cityItemId, identityNo, this, null, buyContinue, prevPos);
                // 予めボタンを開けない、開くと家具位置設定に影響が出る為非表示とする
                SetShopWindow(false);

                // チュートリアル用
                CityTutorial.SetData(CityTutorial.Place.SetTree);
            }
        }
    }

    /// <summary>
    /// Restores the shop, calls OpenBuyWindow, marks the current furniture of CreateFurniture as in
    /// use, and counts one more item toward the category limit.
    /// </summary>
    public void BuySuccess()
    {
        // ショップを開くとうまく表示できない為、コールバック後に表示する
        SetShopWindow(true);

        buyDiamondButton.OpenBuyWindow();

        if (createFurniture != null)
        {
            createFurniture.currentFurniture.SetUseItem(true);
        }

        // Without continueFlag every shop window closes after the purchase; with it they stay open
        // for another buy.
        if (continueFlag == false)
        {
            shopWindow.confirmationWindow.closeTweenType = MessageWindow.TweenType.None;
            shopWindow.confirmationWindow.openFlag = false;
            shopWindow.messageWindow.openFlag = false;
        }

        CreateFurniture.AddFurnitureNum(SaveData.instance.ChangeCategoryToBuildingCategory(category), 1);

        // 注文を進める
        if (category == BuyDiamondWindow.Category.Decoration)
        {
            // Only decorations add order progress here; buildings and trees only play their
            // construction sound.
            OrderManager.OrderAddProgress(OrderManager.OrderType.AddDeco, 0, 1, false);
        }
        else if (category == BuyDiamondWindow.Category.Building)
        {
            MainManager.instance.PlaySound(MainManager.SoundType.BuildingConstruction);
        }
        else if (category == BuyDiamondWindow.Category.Tree)
        {
            MainManager.instance.PlaySound(MainManager.SoundType.TreeConstruction);
        }
    }

    /// <summary>
    /// Closes the confirmation without a tween and brings the shop back on screen.
    /// </summary>
    public void BuyCancel()
    {
        shopWindow.confirmationWindow.closeTweenType = MessageWindow.TweenType.None;
        shopWindow.confirmationWindow.openFlag = false;
        SetShopWindow(true);
    }

    /// <summary>
    /// Hides the shop by moving it 2000 units left and disabling both MessageWindow components
    /// rather than deactivating its GameObject; showing puts it back at local position zero, not at
    /// any earlier position.
    /// </summary>
    void SetShopWindow(bool active)
    {
        if (active == true)
        {
            shopWindow.gameObject.transform.localPosition = Vector3.zero;
            shopWindow.messageWindow.enabled = true;
            shopWindow.confirmationWindow.enabled = true;
        }
        else
        {
            shopWindow.gameObject.transform.localPosition = Vector3.left * 2000.0f;
            shopWindow.messageWindow.enabled = false;
            shopWindow.confirmationWindow.enabled = false;
        }
    }

    /// <summary>
    /// Stops at the limit window when the category is full; otherwise records this item as
    /// currentShopItem so ShopWindow.SetPriceAndBuy can find it, and passes the icon and shown name
    /// to the confirmation.
    /// </summary>
    public void OpenConfirmationWindow()
    {
        if (shopWindow == null)
        {
            return;
        }

        if (shopWindow.limitWindow != null && CreateFurniture.CheckLimit(SaveData.instance.ChangeCategoryToBuildingCategory(category)) == true)
        {
            shopWindow.limitWindow.openFlag = true;
            return;
        }

        shopWindow.currentShopItem = this;
        shopWindow.OpenConfirmationWindow(recipeItemSprite, recipeNameLabel.text, recipeFlag);
    }

    /// <summary>
    /// The crop field uses fixed values instead of master data: item id 1, a price of 100 coins and
    /// an empty production count.
    /// </summary>
    void SetCrop()
    {
        cityItemId = 1;

        price = 100;
        coin = true;

        itemName = "731";

        recipeItemSprite.spriteName = "shop_icon_field_1";
        recipeMoneyLabel.text = "" + price;
        SetItemName();

        createItemSprite.spriteName = "coin";
        createNumLabel.text = string.Empty;
    }
}
