/*
 * Spawns furniture by cloning one template per building category. Start rebuilds every saved item
 * whose use flag is Cage or Cage1, keeps counts for buildings, trees and crops in static counters,
 * and then hides the templates. Create also serves shop purchases and box items. These are placed
 * at the screen centre or stacked below the previous piece, while saved items take their position
 * from the database. The static counters feed the limit labels and the CheckLimit test against the
 * current level's limits.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreateFurniture : MonoBehaviour {

	[SerializeField]
	private Camera camera;

	[SerializeField]
	private FurnitureManager buildingBase;
	[SerializeField]
	private FurnitureManager treeBase;
	[SerializeField]
	private FurnitureManager decorationBase;
	[SerializeField]
	private FurnitureManager cropBase;
	[SerializeField]
	private FurnitureManager foodBase;
	[SerializeField]
	private FurnitureManager restaurantBase;
	[SerializeField]
	private FurnitureManager shopBase;

	/// <summary>
	/// Static, so the counts are shared by all instances; they are changed only by Start and
	/// AddFurnitureNum.
	/// </summary>
	public static int BuildingNum = 0;
	public static int CropNum = 0;
	public static int TreeNum = 0;


	[SerializeField]
	private ORMAccessMst.BuildingCategory buildingCategory;

	public FurnitureManager currentFurniture;



	// Use this for initialization
	void Start () {
		BuildingNum = CreateFurnitureFromCategory(ORMAccess.CategoryType.Building, ORMAccessMst.BuildingCategory.building);
		TreeNum = CreateFurnitureFromCategory(ORMAccess.CategoryType.Tree, ORMAccessMst.BuildingCategory.tree);
		CropNum = CreateFurnitureFromCategory(ORMAccess.CategoryType.Crop, ORMAccessMst.BuildingCategory.crop);
		// The counts for decoration, food, restaurant and shop are not kept; CheckLimit has no
		// case for them.
		CreateFurnitureFromCategory(ORMAccess.CategoryType.Decoration, ORMAccessMst.BuildingCategory.decoration);
		CreateFurnitureFromCategory(ORMAccess.CategoryType.Food, ORMAccessMst.BuildingCategory.food);
		CreateFurnitureFromCategory(ORMAccess.CategoryType.Restaurant, ORMAccessMst.BuildingCategory.restaurant);
		CreateFurnitureFromCategory(ORMAccess.CategoryType.Shop, ORMAccessMst.BuildingCategory.shop);

		// Templates are hidden only after all saved items are cloned; each clone is activated
		// separately in Create.
		ActiveFalse(buildingBase);
		ActiveFalse(treeBase);
		ActiveFalse(decorationBase);
		ActiveFalse(cropBase);
		ActiveFalse(foodBase);
		ActiveFalse(restaurantBase);
		ActiveFalse(shopBase);
	}

	/// <summary>
	/// Activefalseします
	/// </summary>
	/// <param name="furnitureManager">家具</param>
	private void ActiveFalse(FurnitureManager furnitureManager)
	{
		if(furnitureManager == null || furnitureManager.gameObject == null){
			return;
		}

		furnitureManager.gameObject.SetActive(false);
	}

	private int CreateFurnitureFromCategory(ORMAccess.CategoryType categoryType, ORMAccessMst.BuildingCategory buildingCategory)
	{
		int num = 0;
		// Returns how many items were placed, skipping null rows and items whose use flag is
		// neither cage value.
		List<Tbl_User_Item> list = SaveData.instance.oRMAccess.GetDataItemList(categoryType);
		for(int i = 0, max = list.Count; i < max; i++){
			if(list[i] == null){
				continue;
			}
			if(list[i].use_flag == (int)ORMAccess.UseFlagType.Cage || list[i].use_flag == (int)ORMAccess.UseFlagType.Cage1){
				// Saved items pass no shop or box item, so Create takes its database-position
				// branch.
				Create(buildingCategory, list[i].item_id, list[i].state03, null, null, false, Vector3.zero);
				num++;
			}
		}
		return num;
	}

	public void Create(ORMAccessMst.BuildingCategory buildingCategory, int itemNo, int identityNo, ShopItem shopItem, BoxItem boxItem, bool buyContinue=false, Vector3 prevPos = new Vector3())
	{
		FurnitureManager copyBase = GetFurnitureManagerBase(buildingCategory);
		// A category with no template creates nothing and leaves currentFurniture unchanged.
		if(copyBase == null){
			return;
		}

		FurnitureManager copy = Object.Instantiate(copyBase);
		// Example: category building, item 5, identity 12 gives the name "building5_12".
		copy.transform.name = buildingCategory.ToString()+itemNo+"_"+identityNo;
		copy.transform.parent = copyBase.transform.parent;
		copy.transform.localScale = copyBase.transform.localScale;
		copy.transform.localEulerAngles = copyBase.transform.localEulerAngles;
		copy.SetSprite(buildingCategory, itemNo);
		copy.gameObject.SetActive(true);


		copy.identityNo = identityNo;
		copy.stationaryMove.shopItem = shopItem;
		copy.stationaryMove.boxItem = boxItem;

		

		if(shopItem != null){
			// For a shop purchase a new identity number is fetched, and the copy takes it with
			// its name.
			identityNo = MainManager.instance.GetIdentityNo(copyBase.itemType, itemNo);
			copy.identityNo = identityNo;
			copy.transform.name = buildingCategory.ToString()+itemNo+"_"+identityNo;
			copy.SetMstBuilding();
			copy.stationaryMove.SetStationary();
			SetPosition(copy, prevPos, buyContinue);
		}else if(boxItem != null){
			// A box item keeps the identityNo passed in, unlike a shop purchase.
			copy.SetUseItem (false);
			copy.stationaryMove.SetStationary();
			SetPosition(copy, prevPos, buyContinue);
		}else{
			copy.SetUseItem (false);
			copy.UpdatePositionFromDatabase ();
		}

		// The first argument is false when buying several in a row; the second is true only for
		// items loaded from the save.
		copy.stationaryMove.TileCheck (!buyContinue, (shopItem==null&&boxItem==null));

		copy.InitMeter();
		copy.UpdateConstruction();
		copy.InitSpriteRenderer();

		// Holds the most recent clone and is overwritten by every call, including each one made
		// during Start.
		currentFurniture = copy;
	}

	
	private void SetPosition(FurnitureManager copy, Vector3 prevPos, bool buyContinue)
	{
		if(buyContinue){
			// Stacks the new piece below the previous one by TileScaleY times its size, e.g. size
			// 2 moves it down two tile heights.
			copy.transform.localPosition = prevPos + StationaryMove.TileScaleY * Vector3.down * copy.size;
		}else{
			// Screen centre is converted to world space and z is forced to 0 to keep the piece on
			// the 2D plane.
			Vector3 pos = camera.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f,Screen.height * 0.5f,0));
			pos.z = 0;
			copy.transform.position = pos;
		}
	}

	/// <summary>
	/// Gets the furniture manager base.
	/// </summary>
	/// <returns>The furniture manager base.</returns>
	/// <param name="buildingCategory">Building category.</param>
	private FurnitureManager GetFurnitureManagerBase(ORMAccessMst.BuildingCategory buildingCategory)
	{
		switch(buildingCategory){
		case ORMAccessMst.BuildingCategory.building:
			return buildingBase;
		case ORMAccessMst.BuildingCategory.tree:
			return treeBase;
		case ORMAccessMst.BuildingCategory.decoration:
			return decorationBase;
		case ORMAccessMst.BuildingCategory.crop:
			return cropBase;
		case ORMAccessMst.BuildingCategory.food:
			return foodBase;
		case ORMAccessMst.BuildingCategory.restaurant:
			return restaurantBase;
		case ORMAccessMst.BuildingCategory.shop:
			return shopBase;
		}
		
		return null;
	}

	/// <summary>
	/// Sets the limit label.
	/// </summary>
	/// <param name="buildingLimitLabel">Building limit label.</param>
	/// <param name="cropLimitLabel">Crop limit label.</param>
	/// <param name="treeLimitLabel">Tree limit label.</param>
	public static void SetLimitLabel(UILabel buildingLimitLabel, UILabel cropLimitLabel, UILabel treeLimitLabel)
	{
		SaveData.Level level = SaveData.instance.GetLevel();
		// Without a current level the labels are left unchanged.
		if(level == null || level.currentLevel == null){
			return;
		}

		buildingLimitLabel.text = BuildingNum + "/" + level.currentLevel.building_limit;
		cropLimitLabel.text = CropNum + "/" + level.currentLevel.crop_limit;
		treeLimitLabel.text = TreeNum + "/" + level.currentLevel.tree_limit;
	}

	/// <summary>
	/// ショップ時のアイテム制限関連
	/// </summary>
	/// <param name="buildingCategory">Building category.</param>
	public static bool CheckLimit(ORMAccessMst.BuildingCategory buildingCategory)
	{
		SaveData.Level level = SaveData.instance.GetLevel();
		if(level == null || level.currentLevel == null){
			// Without a current level every category is reported as at its limit.
			return true;
		}

		switch(buildingCategory){
		case ORMAccessMst.BuildingCategory.building:
			// True once the count reaches the limit, e.g. BuildingNum 10 with building_limit 10
			// blocks further buildings.
			return BuildingNum >= level.currentLevel.building_limit;
		case ORMAccessMst.BuildingCategory.tree:
			return TreeNum >= level.currentLevel.tree_limit;
		case ORMAccessMst.BuildingCategory.crop:
			return CropNum >= level.currentLevel.crop_limit;
		}
		
		// Categories other than building, tree and crop are never limited.
		return false;
	}

	/// <summary>
	/// 増減
	/// </summary>
	/// <returns>The furniture.</returns>
	/// <param name="buildingCategory">Building category.</param>
	/// <param name="add">Number.</param>
	public static int AddFurnitureNum(ORMAccessMst.BuildingCategory buildingCategory, int add)
	{
		switch(buildingCategory){
		case ORMAccessMst.BuildingCategory.building:
			// Returns the new count; add may be negative, e.g. 3 plus -1 gives 2.
			return BuildingNum += add;
		case ORMAccessMst.BuildingCategory.tree:
			return TreeNum += add;
		case ORMAccessMst.BuildingCategory.crop:
			return CropNum += add;
		}
		// Other categories change no counter and return 0.
		return 0;
		
	}

}
