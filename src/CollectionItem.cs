using UnityEngine;

/// <summary>
/// One slot of the collection board: the item's picture (a roulette mark until one is owned),
/// the count owned and a mark for an item found since the board was last opened.
/// </summary>
public class CollectionItem : MonoBehaviour
{
	public UISprite sprite;
	public UILabel numLabel;
	public GameObject newMark;

	//スロットの番号 (0始まり)
	private int type;

	public void SetType(int index)
	{
		type = index;
		sprite.spriteName = GetSpriteName();
	}

	public void Init(int num, bool isFirstGet)
	{
		// Items not owned show the roulette mark, as BuyDiamondWindow.SetSpriteName does when hiding.
		sprite.spriteName = num > 0 ? GetSpriteName() : "c_roulette_icon";
		if (numLabel != null)
		{
			numLabel.text = num > 0 ? "x" + num : string.Empty;
		}
		if (newMark != null)
		{
			newMark.SetActive(isFirstGet);
		}
	}

	// Four per set: slot 5 (item 6) is "c_2_2".
	private string GetSpriteName()
	{
		return "c_" + (type / 4 + 1) + "_" + (type % 4 + 1);
	}
}
