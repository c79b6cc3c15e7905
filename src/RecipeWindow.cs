/*
 * Runs the restaurant's recipe selection window. Create builds or reuses one RecipeItem row per
 * owned recipe and opens the window. Choosing a row calls SetCreateFood, which stores it in
 * currentRecipeItem and opens confirmation. CheckMaterial then either starts cooking or opens the
 * charge window, and CreateByDiamond pays the shortfall in diamonds. CheckMaterial,
 * CreateByDiamond and StartCreateFood all act on currentRecipeItem, so they do nothing until
 * SetCreateFood has set it.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecipeWindow : MonoBehaviour 
{
	/// <summary>
	/// Seconds of missing-material time bought per diamond, rounded up: 1200 costs 2, and 601 also
	/// costs 2.
	/// </summary>
	public const int NotEnoughTimeRate = 600;
	/// <summary>
	/// Vertical spacing between recipe rows.
	/// </summary>
	private const float distanceY = 140;

	[SerializeField] private BuyDiamondWindow buyDiamondWindow = null;
	[SerializeField] private MessageWindow messageWindow = null;
	[SerializeField] RecipeItem recipeItemBase = null;
	public List<RecipeItem> recipeItemList = new List<RecipeItem>();
	[SerializeField] private UISprite createFoodSprite = null;
	[SerializeField] private UILabel createFoodNameLabel = null;
	[SerializeField] private List<UISprite> notEnoughMaterialSpriteList = new List<UISprite>();
	[SerializeField] private List<UILabel> notEnoughMaterialNumList = new List<UILabel>();
	[SerializeField] private UILabel materialValueLabel = null;
	/// <summary>
	/// Raw time from RecipeItem.CheckMaterial (-1 when cooking is refused) and its diamond cost.
	/// CheckMaterial sets both, and CreateByDiamond charges the cost.
	/// </summary>
	private int notEnoughTime = 0;
	private int notEnoughTimeValue = 0;
	public MessageWindow confirmationMessageWindow;
	[SerializeField] private MessageWindow chargeMessageWindow = null;
	public RecipeItem currentRecipeItem = null;
	Vector3 pos;

	private float updateTimer = 0.0f;
	private const float UpdateTime = 1.0f;

	public void Create()
	{
		RecipeItem recipeItem = null;
		// The template is active while cloning so that the clones start active; it is hidden again
		// on both exit paths.
		recipeItemBase.gameObject.SetActive(true);
		int num = 0;
		List<int> itemCityList = SaveData.instance.GetItemCityList(ORMAccessMst.MstItemCategory.recipe);
		if (itemCityList == null) {
			recipeItemBase.gameObject.SetActive(false);
			return;
		}
		for(int i = 0, max = itemCityList.Count; i < max; ++i)
		{
			// Zero means the recipe is not owned, and a negative value marks it as new. The index
			// i is the recipe number passed to Init.
			if(itemCityList[i] == 0) continue;

			// Rows are reused, and a new one is cloned only when the list is short. Row num sits
			// num * 140 below the template.
			if(recipeItemList.Count < num + 1)
			{
				recipeItem = Instantiate(recipeItemBase);
				recipeItem.transform.parent = recipeItemBase.transform.parent;
				recipeItem.transform.localScale = recipeItemBase.transform.localScale;
				recipeItem.transform.localEulerAngles = recipeItemBase.transform.localEulerAngles;
				recipeItem.recipeWindow = this;
				pos = recipeItemBase.transform.localPosition;
				pos.y -= num * distanceY;
				recipeItem.transform.localPosition = pos;
				recipeItem.gameObject.SetActive(true);
				recipeItemList.Add(recipeItem);
			}
			else
			{
				recipeItem = recipeItemList[num];
			}

			recipeItemList[num].Init(i, (itemCityList[i] < 0));
			recipeItemList[num].gameObject.SetActive(true);

			++num;
		}

		UpdateHaveNumLabel();

		// Hides surplus rows from the end: with 5 rows and 3 used, i = 1 and 2 hide indexes 4 and
		// 3.
		for(int i = 1, max = recipeItemList.Count - num; i <= max; ++i)
		{
			if(recipeItemList == null || (recipeItemList.Count - i) < 0 || recipeItemList.Count <= recipeItemList.Count - i || recipeItemList[recipeItemList.Count - i] == null)
			{
				continue;
			}
			recipeItemList[recipeItemList.Count - i].gameObject.SetActive(false);
		}
		recipeItemBase.gameObject.SetActive(false);

		if(messageWindow != null) messageWindow.openFlag = true;

		CityTutorial.OpenPaperTutorialStatic(CityTutorial.PaperTutorialType.Restaurant);
	}

	public void Close()
	{
		if(messageWindow != null) messageWindow.openFlag = false;
	}

	public void SetCreateFood(RecipeItem recipeItem)
	{
		currentRecipeItem = recipeItem;
		if(currentRecipeItem == null) return;

		if(createFoodSprite != null) createFoodSprite.spriteName = currentRecipeItem.recipeItemSprite.spriteName;
		// Appends localized text "684" to the recipe name.
		if(createFoodNameLabel != null) createFoodNameLabel.text = currentRecipeItem.recipeNameLabel.text + LocalizationCustom.Get("684");

		if(confirmationMessageWindow != null)
		{
			confirmationMessageWindow.closeTweenType = MessageWindow.TweenType.Scale;
			confirmationMessageWindow.openFlag = true;
		}
	}

	public void CheckMaterial()
	{
		if(currentRecipeItem == null || chargeMessageWindow == null) return;

		notEnoughTime = currentRecipeItem.CheckMaterial(notEnoughMaterialSpriteList, notEnoughMaterialNumList);
		// A -1 from RecipeItem gives CeilToInt(-1/600) = 0, so control reaches the else branch,
		// where the -1 check stops cooking. A real time of 0 starts cooking at once.
		notEnoughTimeValue = Mathf.CeilToInt(notEnoughTime / (float)NotEnoughTimeRate);
		materialValueLabel.text = "x" + notEnoughTimeValue;

		if(notEnoughTimeValue > 0)
		{
			if(chargeMessageWindow != null)
			{
				chargeMessageWindow.closeTweenType = MessageWindow.TweenType.Scale;
				chargeMessageWindow.openFlag = true;
			}
		}
		else
		{
			if(notEnoughTime == -1) return;
			
			StartCreateFood();
		}
	}

	public void CreateByDiamond()
	{
		if(buyDiamondWindow == null) return;

		// StartCreateFood runs before Save, so the diamond charge and the spent materials and
		// coins are saved together.
		if(buyDiamondWindow.CheckCurrency(true, BuyDiamondButton.CurrencyType.Diamond, notEnoughTimeValue))
		{
			SaveData.instance.data.diamondPoint -= (notEnoughTimeValue);
			StartCreateFood();
			SaveData.instance.Save();
			MainManager.instance.PlaySound(MainManager.SoundType.UseDiamond);

			// Indexes 0 to 3 of the shortfall list are read below, hence the Count >= 4 check.
			if(
				currentRecipeItem != null 
				&& currentRecipeItem.recipe != null
				&& currentRecipeItem.materialEnoughNumList != null
				&& currentRecipeItem.materialEnoughNumList.Count >= 4)
			{
				ShorterWorkingWindow.SendHistory(ShorterWorkingWindow.Place.Recipe, 
			                              	 currentRecipeItem.materialEnoughNumList[1],
			                              	 currentRecipeItem.materialEnoughNumList[0],
			                              	 notEnoughTimeValue,
			                              	 currentRecipeItem.materialEnoughNumList[3],
			                              	 currentRecipeItem.materialEnoughNumList[2],
			                              	 currentRecipeItem.recipe.id);
			}
		}
	}

	public void StartCreateFood()
	{
		if(currentRecipeItem == null) {
			return;
		}

		// Closes all three windows. Tween type None closes the popups immediately, unlike the
		// Scale tween used when opening them.
		currentRecipeItem.StartCreateFood();
		if(messageWindow != null) messageWindow.openFlag = false;
		if(chargeMessageWindow != null)
		{
			chargeMessageWindow.closeTweenType = MessageWindow.TweenType.None;
			chargeMessageWindow.openFlag = false;
		}
		if(confirmationMessageWindow != null)
		{
			confirmationMessageWindow.closeTweenType = MessageWindow.TweenType.None;
			confirmationMessageWindow.openFlag = false;
		}
	}

	void Update()
	{
		updateTimer += Time.deltaTime;
		// Refreshes the owned counts once per second, since UpdateHaveNumLabel resets the timer.
		if(updateTimer >= UpdateTime) UpdateHaveNumLabel();
	}

	private void UpdateHaveNumLabel()
	{
		// Resetting here means that a refresh from Create also restarts the one-second interval.
		updateTimer = 0.0f;

		List<Tbl_User_Item> userItemList = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Food);
		for(int i = 0, max = recipeItemList.Count; i < max; ++i)
		{
			if(recipeItemList[i] == null || recipeItemList[i].recipe == null) continue;

			int num = 0;
			for(int j = 0, max2 = userItemList.Count; j < max2; ++j)
			{
				// Counts food records flagged OnDeposit whose item_id matches the recipe id. Each
				// record counts as one.
				if(userItemList[j] == null || userItemList[j].use_flag != (int)ORMAccess.UseFlagState.OnDeposit) continue;
				if(userItemList[j].item_id == recipeItemList[i].recipe.id) ++num;
			}
			recipeItemList[i].UpdateHaveNumLabel(num);
		}
	}
}
