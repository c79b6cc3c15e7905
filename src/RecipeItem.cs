/*
 * Shows one row of the recipe list for recipe master index recipeNo. Init reads the recipe, fills
 * its labels and gathers the four required materials. It also works out how many of each are still
 * missing compared with city stock and stores that in materialEnoughNumList. RecipeWindow later
 * calls CheckMaterial to turn those shortfalls into icons and a time cost, then StartCreateFood to
 * spend materials and coins and start the restaurant timer.
 */
using System.Collections.Generic;
using UnityEngine;
using ORMAccessMst;

public class RecipeItem : MonoBehaviour 
{
	/// <summary>
	/// Horizontal gap between shortfall icons, used by the centring formula in CheckMaterial.
	/// </summary>
	private const float notEnoughMaterialDistanceX = 100;

	[HideInInspector] public RecipeWindow recipeWindow;

	public int recipeNo;
	[SerializeField] private UILabel newLabel = null;
	public UISprite recipeItemSprite;
	public UILabel recipeNameLabel;
	public UILabel recipeHaveNumLabel;
	[SerializeField] private UILabel recipeTimeLabel = null;
	[SerializeField] private UILabel recipeMoneyLabel = null;
	public List<UISprite> recipeMaterialSpriteList = new List<UISprite>();
	public List<UILabel> recipeMaterialNumList = new List<UILabel>();
	public Mst_Recipe recipe;
	public List<Mst_Item> mstItemList = new List<Mst_Item>();
	public List<int> materialNumList = new List<int>();
	public List<int> materialEnoughNumList = new List<int>();

	public void Init(int recipeNo, bool newFlag)
	{
		this.recipeNo = recipeNo;

		// Leaves the row untouched, keeping any recipe from an earlier Init, when save data is not
		// ready.
		if(SaveData.instance == null || SaveData.instance.mstRecipeList == null) return;
		// An index past the end of the recipe list hides the row instead of filling it.
		if(SaveData.instance.mstRecipeList.Count <= recipeNo)
		{
			gameObject.SetActive(false);

			return;
		}

		recipe = SaveData.instance.mstRecipeList[recipeNo];

		newLabel.gameObject.SetActive(newFlag);
		recipeItemSprite.spriteName = "food_" + recipe.id;
		recipeNameLabel.text = LocalizationCustom.Get(recipe.name);
		// Integer division drops the remainder, so a time of 150 shows as 2.
		recipeTimeLabel.text = (recipe.time / 60) + (LocalizationCustom.Japanese() ? "分" : "m");
		recipeMoneyLabel.text = recipe.money.ToString();

		mstItemList = new List<Mst_Item>();
		// Always exactly four slots. A null entry hides that slot's sprite below and keeps its
		// shortfall at 0.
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

		materialNumList = new List<int>();
		materialNumList.Add(recipe.need_item_num_1);
		materialNumList.Add(recipe.need_item_num_2);
		materialNumList.Add(recipe.need_item_num_3);
		materialNumList.Add(recipe.need_item_num_4);

		// Shortfall per slot: need minus owned, clamped at 0. For example, need 3 with 1 owned
		// gives 2, and need 3 with 5 owned gives 0.
		materialEnoughNumList = new List<int>();
		materialEnoughNumList.Add(0);
		materialEnoughNumList.Add(0);
		materialEnoughNumList.Add(0);
		materialEnoughNumList.Add(0);
		for(int i = 0, max = recipeMaterialNumList.Count; i < max; ++i)
		{
			if(recipeMaterialNumList[i] == null || materialNumList.Count <= i || mstItemList.Count <= i) continue;

			recipeMaterialNumList[i].text = "x" + materialNumList[i];
			if(mstItemList[i] != null)
			{
				materialEnoughNumList[i] = materialNumList[i] - SaveData.instance.GetItemCityNum((MstItemCategory)mstItemList[i].category, mstItemList[i].item_id);
				if(materialEnoughNumList[i] < 0) materialEnoughNumList[i] = 0;
			}
		}

		// The city list records recipes one-based, so recipe index 0 clears entry 1.
		if(newFlag) SaveData.instance.ClearItemCityNew(MstItemCategory.recipe, recipeNo + 1);
	}

	public void SetCreateFood()
	{
		if(recipeWindow == null) return;

		recipeWindow.SetCreateFood(this);
	}

	/// <summary>
	/// Returns -1 if there is no recipe, or if coins are short, in which case it also opens the
	/// coin purchase prompt. Otherwise it returns the sum of shortfall times item time; for
	/// example, 2 missing at time 300 plus 1 missing at time 600 gives 1200. Every list passed in
	/// or stored here must be at least as long as spriteList.
	/// </summary>
	public int CheckMaterial(List<UISprite> spriteList, List<UILabel> numList)
	{
		if(recipe == null) return -1;
		
		if(recipe.money > SaveData.instance.data.coinNum)
		{
			if( CageWindowManager.Instance != null &&
				CageWindowManager.Instance.buyCheckWindow != null)
			{
				CageWindowManager.Instance.buyCheckWindow.SetCurrencyType(BuyDiamondButton.CurrencyType.Coin);
				CageWindowManager.Instance.buyCheckWindow.messageWindow.openFlag = true;
			}

			return -1;
		}

		int missingNum = 0;
		int time = 0;
		for(int i = 0, max = spriteList.Count; i < max; ++i)
		{
			bool missing = materialEnoughNumList[i] > 0;
			spriteList[i].spriteName = recipeMaterialSpriteList[i].spriteName;
			spriteList[i].gameObject.SetActive(missing);
			numList[i].text = "x" + materialEnoughNumList[i];
			if(missing)
			{
				++missingNum;
				time += materialEnoughNumList[i] * mstItemList[i].time;
			}
		}

		Vector3 pos;
		int num = 0;
		for(int i = 0, max = spriteList.Count; i < max; ++i)
		{
			if(spriteList[i].gameObject.activeSelf)
			{
				pos = spriteList[i].transform.localPosition;
				// Centres the visible icons around x = 0: three missing give -100, 0 and 100, and
				// one missing gives 0.
				pos.x = -50 * (missingNum - 1) + notEnoughMaterialDistanceX * num;
				spriteList[i].transform.localPosition = pos;

				++num;
			}
		}

		return time;
	}

	public void StartCreateFood()
	{
		// Removes the full required amount of each non-null material, then the recipe's coin
		// price. It then loads the restaurant building with the recipe time and the item to
		// produce.
		for(int i = 0, max = mstItemList.Count; i < max; ++i)
		{
			if(mstItemList[i] == null) continue;
			SaveData.instance.AddItemCity((MstItemCategory)mstItemList[i].category, mstItemList[i].item_id, - materialNumList[i], true);
		}
		SaveData.instance.data.coinNum -= recipe.money;

		SaveData.BuildingItem buildingItem = SaveData.instance.GetBuildingItem(ORMAccess.CategoryType.Restaurant, 1, 0);
		if(buildingItem != null && recipe != null)
		{
			buildingItem.maxTime = recipe.time;
			buildingItem.restTime = recipe.time;
			buildingItem.createNo = recipe.item_id;
		}
	}

	public void UpdateHaveNumLabel(int putNum)
	{
		// putNum is the count of this food currently on deposit, counted by RecipeWindow, and is
		// added to the city stock shown.
		recipeHaveNumLabel.text = "x" + (SaveData.instance.GetItemCityNum(MstItemCategory.food, recipe.id) + putNum);
	}
}
