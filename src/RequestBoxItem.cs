/*
 * Shows one entry of the request box: a master item with its city stock count. For non-material
 * entries it also shows the recipe's four materials and how many of each are needed. Click passes
 * the item to PostManager.SetRequestItem.
 */
using System.Collections.Generic;
using UnityEngine;
using ORMAccessMst;

public class RequestBoxItem : MonoBehaviour 
{
	private PostManager postManager = null;
	[SerializeField] private UILabel itemName = null;
	[SerializeField] private UILabel itemNum = null;
	[SerializeField] private UISprite itemIcon = null;
	private Mst_Item mstItem = null;
	[SerializeField] private List<UISprite> recipeMaterialSpriteList = new List<UISprite>();
	[SerializeField] private List<UILabel> recipeMaterialNumList = new List<UILabel>();

	public void Init(PostManager postManager, Mst_Item mstItem, bool material)
	{
		this.postManager = postManager;
		this.mstItem = mstItem;

		// For a null item the UI is left unfilled, but Click still forwards the null.
		if(mstItem == null) return;

		itemName.text = LocalizationCustom.Get(mstItem.name);
		// Only non-material entries get the "x" prefix; materials show the bare count.
		itemNum.text = (!material ? "x" : string.Empty) + SaveData.instance.GetItemCityNum((MstItemCategory)mstItem.category, mstItem.item_id);
		itemIcon.spriteName = FurnitureManager.GetItemSpriteName(mstItem);

		if(!material)
		{
			List<Mst_Item> mstItemList = new List<Mst_Item>();
			// Recipe index is item_id - 1, so item 1 uses recipe 0, the same one-based offset
			// RecipeItem uses when it clears the new flag.
			Mst_Recipe recipe = SaveData.instance.mstRecipeList[mstItem.item_id - 1];
			mstItemList.Add(SaveData.instance.GetMstItem(recipe.need_item_id_1));
			mstItemList.Add(SaveData.instance.GetMstItem(recipe.need_item_id_2));
			mstItemList.Add(SaveData.instance.GetMstItem(recipe.need_item_id_3));
			mstItemList.Add(SaveData.instance.GetMstItem(recipe.need_item_id_4));
			for(int i = 0, max = recipeMaterialSpriteList.Count; i < max; ++i)
			{
				if(recipeMaterialSpriteList[i] == null || mstItemList.Count <= i) continue;
				if(mstItemList[i] != null)
				{
					recipeMaterialSpriteList[i].spriteName = ((MstItemCategory)mstItemList[i].category).ToString() + "_" + mstItemList[i].item_id;
					recipeMaterialSpriteList[i].gameObject.SetActive(true);
				}
				else recipeMaterialSpriteList[i].gameObject.SetActive(false);
			}

			List<int> needNumList = new List<int>();
			needNumList.Add(recipe.need_item_num_1);
			needNumList.Add(recipe.need_item_num_2);
			needNumList.Add(recipe.need_item_num_3);
			needNumList.Add(recipe.need_item_num_4);
			// Shows only the needed counts; no shortfall against stock is worked out here.
			for(int i = 0, max = recipeMaterialNumList.Count; i < max; ++i)
			{
				if(recipeMaterialNumList[i] == null || needNumList.Count <= i || mstItemList.Count <= i) continue;

				recipeMaterialNumList[i].text = "x" + needNumList[i];
			}
		}
	}

	public void Click()
	{
		postManager.SetRequestItem(mstItem);
	}
}
