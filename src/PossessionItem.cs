/*
 * Shows one item's sprite and owned count, both looked up from BuyDiamondButton by itemType. Start
 * sets the sprite and renames the object after it, and Update refreshes the "x" count every frame.
 */
using UnityEngine;

public class PossessionItem : MonoBehaviour
{
    public BuyDiamondButton.ItemType itemType;
    public UISprite itemSprite;
    public UILabel possessionLabel;

	void Awake ()
    {

	}

    void Start()
    {
        int itemNo = (int)itemType;
        itemSprite.spriteName = BuyDiamondButton.itemList[itemNo].itemSpriteName;
        possessionLabel.text = "x" + BuyDiamondButton.GetItemPossession(itemType);
        gameObject.name = BuyDiamondButton.itemList[itemNo].itemSpriteName;
    }
	// Update is called once per frame
	void Update ()
    {
        possessionLabel.text = "x" + BuyDiamondButton.GetItemPossession(itemType);
	}
}
