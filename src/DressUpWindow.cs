using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dress-up window: the rows of one dress slot (baseCategory), the hamster preview, the
/// capacity (worn / wearable) and the "new" marks of items got since the slot was last looked at.
/// </summary>
public class DressUpWindow : MonoBehaviour
{
	public DressUp.Type baseCategory;
	public HamsterAnimation hamsterAnimation;
	//着られる数を増やすボタン
	public BuyDiamondButton dressCapacityPlusButton;
	//アイテムの行 (itemNoは設定済み)
	public List<DressUpItem> itemList = new List<DressUpItem>();
	public UILabel capacityLabel;

	//スロットごとの前回見た所持状態 ("1_0_..." の形)
	private string[] oldDressUpString = new string[(int)DressUp.Type.Max];

	//今の所持状態を見たことにする
	public void SetOldDressUpString(DressUp.Type category)
	{
		oldDressUpString[(int)category] = GetDressUpString(category);
	}

	//行を今のスロットで作り直す
	public void CreateShopitemList()
	{
		// The first look takes the current state, so nothing is new yet.
		if (oldDressUpString[(int)baseCategory] == null)
		{
			SetOldDressUpString(baseCategory);
		}
		string[] oldList = oldDressUpString[(int)baseCategory].Split('_');
		for (int i = 0, n = itemList.Count; i < n; i++)
		{
			if (itemList[i] == null)
			{
				continue;
			}
			itemList[i].dressUpWindow = this;
			itemList[i].category = baseCategory;
			bool have = SaveData.instance.GetDress(baseCategory, itemList[i].itemNo) != 0;
			if (itemList[i].newSprite != null)
			{
				itemList[i].newSprite.SetActive(have && (i >= oldList.Length || oldList[i] != "1"));
			}
		}
	}

	//着ている数/着られる数
	public void UpdateStatus()
	{
		if (capacityLabel != null)
		{
			capacityLabel.text = SaveData.instance.GetDressUseNum() + "/" + SaveData.instance.data.dressCapacity;
		}
	}

	private string GetDressUpString(DressUp.Type category)
	{
		string text = string.Empty;
		for (int i = 0, n = itemList.Count; i < n; i++)
		{
			if (i > 0)
			{
				text += "_";
			}
			text += (itemList[i] != null && SaveData.instance.GetDress(category, itemList[i].itemNo) != 0) ? "1" : "0";
		}
		return text;
	}
}
