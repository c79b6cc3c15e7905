/*
 * Drives one placed city object on the map, such as a building, tree, crop field, restaurant, post
 * or shop, from its saved record, its timer record and its master data. SetUseItem loads the saved
 * record (useItem), the timer record (buildingItem) and the master row (mstBuilding), keyed by
 * itemType, itemNo and identityNo, and those keys must be set before it runs. Each frame, Update
 * turns the timer state into meter, flag, construction, food and crop visuals. Taps and touches
 * harvest, plant or open windows, then write the changes back through SaveData. The static
 * touchEventDownFurniture is shared by every instance and decides which single object may show its
 * meter.
 */
using UnityEngine;
using ORMAccess;
using ORMAccessMst;
using System.Data.Common;
using Zeoo;

public class FurnitureManager : MonoBehaviour {
	
	/// <summary>
	/// Together with itemNo and identityNo, this is the key for every ORMAccess lookup and write in
	/// this class, so all three must match the saved record.
	/// </summary>
	public ORMAccess.CategoryType itemType = ORMAccess.CategoryType.Max;
	/// <summary>
	/// Saved record for this object, or null until SetUseItem finds one. state01/state02 hold the
	/// position, state08 == 1 means flipped, and use_flag selects the Cage, Cage1 and Storage
	/// behaviour used below.
	/// </summary>
	public Tbl_User_Item useItem;
	
	/// <summary>
	/// Tells apart several placed copies of the same itemType and itemNo in the save calls.
	/// </summary>
	public int		identityNo;
	
	public bool initFlag = true;
	public bool colliderSizeAuto = false;
	
	/// <summary>
	/// When set, UpdateRotate adds rotValue degrees around z every frame, so the turning speed
	/// depends on the frame rate.
	/// </summary>
	[SerializeField]
	private bool rotFlag = false;
	
	[SerializeField]
	private float rotValue = 0f;
	
	public StationaryMove stationaryMove;
	
	public BoxCollider boxCollider;
	/// <summary>
	/// Kept enabled only while the flag sprite's object is active, so the flag can be tapped only
	/// when it is shown.
	/// </summary>
	public BoxCollider flagBoxCollider;
	
	public UIPanel panel;
	public UISprite itemSprite;
	
	public bool always;
	
	/// <summary>
	/// Footprint in tiles, taken from master data or forced to 2 for crops; it sets the tile scale,
	/// which box collider is used, and oddTile.
	/// </summary>
	public float size = 1f;
	
	public GameObject animationParent;
	
	public SpriteRenderer spriteRenderer;
	
	[SerializeField]
	private GameObject constructionObject;
	[SerializeField]
	private Animator buildingCompleted;
	[SerializeField]
	private SpriteRenderer treeAnimationRenderer;
	public SpriteRenderer flagSpriteRenderer;
	
	public SpriteRenderer foodSpriteRenderer;
	
	public ORMAccessMst.BuildingCategory buildingCategory;
	
	/// <summary>
	/// Stops SetSprite and SetFlagSprite from replacing sprites; UpdateCrop and UpdateFood do not
	/// check it.
	/// </summary>
	public bool notChangeSprite;
	public int itemNo = 1;
	
	/// <summary>
	/// Prefixes for Resources.Load paths; names built without them (the "shop_icon_" and "type_"
	/// forms) are UI sprite names instead.
	/// </summary>
	private const string BuildingSpritePath = "Sprite/Building/";
	private const string AnimationSpritePath = "Sprite/Animation/";
	private const string FlagSpritePath = "Sprite/Flag/";
	private const string CropSpriteName = "field_1";
	
	/// <summary>
	/// Forces animationParent to stay visible in UpdateConstruction, whatever the construction
	/// state is.
	/// </summary>
	public bool parentActive = false;
	
	/// <summary>
	/// True from the tap that finishes construction until AnimationEnd; while true the meter is
	/// hidden and the completed animator plays.
	/// </summary>
	private bool completedAnime;
	
	/// <summary>
	/// Timer record with restTime, maxTime and createNo (what is being produced, 0 when nothing
	/// is).
	/// </summary>
	public SaveData.BuildingItem buildingItem;
	
	[SerializeField]
	private GameObject sendMeterObject;
	
	[SerializeField]
	private GameObject shorteningButton;
	
	/// <summary>
	/// Moved under sendMeterObject by InitMeter and repositioned every frame by UpdateMeter.
	/// </summary>
	public GameObject meterObject;
	
	[SerializeField]
	private UISprite meterFrontSprite;
	[SerializeField]
	private UILabel timeLabel;
	
	[SerializeField]
	private UISprite meterIconSprite;
	
	[HideInInspector]
	public Mst_Building mstBuilding;
	
	/// <summary>
	/// Meter offset captured by InitMeter; the object's own local position is added to it every
	/// frame.
	/// </summary>
	private Vector3 defaultMeterPos;
	
	/// <summary>
	/// Set only by InitMeter once both meter objects exist; UpdateMeter does nothing until then.
	/// </summary>
	private bool meter;
	
	public bool posUpdateFlag;
	
