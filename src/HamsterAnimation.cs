using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dressed-up hamster: one sprite per dress slot (DressUp.Type order) showing the item
/// chosen for it, or nothing for item 0.
/// </summary>
public class HamsterAnimation : MonoBehaviour
{
	//スロットごとのスプライト (DressUp.Typeの順)
	public List<UISprite> dressSpriteList = new List<UISprite>();
	//スロットごとのアイテム数
	public int itemNumMax;

	//スロットに表示するアイテムを変える (0で外す)
	public void ChangeDressItemNo(DressUp.Type type, int itemNo)
	{
		if ((int)type >= dressSpriteList.Count || dressSpriteList[(int)type] == null)
		{
			return;
		}
		UISprite sprite = dressSpriteList[(int)type];
		sprite.gameObject.SetActive(itemNo > 0);
		if (itemNo > 0)
		{
			sprite.spriteName = "dress_" + (int)type + "_" + itemNo;
		}
	}

	//着ている服を表示する
	public void SetDress()
	{
		for (int i = 0; i < (int)DressUp.Type.Max; i++)
		{
			DressUp.Type type = (DressUp.Type)i;
			int wear = 0;
			for (int itemNo = 1; itemNo <= itemNumMax; itemNo++)
			{
				// A negative saved state means the item is worn.
				if (SaveData.instance.GetDress(type, itemNo) < 0)
				{
					wear = itemNo;
					break;
				}
			}
			ChangeDressItemNo(type, wear);
		}
	}
}
