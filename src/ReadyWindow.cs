/*
 * Drives the screen shown before a stage starts: it picks the stage, shows its stars, lets the
 * player toggle start items paid for with diamonds, and starts the stage. Start reads SameStage, a
 * one-shot static request, or else falls back to the next uncleared stage. It also fills a second
 * panel for an older stage that can be swapped in. UseItem keeps the diamonds held for checked but
 * unowned items in cityHeader.diamondDummy, and Play charges them and clears that hold.
 * SetOldStage swaps the two stages and reruns Start.
 */
using System.Collections.Generic;
using UnityEngine;

// 開始前のリザルトウィンドウのゲーム&レイアウト処理
public class ReadyWindow : MonoBehaviour
{
    /// <summary>
    /// While this is Total, tapping a checked item unchecks it; any other value keeps the item
    /// checked and adds it again.
    /// </summary>
    public static BlockManager.Type ItemDefaultUseNo = BlockManager.Type.Total;

    /// <summary>
    /// Stage requested for the next Start; Start consumes it and resets it to 0, and 0 or less
    /// means the next uncleared stage.
    /// </summary>
    public static int SameStage;

    int stageMax = 0;
    int stageNo;
    int star;
    [SerializeField]
    private int debugStageNo;

    [SerializeField]
    private MessageWindow messageWindow;
    [SerializeField]
    private StageModeManager stageModeManager;
    [SerializeField]
    private MessageWindow noLifeWindow;
    [SerializeField]
    private GameObject stageObject;
    [SerializeField]
    private GameObject diamondObject;

    BuyDiamondButton.ItemType currentItemType = BuyDiamondButton.ItemType.Max;
    [SerializeField]
    private BuyCheckWindow buyCheckWindow;
    
    [SerializeField]
    private CityHeader cityHeader;

    [SerializeField]
    private UILabel stageNum;
    [SerializeField]
    private List<UISprite> starList = new List<UISprite>();

    [SerializeField]
    private StageItem rainbowBlock;

    [SerializeField]
    private StageItem bombBlock;

    [SerializeField]
    private StageItem crossBlock;

    [SerializeField]
    private UILabel itemHelpLabel;

    [SerializeField]
    private GameObject oldStageObject;
    [SerializeField]
    private UILabel oldStageDes;
    [SerializeField]
    private UILabel oldStageNum;
    [SerializeField]
    private List<UISprite> oldStarList = new List<UISprite>();
    private int oldStageNo;
    private int oldStar;
    private bool oldReady = false;
    
    [SerializeField]
    private List<StageUnlockItem> stageUnlockItemList = new List<StageUnlockItem>();
    
    [SerializeField]
    private GameObject paperTutorial;
    [SerializeField]
    private ResourcesBytesLoader paperResources;

    void Start()
    {

        stageMax = WorldManager.GetStageTotal();
        
        stageNo = SameStage;

        SameStage = 0;

        // With 12 stages starred out of 30, stageNo becomes 13; once all 30 are starred it is
        // capped at 30.
        if (stageNo <= 0)
	    {
	        stageNo = WorldManager.GetStageStarsCount() + 1;
            if (stageNo > stageMax)
            {
                stageNo = stageMax;
            }
	    }

        WorldManager.SetStageNumber(stageNo);

        stageNum.text = "Stage:" + stageNo;

        var stageStars = WorldManager.GetStageStars();

	    // star keeps its earlier value when stageStars has no entry for this stage; that value is
	    // 0 on the first run.
	    if (stageStars != null && stageStars.Count > stageNo - 1)
	    {
            star = stageStars[stageNo - 1];
	    }

        for (int i = 0, n = starList.Count; i < n; i++)
        {
            if (starList[i] == null) continue;

            // A star value of 2 with three sprites lights the first two and dims the third.
            if (star > i)
            {
                starList[i].spriteName = "result_star_1";
            }
            else
            {
                starList[i].spriteName = "result_star_2";
            }
        }

        InitOldStage(stageStars);
        InitStageUnlockItem();
        CheckCityTutorial();
    }
    