	/// <summary>
	/// True when the integer size is odd, for example 1 or 3 tiles.
	/// </summary>
	public bool oddTile = false;
	
	[SerializeField]
	private bool crop = false;
	
	[SerializeField]
	private GameObject cropEffectObject;
	
	/// <summary>
	/// Last instance that received TouchEventDown; only that one may show its meter.
	/// </summary>
	public static FurnitureManager touchEventDownFurniture;
	
	/// <summary>
	/// Set when a press harvested this crop, so that FurnitureTap does not call TapCrop again for
	/// the same touch.
	/// </summary>
	private bool nowHarvest = false;
	
	/// <summary>
	/// myCamera renders this object and targetCamera renders the harvest effects;
	/// GetWorldPosFromTargetCamera maps between them.
	/// </summary>
	[SerializeField]
	private Camera myCamera;
	[SerializeField]
	private Camera targetCamera;
	
	/// <summary>
	/// Physics layer numbers 11, 12 and 13; SetMstBuilding picks Building or BuildingAnimal from
	/// the master entry flag.
	/// </summary>
	public enum Layer : int
	{
		Building = 11,
		BuildingAnimal,
		Animal,
	}

	private void Start()
	{
		
	}
	
	protected void Init()
    {
    }
	
	/// <summary>
	/// Restores x and y from the saved record and keeps the current z. The flip negates the current
	/// x scale instead of setting it, so the result depends on the scale the parent starts with.
	/// </summary>
	public void UpdatePositionFromDatabase()
	{
		if (useItem == null)
		{
			return;
		}
		
		transform.localPosition = new Vector3(useItem.state01, useItem.state02, transform.localPosition.z);
		
		if (useItem.state08 == 1 && animationParent != null)
		{
			Vector3 scale = animationParent.transform.localScale;
			
			scale.x = -scale.x;
			
			animationParent.transform.localScale = scale;
		}
	}

	/// <summary>
	/// Order matters: UpdateMeter sets the flag's visibility first, UpdateConstruction reads it,
	/// UpdateFood and UpdateCrop may override it, and UpdateFlagCollider runs last so the collider
	/// matches the final state.
	/// </summary>
	void Update ()
	{
		UpdateMeter();
		UpdateConstruction();
		UpdateFood();
		UpdateCrop();
		UpdateRotate();
		UpdateFlagCollider();
	}
	
	private void UpdateFlagCollider()
	{
		if (flagBoxCollider != null && flagSpriteRenderer != null)
		{
			flagBoxCollider.enabled = flagSpriteRenderer.gameObject.activeSelf;
		}
	}
	
	public void ChangeSprite(int itemNo)
	{
	}
	
	/// <summary>
	/// Writes the local position back as in use, but only when position updates are enabled and the
	/// player is not visiting.
	/// </summary>
	public void UpdatePositionDatabase()
	{
		if (posUpdateFlag == false || VisitManager.VisitMode == true)
		{
			return;
		}
		
		SaveData.instance.oRMAccess.UpdatePosition(itemType, itemNo, identityNo, transform.localPosition, ORMAccess.State05Type.Use);
	}

    private void UpdateRotate()
    {
        if (!rotFlag)
        {
            return;
        }

        gameObject.transform.localEulerAngles += Vector3.forward * rotValue;
    }

    public void SetRotate(bool rotFlag, float rotValue)
    {
        this.rotFlag = rotFlag;
        this.rotValue = rotValue;
    }
	
	/// <summary>
	/// itemNo is stored even when there is no renderer, but buildingCategory is stored only when
	/// one exists.
	/// </summary>
	public void SetSprite(ORMAccessMst.BuildingCategory buildingCategory, int itemNo)
	{
		this.itemNo = itemNo;
		
		if (spriteRenderer == null)
		{
			return;
		}
		
		this.buildingCategory = buildingCategory;
		if (notChangeSprite == false)
		{
			spriteRenderer.sprite = Resources.Load(GetBuildingSpriteName(buildingCategory, itemNo, true), typeof(Sprite)) as Sprite;
		}
	}
	
	/// <summary>
	/// Master data wins when it is loaded. Without it, crops get the field sprite and food items
	/// get "food_&lt;itemNo&gt;"; otherwise the result is empty. The parameter hides the field of
	/// the same name.
	/// </summary>
	public string GetSpriteName(bool spriteRenderer)
	{
		if (mstBuilding != null)
		{
			return GetBuildingSpriteName(mstBuilding, spriteRenderer);
		}
		
		if (buildingCategory == ORMAccessMst.BuildingCategory.crop)
		{
			return (spriteRenderer == true ? BuildingSpritePath : "shop_icon_") + CropSpriteName;
		}
		else if (buildingItem != null && buildingItem.categoryType == ORMAccess.CategoryType.Food)
		{
			return "food_" + buildingItem.itemNo;
		}
		
		return string.Empty;
	}
	
	public static string GetBuildingSpriteName(Mst_Building mstBuilding, bool spriteRenderer)
	{
		if (mstBuilding == null)
		{
			return string.Empty;
		}
		
		return GetBuildingSpriteName((ORMAccessMst.BuildingCategory)mstBuilding.category, mstBuilding.item_id, spriteRenderer);
	}
	
