/*
 * Drives one shop tab: on start it names its GameObject after its category and shows a new badge
 * if that category is flagged new; on click it pushes its flags and category into the shared
 * ShopWindow.
 */
using UnityEngine;
using System.Xml.Serialization;

public class TabItem : MonoBehaviour
{
    public ShopWindow shopWindow;
    public BuyDiamondWindow.Category category;
    public bool recipeFlag;
    public bool buildingFlag;
    public UISprite tabSprite;
    public UILabel tabLabel;
    public UISprite newSprite;
    public UILabel itemNameLabel;
    public bool newFlag;

    public CageManager cageManager;

	// Use this for initialization
	void Awake()
	{
	}
    void Start()
    {
        gameObject.name = category.ToString();

        // 新規フラグの更新
        newFlag = BuyDiamondWindow.GetTabIsNew(category);
        // newSprite is optional; without it newFlag is still tracked.
        if (newSprite != null)
        {
            newSprite.gameObject.SetActive(newFlag);
        }
    }
	
	// Update is called once per frame
	void Update()
	{

	}

    public void OnClick()
    {
        shopWindow.recipeFlag = recipeFlag;
        shopWindow.buildingFlag = buildingFlag;

        // Clicking the already-selected tab skips the rebuild, badge clearing and sound, but still
        // runs the nonTab and cageManager steps below.
        if (shopWindow.baseCategory != category)
        {
            shopWindow.baseCategory = category;
            shopWindow.CreateShopitemList();
            shopWindow.PanelReset();

            if (newFlag)
            {
                // Clearing happens once and is recorded through UpdateTabKeyValue.
                newFlag = false;
                if (newSprite != null)
                {
                    newSprite.gameObject.SetActive(newFlag);
                }
                BuyDiamondWindow.UpdateTabKeyValue(category);
            }

            MainManager.instance.PlaySound(MainManager.SoundType.ChangeShopCategory);
        }

        if (shopWindow.nonTab)
        {
            if(shopWindow.messageWindow != null) shopWindow.messageWindow.openFlag = true;
        }

        if (cageManager)
        {
            cageManager.ClickShopBowlTab(category);
        }
    }
}