    public void Play()
    {
        // With no lives left, only the no-life window is shown and nothing is charged or spent.
        if (SaveData.instance.data.chancePoint <= 0)
        {
            if (noLifeWindow != null)
            {
                noLifeWindow.openFlag = true;
            }			
        }
        else
        {
            // Only items checked with none owned are charged now, at their listed price, and
            // BuySccessItem is then called for each.
            if (rainbowBlock.checkSprite.gameObject.activeSelf && SaveData.instance.data.rainbowPoint <= 0)
            {
                SaveData.instance.data.diamondPoint -= BuyDiamondButton.GetPriceButton(rainbowBlock.buyButton.itemType);
                rainbowBlock.buyButton.BuySccessItem();
            }

            if (bombBlock.checkSprite.gameObject.activeSelf && SaveData.instance.data.bombPoint <= 0)
            {
                SaveData.instance.data.diamondPoint -= BuyDiamondButton.GetPriceButton(bombBlock.buyButton.itemType);
                bombBlock.buyButton.BuySccessItem();
            }

            if (crossBlock.checkSprite.gameObject.activeSelf && SaveData.instance.data.crossPoint <= 0)
            {
                SaveData.instance.data.diamondPoint -= BuyDiamondButton.GetPriceButton(crossBlock.buyButton.itemType);
                crossBlock.buyButton.BuySccessItem();
            }

            // Clears the hold that UseItem built up, since the balance has now been reduced by the
            // real charges.
            cityHeader.diamondDummy = 0;
            cityHeader.diamondDummyNow = 0;

            rainbowBlock.update = false;
            bombBlock.update = false;
            crossBlock.update = false;

            stageModeManager.Create();

            stageObject.SetActive(true);
            diamondObject.SetActive(false);

            messageWindow.openFlag = false;

            // One life is spent per start; oldStagePlay is the inverse of oldReady, which
            // SetOldStage flips on each swap.
            SaveData.instance.data.chancePoint--;
            stageModeManager.oldStagePlay = !oldReady;

            MainManager.instance.videoActiveTrue = true;
        }
    }

    public void UseItem(string itemName)
    {
        var itemType = 0;
        int possessionCount = 0;

        StageItem tCheckItem = null;

        // Finds the BlockManager.Type whose name equals itemName; if none matches, itemType stays
        // 0, and any type not handled below leaves tCheckItem null and returns.
        for (int i = 0; i < (int)BlockManager.Type.Total; i++)
        {
            if (((BlockManager.Type)i).ToString() == itemName)
            {
                itemType = i;
                break;
            }
        }

        switch ((BlockManager.Type)itemType)
        {
            case BlockManager.Type.SameColorRelease:
                possessionCount = SaveData.instance.data.rainbowPoint;
                tCheckItem = rainbowBlock;
                break;
            case BlockManager.Type.Bomb:
                possessionCount = SaveData.instance.data.bombPoint;
                tCheckItem = bombBlock;
                break;
            case BlockManager.Type.CrossRelease:
                possessionCount = SaveData.instance.data.crossPoint;
                tCheckItem = crossBlock;
                break;

        }

        if (tCheckItem == null)
        {
            return;
        }

        var price = BuyDiamondButton.GetPriceButton(tCheckItem.buyButton.itemType);

        itemHelpLabel.text = BuyDiamondButton.GetDescriptionTextNonNewLine(tCheckItem.buyButton.itemType);

        currentItemType = tCheckItem.buyButton.itemType;

        // A tap is accepted when the item is owned, the balance minus diamonds already held covers
        // the price, or the item is already checked, so it can always be unchecked. With 100
        // diamonds, 60 held and a price of 50, the tap fails and opens the buy window.
        if (possessionCount > 0 ||
        SaveData.instance.data.diamondPoint - cityHeader.diamondDummy >= price ||
        tCheckItem.checkSprite.gameObject.activeSelf)
        {
            bool wasChecked = tCheckItem.checkSprite.gameObject.activeSelf;
            // Removing first and adding back only when checked keeps a single entry for the type
            // in startCreateBlocks.
            BlockManager.startCreateBlocks.Remove((BlockManager.Type)itemType);
            if (!tCheckItem.checkSprite.gameObject.activeSelf || ItemDefaultUseNo != BlockManager.Type.Total)
            {
                tCheckItem.checkSprite.gameObject.SetActive(true);
                BlockManager.startCreateBlocks.Add((BlockManager.Type)itemType);
            }
            else
            {
                tCheckItem.checkSprite.gameObject.SetActive(false);
            }

            // With none owned, checking holds the price in diamondDummy and unchecking gives it
            // back; an item left checked holds nothing more.
            if(possessionCount<=0 && tCheckItem.checkSprite.gameObject.activeSelf != wasChecked)
            {
                if (tCheckItem.checkSprite.gameObject.activeSelf)
                {
                    cityHeader.diamondDummy += price;
                }
                else
                {
                    cityHeader.diamondDummy -= price;
                }

            }
        }
        else
        {
            // Otherwise the buy window opens with the item's currency type.
            if (buyCheckWindow != null)
            {
                buyCheckWindow.SetCurrencyType(BuyDiamondButton.GetCurrencyType(tCheckItem.buyButton.itemType));
                buyCheckWindow.messageWindow.openFlag = true;
            }            
        }
    }