	/// <summary>
	/// Builds "&lt;category&gt;_&lt;itemNo&gt;" with a prefix. Example: building, 3, true, false
	/// gives "Sprite/Building/building_3", and with false it gives "shop_icon_building_3". Crops
	/// always use field_1, and animation true switches the prefix to Sprite/Animation/.
	/// </summary>
	public static string GetBuildingSpriteName(ORMAccessMst.BuildingCategory buildingCategory, int itemNo, bool spriteRenderer, bool animation = false)
	{
		string spriteName = buildingCategory.ToString() + "_" + itemNo;
		
		if (buildingCategory == ORMAccessMst.BuildingCategory.crop)
		{
			spriteName = CropSpriteName;
		}
		
		return (spriteRenderer == true ? (animation == false ? BuildingSpritePath : AnimationSpritePath) : "shop_icon_") + spriteName;
	}
	
	public static string GetItemSpriteName(Mst_Item mstItem, bool spriteRenderer = false)
	{
		if (mstItem == null)
		{
			return string.Empty;
		}
		
		return GetItemSpriteName((ORMAccessMst.MstItemCategory)mstItem.category, mstItem.item_id, spriteRenderer);
	}
	
	/// <summary>
	/// Example: food, 5 gives "food_5", or "Sprite/Building/food_5" when spriteRenderer is true.
	/// </summary>
	public static string GetItemSpriteName(ORMAccessMst.MstItemCategory mstItemCategory, int itemNo, bool spriteRenderer = false)
	{
		string itemName = mstItemCategory.ToString() + "_" + itemNo;
		return (spriteRenderer == true ? BuildingSpritePath : string.Empty) + itemName;
	}
	
	/// <summary>
	/// Passing true gives the completion flag. Otherwise the category is read as a
	/// BuildingCreateCategory, so "flag_coin" has no suffix while other kinds append itemNo, for
	/// example "flag_&lt;kind&gt;_4".
	/// </summary>
	private void SetFlagSprite(bool building)
	{
		if (flagSpriteRenderer == null || notChangeSprite == true)
		{
			return;
		}
		
		string flagSpriteName = string.Empty;
		if (building == true)
		{
			flagSpriteName = "flag_completion";
		}
		else
		{
			ORMAccessMst.BuildingCreateCategory buildingCreateCategory = (ORMAccessMst.BuildingCreateCategory)buildingCategory;
			flagSpriteName = "flag_" + buildingCreateCategory.ToString();
			switch (buildingCreateCategory)
			{
				case ORMAccessMst.BuildingCreateCategory.coin:
				case ORMAccessMst.BuildingCreateCategory.none:
					break;
				default:
					flagSpriteName += "_" + itemNo;
					break;
			}
		}
		
		// Reloads only when the renderer already has a sprite whose name differs, so an empty
		// renderer is never filled here and an unchanged name costs no load.
		if (flagSpriteRenderer.sprite != null && flagSpriteRenderer.sprite.name != flagSpriteName)
		{
			flagSpriteRenderer.sprite = Resources.Load(FlagSpritePath + flagSpriteName, typeof(Sprite)) as Sprite;
		}
	}
	
	/// <summary>
	/// Records the meter's offset as its own local position plus its parent's, before reparenting,
	/// so that after it moves under sendMeterObject it can follow this object through UpdateMeter.
	/// </summary>
	public void InitMeter()
	{
		if (sendMeterObject == null || meterObject == null)
		{
			return;
		}
		
		defaultMeterPos = meterObject.transform.localPosition + meterObject.transform.parent.localPosition;
		
		if (meterObject.transform.parent != sendMeterObject)
		{
			meterObject.transform.SetParent(sendMeterObject.transform);
		}
		
		meter = true;
		
		UpdateMeter();
	}
	
	/// <summary>
	/// Loads the saved record and can register a timer entry built from its state03, state06,
	/// state07 and state09 fields. It then fetches the timer record and the master data, so
	/// itemType, itemNo, identityNo and buildingCategory must already be set.
	/// </summary>
	public void SetUseItem(bool addBuildingItem)
	{
		useItem = SaveData.instance.oRMAccess.GetDataItemOne(itemType, itemNo, identityNo);
		if (useItem != null)
		{
			if (addBuildingItem == true)
			{
				SaveData.instance.AddBuildingItem(itemType, useItem.item_id, useItem.state03, useItem.state06, useItem.state07, useItem.state09);
			}
		}
		
		buildingItem = SaveData.instance.GetBuildingItem(itemType, itemNo, identityNo);
		
		SetMstBuilding();
	}
	
