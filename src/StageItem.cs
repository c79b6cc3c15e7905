using UnityEngine;

/// <summary>
/// An item that can be taken into a puzzle stage (ready window): its buy button, the check mark
/// when chosen, and whether its count display follows the save data.
/// </summary>
public class StageItem : MonoBehaviour
{
	public BuyDiamondButton buyButton;
	public UISprite checkSprite;
	public UILabel numLabel;
	//所持数の表示を更新するか
	public bool update = true;

	void Update()
	{
		if (!update || numLabel == null || buyButton == null || SaveData.instance == null || SaveData.instance.data == null)
		{
			return;
		}
		numLabel.text = BuyDiamondButton.GetItemPossession(StockType(buyButton.itemType)).ToString();
	}

	//1個買いの行は、その品の所持数
	private static BuyDiamondButton.ItemType StockType(BuyDiamondButton.ItemType itemType)
	{
		switch (itemType)
		{
		case BuyDiamondButton.ItemType.RainbowOne:
			return BuyDiamondButton.ItemType.Rainbow;
		case BuyDiamondButton.ItemType.BombOne:
			return BuyDiamondButton.ItemType.Bomb;
		case BuyDiamondButton.ItemType.CrossOne:
			return BuyDiamondButton.ItemType.Cross;
		}
		return itemType;
	}
}
