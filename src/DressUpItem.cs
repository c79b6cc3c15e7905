/*
 * Shows one dress-up slot from its saved dress state each frame and toggles it between equipped
 * and owned on click. In the saved value, a negative number means in use, a positive number means
 * owned, and zero means not owned.
 */
using UnityEngine;

public class DressUpItem : MonoBehaviour
{

    public CageManager cageManager;
    public DressUpWindow dressUpWindow;
    public HamsterAnimation hamsterAnimation;
    public DressUp.Type category;
    public int itemNo;
    public UISprite itemSprite;
    public UILabel itemNumLabel;
    public UISprite checkSprite;
    public bool useFlag;
    public bool haveFlag;
    public int unlockLevel;
    public GameObject newSprite;

    // Update is called once per frame
    private void Update()
    {
        if(SaveData.instance == null){
            return;
        }
        int dressState = SaveData.instance.GetDress(category, itemNo);
        // For example, -2 gives useFlag and haveFlag true and the label "x2", 3 gives owned but
        // unequipped and "x3", and 0 hides the preview and clears the label.
        useFlag = dressState <= -1;
        haveFlag = dressState >= 1 || useFlag;
        itemSprite.gameObject.SetActive(!haveFlag);
        hamsterAnimation.gameObject.SetActive(haveFlag);
        checkSprite.gameObject.SetActive(useFlag);

        DressUp.Type t = DressUp.Type.Max;
        // Compares against the window's baseCategory, not this item's category; only that slot
        // shows itemNo and every other slot gets 0.
        for(int i = 0, max = (int)DressUp.Type.Max;i<max;i++){
            t = (DressUp.Type)i;
            hamsterAnimation.ChangeDressItemNo(t, t != (dressUpWindow.baseCategory) ? 0: itemNo);
        }

        if(itemNumLabel != null){
            if(dressState == 0){
                itemNumLabel.text = string.Empty;
            }
            else{
				//使用中、使用の時の表記
                itemNumLabel.text = "x" + (dressState >= 0 ? dressState : -dressState);
            }
        }
    }

    private bool NotRemoveItem() { return false; }
    private void Click()
    {
        // Items that are not owned ignore clicks.
        if(!haveFlag) return;
        if(NotRemoveItem() && useFlag) return;

        if(useFlag)
        {
            SaveData.instance.SetDress(category, itemNo, SaveData.UseFlag.Have);
        }
        else
        {
            // Equipping is blocked once the equipped count reaches dressCapacity, unless
            // CheckDressUse(category) returns true; in that case the capacity purchase window
            // opens and nothing is saved.
            if(SaveData.instance.data.dressCapacity <= SaveData.instance.GetDressUseNum() && !SaveData.instance.CheckDressUse(category)){
                dressUpWindow.dressCapacityPlusButton.OpenBuyWindow();
                return;
            }
            SaveData.instance.SetDress(category, itemNo, SaveData.UseFlag.Use);
            if (newSprite != null && newSprite.activeInHierarchy) {
                newSprite.SetActive(false);
                dressUpWindow.SetOldDressUpString (category);
            }
        }
        // Both the unequip and equip paths reach this refresh; only the capacity-blocked path
        // returns first.
        dressUpWindow.CreateShopitemList();
        dressUpWindow.hamsterAnimation.SetDress();
        dressUpWindow.UpdateStatus();
        cageManager.EndDressTutorial(itemNo);
    }
}