	/// <summary>
	/// With master data, entry 0 selects the Building layer and anything else BuildingAnimal, and
	/// size 1 uses boxCollider while larger sizes use boxCollider2. Example: size 3 scales the tile
	/// to 3 and sets oddTile true, while size 2 sets it false.
	/// </summary>
	public void SetMstBuilding()
	{
		mstBuilding = SaveData.instance.GetMstBuilding(buildingCategory, itemNo);
		
		if (mstBuilding != null && stationaryMove != null)
		{
			if (stationaryMove.rigidbody != null)
			{
				stationaryMove.rigidbody.gameObject.layer = mstBuilding.entry == 0 ? (int)Layer.Building : (int)Layer.BuildingAnimal;
			}
			
			stationaryMove.bottom = mstBuilding.bottom != 0;
			
			size = mstBuilding.size;
			
			if (stationaryMove.editPolygonColliderCity != null)
			{
				stationaryMove.editPolygonColliderCity.Set(new Vector3(size, size));
			}
			
			if (stationaryMove.tile != null)
			{
				stationaryMove.tile.transform.localScale = new Vector3(size, size, size);
			}
			
			if (stationaryMove.boxCollider != null && stationaryMove.boxCollider2 != null)
			{
				bool sizeOne = ((int)size == 1);
				stationaryMove.boxCollider.enabled = sizeOne;
				stationaryMove.boxCollider2.enabled = !sizeOne;
			}
			
			oddTile = (((int)size % 2) == 1);
		}
		else if (buildingCategory == ORMAccessMst.BuildingCategory.crop)
		{
			size = 2;
			oddTile = false;
		}
	}
	