    public void BackCage()
    {
        SceneManager2.instance.Load("Cage");
    }

    private void InitOldStage(List<int> stageStars)
    {
        // Runs only on first setup: it picks the first stage with fewer than three stars, so stars
        // {3,2,3} give stage 2 with 2 stars; if no such stage exists, oldStageNo stays 0.
        if (oldStageNo <= 0)
        {
            oldReady = true;
            for (int i = 0, n = stageStars != null ? stageStars.Count : 0; i < n; i++)
            {
                if (stageStars[i] < 3)
                {
                    oldStageNo = i + 1;
                    oldStar = stageStars[i];
                    break;
                }
            }
        }

        // If that stage is the one already shown, the panel offers the next uncleared stage
        // instead, capped at stageMax, and oldReady becomes false.
        if (oldStageNo == stageNo)
        {
            oldStageNo = WorldManager.GetStageStarsCount() + 1; 
            oldStar = 0;
            oldReady = false;
            if (oldStageNo > stageMax)
            {
                oldStageNo = stageMax;
            }
        }
        

        for (int i = 0, n = oldStarList.Count; i < n; i++)
        {
            if (oldStarList[i] == null) continue;

            if (oldStar > i)
            {
                oldStarList[i].spriteName = "result_star_1";
            }
            else
            {
                oldStarList[i].spriteName = "result_star_2";
            }
        }
        // The panel is hidden when no older stage was found.
        oldStageObject.SetActive(oldStageNo > 0);
       
        oldStageNum.text = "Stage" + oldStageNo;

        // The description key depends on oldReady.
        oldStageDes.text = !oldReady ? LocalizationCustom.Get("739", LocalizationCustom.LocalizeType.Normal)
            : LocalizationCustom.Get("685", LocalizationCustom.LocalizeType.Normal);
    }

    public void SetOldStage()
    {
        // Swaps the current and old stages and their stars, then reruns Start, which shows
        // SameStage; InitOldStage keeps the swapped oldStageNo because it is now non-zero.
        oldReady = !oldReady;
        SameStage = oldStageNo;

        oldStageNo = stageNo;
        var tempStar = star;
        star = oldStar;
        oldStar = tempStar;

        Start();
    }

    private void InitStageUnlockItem()
    {
        // This local stageNo hides the field: it is the next uncleared stage, not the one shown.
        int stageNo = WorldManager.GetStageStarsCount() + 1;
        int count = 0;
        for (int i = 0, n = SaveData.instance.mstStageItemList.Count; i < n; i++)
        {
            if (SaveData.instance.mstStageItemList[i] == null)
            {
                continue;
            }

            if (count >= stageUnlockItemList.Count)
            {
                break;
            }

            // Fills the slots in order with master entries for that stage or later until the slots
            // run out; a null slot still uses up one entry.
            if (SaveData.instance.mstStageItemList[i].stage >= stageNo)
            {
                if (stageUnlockItemList[count] == null)
                {
                    count++;
                    continue;
                }
                stageUnlockItemList[count].stageNo = SaveData.instance.mstStageItemList[i].stage;
                stageUnlockItemList[count].recipe = SaveData.instance.mstStageItemList[i].recipe == 1;
                stageUnlockItemList[count].recipeNo = SaveData.instance.mstStageItemList[i].recipe_id;
                stageUnlockItemList[count].userStageNo = stageNo;

                count++;
            }
        }

        // Init runs on every non-null slot, including slots the loop above did not fill.
        for (int i = 0, n = stageUnlockItemList.Count; i < n; i++)
        {
            if (stageUnlockItemList[i] == null)
            {
                continue;
            }
            stageUnlockItemList[i].Init();
        }
    }

    private void CheckCityTutorial()
    {
        CityTutorial.CheckStageTutorial(LocalizationCustom.Get("Sprite69", LocalizationCustom.LocalizeType.Normal) + 12, paperTutorial, paperResources);
    }

    /// <summary>
    /// Hides the paper tutorial if it is set, then ends the city tutorial.
    /// </summary>
    public void EndPaper()
    {
        if (paperTutorial != null)
        {
            paperTutorial.SetActive(false);
        }
        CityTutorial.End();
    }
}
