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
		numLabel.text = BuyDiamondButton.GetItemPossession(buyButton.itemType).ToString();
	}
}