	/// <summary>
	/// Each step after the first block can only hide the meter or flag, so a later rule always wins
	/// over an earlier one that showed it.
	/// </summary>
	private void UpdateMeter()
	{
		if (meter == false)
		{
			return;
		}
		
		meterObject.transform.localPosition = defaultMeterPos + gameObject.transform.localPosition;
		
		if (buildingItem != null)
		{
			float restTime = buildingItem.restTime;
			
			if (buildingItem.maxTime > 0)
			{
				// Fill is the fraction already elapsed; for example restTime 30 with maxTime 120
				// gives 0.75.
				meterFrontSprite.fillAmount = 1.0f - restTime / buildingItem.maxTime;
				// Formats restTime in seconds as hh:mm:ss. Example: 3725 seconds gives 01:02:05.
				// Hours do not wrap, so 61 hours shows as 61.
				timeLabel.text = ((int)(restTime / 60 / 60)).ToString("00") + ":" + ((int)(restTime / 60) % 60).ToString("00") + ":" + ((int)restTime % 60).ToString("00");
			}
			
			meterObject.SetActive(restTime > 0);
			
			if (stationaryMove != null && stationaryMove.furnitureAnimation != null)
			{
				// The finished marker appears once the timer reaches zero, except while the object
				// is still under construction (Cage).
				if (restTime <= 0 && useItem != null && useItem.use_flag != (int)UseFlagType.Cage)
				{
					stationaryMove.furnitureAnimation.SetMaxTimeObject(true);
				}
				else
				{
					stationaryMove.furnitureAnimation.SetMaxTimeObject(false);
				}
			}
			
			if (flagSpriteRenderer != null)
			{
				flagSpriteRenderer.gameObject.SetActive(restTime <= 0);
				
				if (flagSpriteRenderer.gameObject.activeInHierarchy == true)
				{
					// Passing true while the object is still in Cage shows the completion flag
					// instead of the product flag.
					SetFlagSprite(useItem != null && useItem.use_flag == (int)UseFlagType.Cage);
				}
			}
		}
		
		// Without a saved record, or while the object is in storage, neither the meter nor the
		// flag is shown.
		if (useItem == null || useItem.use_flag == (int)UseFlagType.Storage)
		{
			meterObject.SetActive(false);
			if (flagSpriteRenderer != null)
			{
				flagSpriteRenderer.gameObject.SetActive(false);
			}
		}
		
		if (completedAnime == true)
		{
			meterObject.SetActive(false);
		}
		
		if (touchEventDownFurniture != this)
		{
			meterObject.SetActive(false);
		}
		
		if (meterIconSprite != null)
		{
			if (meterObject.activeSelf == true)
			{
				ORMAccessMst.MstItemCategory mstItemCategory = ORMAccessMst.MstItemCategory.None;
				if (buildingItem != null)
				{
					mstItemCategory = SaveData.instance.GetMstItemCategory(buildingItem.categoryType);
				}
				
				meterIconSprite.gameObject.SetActive(mstItemCategory != ORMAccessMst.MstItemCategory.None);
				
				if (meterIconSprite.gameObject.activeSelf == true)
				{
					int itemNo = buildingItem.itemNo;
					if (mstItemCategory != ORMAccessMst.MstItemCategory.None)
					{
						itemNo = buildingItem.createNo;
						if (mstItemCategory == ORMAccessMst.MstItemCategory.food)
						{
							Mst_Item mstItem = SaveData.instance.GetMstItem(buildingItem.createNo);
							if (mstItem != null)
							{
								itemNo = mstItem.item_id;
							}
						}
					}
					
					meterIconSprite.spriteName = "type_" + GetItemSpriteName(mstItemCategory, itemNo, false);
				}
			}
			else
			{
				meterIconSprite.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// In Cage, a hidden flag means construction is in progress and a shown flag means construction
	/// is ready, which shows the completed object. The completed object also shows during
	/// completedAnime, but its animator runs only then. Trees hide animationParent while either
	/// object is shown, buildings only while the completed object is shown.
	/// </summary>
	public void UpdateConstruction()
	{
		if (constructionObject != null)
		{
			constructionObject.SetActive(useItem != null ? (useItem.use_flag == (int)UseFlagType.Cage && flagSpriteRenderer != null && flagSpriteRenderer.gameObject.activeSelf == false) : false);
		}
		
		if (buildingCompleted != null && flagSpriteRenderer != null)
		{
			buildingCompleted.gameObject.SetActive((useItem != null ? (useItem.use_flag == (int)UseFlagType.Cage && flagSpriteRenderer.gameObject.activeSelf == true) : false) || completedAnime == true);
			buildingCompleted.enabled = completedAnime;
		}
		
		if (animationParent != null && constructionObject != null && buildingCompleted != null)
		{
			if (buildingCategory == BuildingCategory.tree)
			{
				animationParent.SetActive((constructionObject.activeSelf == false && buildingCompleted.gameObject.activeSelf == false) || parentActive == true);
			}
			else if (buildingCategory == BuildingCategory.building)
			{
				animationParent.SetActive(buildingCompleted.gameObject.activeSelf == false || parentActive == true);
			}
		}
	}
	
	/// <summary>
	/// Clears completedAnime, so the meter and the completed animator follow their normal rules
	/// again.
	/// </summary>
	public void AnimationEnd()
	{
		completedAnime = false;
	}
	
	/// <summary>
	/// Branches on itemType. Restaurants collect a finished dish or open the recipe window when
	/// nothing is being cooked; post does nothing; crops go to TapCrop; shops open the shop window.
	/// Any other type finishes construction or collects its production.
	/// </summary>
	public void FurnitureTap()
	{
		if (useItem == null)
		{
			return;
		}
		
		if (itemType == ORMAccess.CategoryType.Restaurant)
		{
			if (buildingItem != null && buildingItem.createNo > 0)
			{
				// A dish that is still cooking makes the tap do nothing.
				if (buildingItem.restTime <= 0)
				{
					Mst_Item mstItem = SaveData.instance.GetMstItem(buildingItem.createNo);
					
					if (mstItem != null)
					{
						SaveData.instance.AddItemCity((ORMAccessMst.MstItemCategory)mstItem.category, mstItem.item_id, 1, true);
						SaveData.instance.AddHarvestCount();
						
						buildingItem.createNo = 0;
						buildingItem.SaveBuildingItem();
						
						HarvestEffect.Instance.SetHarvestEffect(1, iTween.EaseType.linear, iTween.EaseType.easeOutBack, HarvestEffect.EffectType.Box, GetWorldPosFromTargetCamera(), Vector3.one, GetItemSpriteName((ORMAccessMst.MstItemCategory)mstItem.category, mstItem.item_id, false), 0, false);
						
						OrderManager.OrderAddProgress(OrderManager.OrderType.ItemGet, mstItem.id, 1, false);
						
						MainManager.instance.PlaySound(MainManager.SoundType.FoodHarvest);
					}
				}
			}
			else if (CageWindowManager.Instance != null && CageWindowManager.Instance.recipeWindow != null)
			{
				if (stationaryMove != null && stationaryMove.cageManager != null)
				{
					if (stationaryMove.cageManager.CheckWindowOpen() == false)
					{
						CageWindowManager.Instance.recipeWindow.Create();
						MainManager.instance.PlaySound(MainManager.SoundType.TouchSound);
					}
				}
			}
			
			return;
		}
		else if (itemType == ORMAccess.CategoryType.Post)
		{
			// none
			return;
		}
		else if (itemType == ORMAccess.CategoryType.Crop)
		{
			if (nowHarvest == false)
			{
				TapCrop(true);
			}
			return;
		}
		else if (itemType == ORMAccess.CategoryType.Shop)
		{
			if (CageWindowManager.Instance != null)
			{
				if (CageWindowManager.Instance.shopWindow)
				{
					CageWindowManager.Instance.OpenShopWindow();
					MainManager.instance.PlaySound(MainManager.SoundType.TouchSound);
				}
			}
			
			return;
		}
		
		// Taps only count once the timer has run out. Cage becomes Cage1, which ends construction,
		// restarts the timer with create_time and starts the completion animation. Cage1 restarts
		// the timer and pays out.
		if (buildingItem != null && buildingItem.restTime <= 0)
		{
			if (useItem.use_flag == (int)UseFlagType.Cage)
			{
				SaveData.instance.oRMAccess.UpdateDataItem(itemType, itemNo, identityNo, UseFlagType.Cage1);
				useItem.use_flag = (int)UseFlagType.Cage1;
				
				if (mstBuilding != null)
				{
					buildingItem.maxTime = mstBuilding.create_time;
					buildingItem.restTime = mstBuilding.create_time;
				}
				
				completedAnime = true;
				
				if (treeAnimationRenderer != null)
				{
					treeAnimationRenderer.sprite = Resources.Load(GetBuildingSpriteName(buildingCategory, itemNo, true, true), typeof(Sprite)) as Sprite;
				}
				
				if (buildingCategory == ORMAccessMst.BuildingCategory.building)
				{
					MainManager.instance.PlaySound(MainManager.SoundType.BuildingFinish);
				}
				else if (buildingCategory == ORMAccessMst.BuildingCategory.tree)
				{
					MainManager.instance.PlaySound(MainManager.SoundType.TreeFinish);
				}
			}
			else if (useItem.use_flag == (int)UseFlagType.Cage1 && mstBuilding != null)
			{
				buildingItem.maxTime = mstBuilding.create_time;
				buildingItem.restTime = mstBuilding.create_time;
				
				// Item id 1000 pays coins directly. The number of effect particles is create_num /
				// 10 in integer division, for example 250 coins gives 25. The header receives the
				// amount only when SetHarvestEffect returns true.
				if (mstBuilding.create_item_id == 1000)
				{
					SaveData.instance.data.coinNum += mstBuilding.create_num;
					SaveData.instance.AddHarvestCount();
					SaveData.instance.Save();
					
					if (HarvestEffect.Instance.SetHarvestEffect(mstBuilding.create_num / 10, iTween.EaseType.linear, iTween.EaseType.easeOutBack, HarvestEffect.EffectType.Coin, GetWorldPosFromTargetCamera(), Vector3.zero, "coin", mstBuilding.create_num, true, null, mstBuilding.create_num))
					{
						CityHeader.AddMinusCoin(mstBuilding.create_num);
					}
					
					OrderManager.OrderAddProgress(OrderManager.OrderType.CoinGet, 0, 1, false);
					
					CityTutorial.SetData(CityTutorial.Place.OrderTap, false);
					
					MainManager.instance.PlaySound(MainManager.SoundType.BuildingHarvest);
				}
				else
				{
					Mst_Item mstItem = SaveData.instance.GetMstItem(mstBuilding.create_item_id);
					
					if (mstItem != null)
					{
						SaveData.instance.AddItemCity((ORMAccessMst.MstItemCategory)mstItem.category, mstItem.item_id, mstBuilding.create_num, true);
						SaveData.instance.AddHarvestCount();
						
						HarvestEffect.Instance.SetHarvestEffect(1, iTween.EaseType.linear, iTween.EaseType.easeOutBack, HarvestEffect.EffectType.Box, GetWorldPosFromTargetCamera(), Vector3.zero, GetItemSpriteName((ORMAccessMst.MstItemCategory)mstItem.category, mstItem.item_id, false), mstBuilding.create_num, true);
						
						OrderManager.OrderAddProgress(OrderManager.OrderType.ItemGet, mstItem.id, 1, false);
						
						MainManager.instance.PlaySound(MainManager.SoundType.TreeHarvest);
					}
				}
			}
			
			// Saves the timer record whichever branch ran, including a Cage1 tap with no master
			// data.
			buildingItem.SaveBuildingItem();
		}
	}
	
	public void Shortening()
	{
		if (CageWindowManager.Instance != null && CageWindowManager.Instance.shorterWorkingWindow != null)
		{
			CageWindowManager.Instance.shorterWorkingWindow.OpenWindow(this);
			CityTutorial.SetData(CityTutorial.Place.CropShorteningMenu, false);
		}
	}
	
	/// <summary>
	/// Rounds up per 600 seconds of remaining time, for example 601 seconds gives 2, 600 gives 1,
	/// and 0 or a negative time gives 0.
	/// </summary>
	public int GetShorteningValue()
	{
		int value = 0;
		
		if (buildingItem == null)
		{
			return value;
		}
		
		value = Mathf.CeilToInt(buildingItem.restTime / 600f);
		if (value < 0)
		{
			value = 0;
		}
		
		return value;
	}
	
	/// <summary>
	/// Zeroing restTime makes the next UpdateMeter treat the object as finished and show its flag.
	/// </summary>
	public void SuccessShortening()
	{
		if (buildingItem != null)
		{
			buildingItem.restTime = 0;
			buildingItem.SaveBuildingItem();
			
			MainManager.instance.PlaySound(MainManager.SoundType.BuildingComplete);
		}
	}
	
	public void UpdateUseFlag(ORMAccess.UseFlagType useFlagType)
	{
		SaveData.instance.oRMAccess.UpdateDataItem(itemType, itemNo, identityNo, useFlagType);
	}
	
	/// <summary>
	/// Flips only when the current x scale differs from sclX; for example a scale of 1 with sclX -1
	/// flips, and with sclX 1 nothing happens.
	/// </summary>
	public void UpdateReverce(float sclX)
	{
		if (animationParent == null)
		{
			return;
		}
		
		if (animationParent.transform.localScale.x != sclX)
		{
			UpdateReverce();
		}
	}
	
	/// <summary>
	/// Negates the x scale and saves whether the object now faces reversed, that is, whether x is
	/// negative.
	/// </summary>
	public void UpdateReverce()
	{
		if (animationParent == null)
		{
			return;
		}
		
		Vector3 scale = animationParent.transform.localScale;
		
		scale.x = -scale.x;
		
		animationParent.transform.localScale = scale;
		
		SaveData.instance.oRMAccess.UpdateCityReverce(itemType, itemNo, identityNo, scale.x < 0);
	}
	
	public void UpdateOrInsertDataItem(ORMAccess.UseFlagType useFlagType)
	{
		SaveData.instance.oRMAccess.UpdateOrInsertDataItem(itemType, itemNo, identityNo, useFlagType);
	}
	
	/// <summary>
	/// Restaurants only. The dish is shown once cooking is finished and something was ordered. An
	/// idle restaurant hides the flag, overriding UpdateMeter in the same frame, and the none-time
	/// marker is shown while idle or finished.
	/// </summary>
	private void UpdateFood()
	{
		if (foodSpriteRenderer == null || itemType != ORMAccess.CategoryType.Restaurant)
		{
			return;
		}
		
		foodSpriteRenderer.gameObject.SetActive(buildingItem != null && buildingItem.restTime <= 0 && buildingItem.createNo > 0);
		
		if (buildingItem != null)
		{
			if (buildingItem.createNo > 0)
			{
				Mst_Item mstItem = SaveData.instance.GetMstItem(buildingItem.createNo);
				if (mstItem != null)
				{
					string itemName = "food_" + mstItem.item_id;
					
					if (foodSpriteRenderer.sprite.name != itemName)
					{
						foodSpriteRenderer.sprite = Resources.Load(BuildingSpritePath + itemName, typeof(Sprite)) as Sprite;
					}
				}
			}
			else if (flagSpriteRenderer != null)
			{
				flagSpriteRenderer.gameObject.SetActive(false);
			}
			
			if (stationaryMove != null && stationaryMove.furnitureAnimation != null)
			{
				if (buildingItem.createNo <= 0 || buildingItem.restTime <= 0)
				{
					stationaryMove.furnitureAnimation.SetNoneTimeObject(true);
				}
				else
				{
					stationaryMove.furnitureAnimation.SetNoneTimeObject(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Chooses the growth stage from the remaining fraction: above 0.5 gives stage 1, from above 0
	/// up to 0.5 gives stage 2, and 0 or less gives stage 3. Example: maxTime 100 and restTime 40
	/// give 0.4, so the name is "crop_&lt;createNo&gt;_2". With maxTime 0 the fraction stays 0, so
	/// a planted crop shows as ripe.
	/// </summary>
	private void UpdateCrop()
	{
		if (crop == false)
		{
			return;
		}
		
		if (buildingItem == null)
		{
			return;
		}
		
		float normalizeTime = 0;
		if (buildingItem.maxTime > 0)
		{
			normalizeTime = buildingItem.restTime / buildingItem.maxTime;
		}
		
		if (spriteRenderer != null)
		{
			string spriteName = string.Empty;
			
			if (buildingItem.createNo > 0)
			{
				int spriteNumber = 1;
				
				if (normalizeTime <= 0)
				{
					spriteNumber = 3;
				}
				else if (normalizeTime <= 0.5f)
				{
					spriteNumber = 2;
				}
				
				spriteName += "crop_" + buildingItem.createNo + "_" + spriteNumber;
			}
			else
			{
				spriteName += CropSpriteName;
			}
			
			if (spriteRenderer.sprite.name != spriteName)
			{
				spriteRenderer.sprite = Resources.Load(BuildingSpritePath + spriteName, typeof(Sprite)) as Sprite;
			}
		}
		
		// The flag and the crop effect appear only when a planted crop is ripe.
		if (flagSpriteRenderer != null)
		{
			flagSpriteRenderer.gameObject.SetActive(normalizeTime <= 0 && buildingItem.createNo > 0);
			
			if (flagSpriteRenderer.gameObject.activeSelf == true)
			{
				string flagSpriteName = "flag_vegetables_" + buildingItem.createNo;
				
				if (flagSpriteRenderer.sprite.name != flagSpriteName)
				{
					flagSpriteRenderer.sprite = Resources.Load(FlagSpritePath + flagSpriteName, typeof(Sprite)) as Sprite;
				}
			}
			
			if (cropEffectObject != null)
			{
				cropEffectObject.SetActive(flagSpriteRenderer.gameObject.activeSelf);
			}
		}
	}
	
	/// <summary>
	/// Returns true only when it harvested. It is blocked while any object is being moved. A
	/// harvest resets createNo, maxTime and restTime to 0, which leaves an empty field. An empty
	/// field opens the vegetable selector only when selectVegetablesOpen is true, and a growing
	/// crop does nothing.
	/// </summary>
	private bool TapCrop(bool selectVegetablesOpen)
	{
		if (crop == false || StationaryMove.NowStationaryMove != null)
		{
			return false;
		}
		
		if (buildingItem == null)
		{
			return false;
		}
		
		if (buildingItem.createNo > 0)
		{
			if (buildingItem.restTime <= 0)
			{
				Mst_Item mstItem = SaveData.instance.GetMstItem(ORMAccessMst.MstItemCategory.vegetables, buildingItem.createNo);
				
				if (mstItem != null)
				{
					SaveData.instance.AddItemCity((ORMAccessMst.MstItemCategory)mstItem.category, mstItem.item_id, 1, false);
					SaveData.instance.AddHarvestCount();
					
					buildingItem.createNo = 0;
					buildingItem.maxTime = 0;
					buildingItem.restTime = 0;
					buildingItem.SaveBuildingItem();
					
					HarvestEffect.Instance.SetHarvestEffect(1, iTween.EaseType.linear, iTween.EaseType.easeOutBack, HarvestEffect.EffectType.Box, GetWorldPosFromTargetCamera(), Vector3.zero, GetItemSpriteName((ORMAccessMst.MstItemCategory)mstItem.category, mstItem.item_id, false), 1, true);
					
					OrderManager.OrderAddProgress(OrderManager.OrderType.ItemGet, mstItem.id, 1, false);
					
					CityTutorial.SetData(CityTutorial.Place.Box, false);
					
					MainManager.instance.PlaySound(MainManager.SoundType.CropHarvest);
					
					return true;
				}
			}
		}
		else
		{
			if (selectVegetablesOpen == true && SelectVegetables.Instance != null)
			{
				SelectVegetables.Instance.Open();
				
				CityTutorial.SetData(CityTutorial.Place.VegetableDrag, false);
				
				MainManager.instance.PlaySound(MainManager.SoundType.TouchSound);
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Records the pressed instance for every type, before the crop checks. A successful harvest on
	/// press turns on HarvestMode, so TouchEventMove harvests other ripe fields as the touch passes
	/// over them.
	/// </summary>
	public void TouchEventDown()
	{
		if (StationaryMove.TouchMessage)
		{
			return;
		}
		
		touchEventDownFurniture = this;
		
		if (SelectVegetables.CropMode || !crop)
		{
			return;
		}
		
		nowHarvest = false;
		
		if (TapCrop(false))
		{
			SelectVegetables.HarvestMode = true;
			nowHarvest = true;
		}
	}
	
	/// <summary>
	/// In planting mode, only empty fields take the selected vegetable; CropIndex 0 maps to item 1.
	/// In harvest mode, ripe fields are harvested as they are touched.
	/// </summary>
	public void TouchEventMove()
	{
		if (!crop)
		{
			return;
		}
		
		if (SelectVegetables.CropMode)
		{
			if (buildingItem == null || buildingItem.createNo > 0)
			{
				return;
			}
			
			Mst_Item mstItem = SaveData.instance.GetMstItem(ORMAccessMst.MstItemCategory.vegetables, SelectVegetables.CropIndex + 1);
			
			buildingItem.createNo = mstItem.item_id;
			buildingItem.maxTime = mstItem.time;
			buildingItem.restTime = mstItem.time;
			buildingItem.SaveBuildingItem();
			
			CityTutorial.SetData(CityTutorial.Place.CropShortening, false);
			
			MainManager.instance.PlaySound(MainManager.SoundType.CropPlanting);
		}
		else if (SelectVegetables.HarvestMode)
		{
			TapCrop(false);
		}
	}
	
	public void InitSpriteRenderer()
	{
		if (stationaryMove == null)
		{
			return;
		}
		
		stationaryMove.InitSpriteRenderer();
	}
	
	public string GetSpriteRendererPrefabName()
	{
		return GetSpriteRendererPrefabName(buildingCategory, itemNo);
	}
	
	/// <summary>
	/// Crop, food and any category not listed have no animation prefab and return an empty string.
	/// </summary>
	public static string GetSpriteRendererPrefabName(BuildingCategory buildingCategory, int itemNo)
	{
		switch (buildingCategory)
		{
			case BuildingCategory.building:		// 建物
				return "Animation/Building " + itemNo;
			case BuildingCategory.tree:			// 木
				return "Animation/Tree " + itemNo;
			case BuildingCategory.decoration:	// 飾り
				return "Animation/Decoration " + itemNo;
			case BuildingCategory.crop:			// 畑
				return string.Empty;
			case BuildingCategory.food:			// エサ
				return string.Empty;
			case BuildingCategory.restaurant:	// 調理施設
				return "Animation/Cooking Machine";
			case BuildingCategory.post:			// 郵便
				return "Animation/Post Office";
			case BuildingCategory.shop:			// お店
				return "Animation/Shop";
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Converts this object's screen position into targetCamera's world space so effects start over
	/// it; restaurants use the dish's position instead. Passing through Vector2 drops z, so the
	/// viewport depth becomes 0.
	/// </summary>
	public Vector3 GetWorldPosFromTargetCamera()
	{
		Vector2 viewport;
		
		if (buildingCategory == ORMAccessMst.BuildingCategory.restaurant)
		{
			viewport = myCamera.WorldToViewportPoint(foodSpriteRenderer.transform.position);
		}
		else
		{
			viewport = myCamera.WorldToViewportPoint(transform.position);
		}
		
		return targetCamera.ViewportToWorldPoint(viewport);
	}
	
	/// <summary>
	/// Marks the record as sold before destroying the object, so the save no longer lists it as
	/// placed.
	/// </summary>
	public void EatCityFood()
	{
		UpdateUseFlag(UseFlagType.Sell);
		Destroy(gameObject);
	}
}
