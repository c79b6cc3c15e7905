/*
 * Holds a static price table with one Item per ItemType value, and a button component that opens a
 * purchase window for its configured ItemType and credits the item into SaveData once the purchase
 * succeeds. OpenBuyWindow copies the row's title, text, sprite, price, currency and flags into the
 * shared BuyDiamondWindow and registers BuySccessItem as the first success callback. BuySccessItem
 * calls AddItem, which either increments the matching SaveData counter or inserts a database
 * record, and returns the new total. It then reports the purchase through
 * BuyDiamondWindow.SendUserItemsData with before and after amounts and balances. The static
 * helpers read prices, currencies and texts from the same table, and UpdatePrice rewrites a row,
 * so every button and every later lookup sees the change.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuyDiamondButton : MonoBehaviour
{
	/// <summary>
	/// The numeric value of each ItemType is used directly as an index into itemList, so the
	/// members and the list entries must stay in the same order, with Max matching the last entry,
	/// whose category is None. Adding a member means inserting an Item at the same position.
	/// Several members, such as HammerOne or CatCapacity2 to CatCapacity12, map to a Category that
	/// another row already uses, so AddItem credits them to the same counter.
	/// </summary>
	public enum ItemType
	{
		ContinueTicket, 	// コンティニュー
		LifeUp,				// ライフ1回復
		Hammer,				// カナヅチ
		Rainbow,			// レインボー
		LifeLimitPlus,		// ライフ最大値+1
		Slow,				// スロー
		Bomb,				// ボム
		Cross,				// クロス

		StagePlayUnlock,	// プレイ解放
		EventContinueTicket,// イベントコンティニュー
		HammerOne,				// カナヅチ
		RainbowOne,			// レインボー
		SlowOne,				// スロー
		BombOne,				// ボム
		CrossOne,				// クロス	
		MovePlus,			// 移動回数+3回
		Shuffle,			// シャッフル
		Skill,				// スキル
		TrainingStamina,	// 特訓ハート回復
		CollectionGacha,	// コレクションガチャ
		DressUpGacha,		// 着せ替えガチャ
		StageFree,			// ライフ無料
		StrokeFree,			// スタミナ無料
		WheelGameEasy,		// ホイールゲームかんたん
		WheelGameNormal,	// ホイールゲームふつう
		WheelGameHard,		// ホイールゲームむずかしい
		WheelGameReStartOne,// ホイールゲームかいすうけん
		WheelGameSlow,		// ホイールゲームロック
		DressCapacity,		// 着せ替え所持数
		DiseaseMedicine,	// 病気治療
		GuildCreate,	// ギルド作成
		Recipe,			// レシピ
		Extension,			// 街拡張
		CityAnimalCapacity,	// 配置数拡張
		CatCapacity2,
		CatCapacity3,
		CatCapacity4,
		CatCapacity5,
		CatCapacity6,
		CatCapacity7,
		CatCapacity8,
		CatCapacity9,
		CatCapacity10,
		CatCapacity11,
		CatCapacity12,
		BabyCapacity,		// 赤ちゃん猫数拡張
		CouplingShortening,	// カップリング時間短縮

		Cat1,				// 猫1
		Cat2,				// 猫2
		Cat3,				// 猫3
		Cat4,				// 猫4
		Cat5,				// 猫5
		Cat6,				// 猫6
		Cat7,				// 猫7
		Cat8,				// 猫8
		Cat9,				// 猫9
		Cat10,				// 猫10
		Cat11,				// 猫11

		Building,	// 家具建物
		Restaurant,	// 家具レストラン
		Tree,		// 家具木
		Post,		// 家具看板
 
		Food1,		// 食べ物
		BackGround1,	// 背景
		Fence1,			// 柵
		Decoration1,	// おしゃれ
		Wheel1,			// 回す
		Hurdle1,		// ハードル
		Crop,			// 作物
		Slide1,			// スライド
		Swing1,			// ぶらんこ
		Max
	}

	/// <summary>
	/// Chooses which balance MinusPrice debits and which balance BuySccessItem reports. Because
	/// Diamond is the first member, it is the value of any Item that does not set currency.
	/// </summary>
	public enum CurrencyType
	{
		Diamond,
		Coin
	}

	/// <summary>
	/// One row of the price table. title and text are passed to LocalizationCustom.Get as keys, and
	/// itemAtlasName selects an atlas in SetAtlas. addNum is the quantity AddItem credits; for Cat
	/// and shop rows it is instead the item number passed to the database and atlas lookups. Any
	/// field a row omits keeps its default, so some rows have a price or addNum of 0.
	/// </summary>
	[System.Serializable]
	public class Item
	{
		public string title;
		public string text;
		public string itemSpriteName;
		public string itemAtlasName;
		public CurrencyType currency;
		public int itemPrice;
		public int addNum;
		public int unlockLevel;
		public int unlockTrainingLevel;
		/// <summary>
		/// category, not the ItemType, decides which branch of AddItem credits the purchase and
		/// which category value is reported.
		/// </summary>
		public BuyDiamondWindow.Category category;

	}

	/// <summary>
	/// Index into itemList for this button. It is also read by AddItem's CouplingShortening and
	/// StageUnlock cases and by BuySuccessSkill, so those paths use the button's own type even when
	/// a different type is passed in.
	/// </summary>
	public ItemType itemType;
	/// <summary>
	/// directFlag, stageFreeFlag and strokeFreeFlag are copied unchanged into the window by
	/// OpenBuyWindow; this class does not act on them otherwise.
	/// </summary>
	public bool directFlag;
	/// <summary>
	/// When set, OpenBuyWindow starts the purchase with BuyStart instead of opening the
	/// confirmation window.
	/// </summary>
	public bool immediateFlag;

	// アイテムリ
	public static List<Item> itemList = new List<Item>(){
		new Item(){title="485",text="486",itemSpriteName="continue",itemAtlasName=string.Empty,itemPrice=25,addNum=1,category=BuyDiamondWindow.Category.ContinueTicket},
		new Item(){title="487",text="488",itemSpriteName="life",itemAtlasName=string.Empty,itemPrice=25,addNum=5,category=BuyDiamondWindow.Category.LifeUp},
		new Item(){title="489",text="490",itemSpriteName="sword",itemAtlasName=string.Empty,itemPrice=21,addNum=3,category=BuyDiamondWindow.Category.Hammer},
		new Item(){title="491",text="492",itemSpriteName="block_19_1",itemAtlasName=string.Empty,itemPrice=18,addNum=3,category=BuyDiamondWindow.Category.Rainbow},
		new Item(){title="493",text="494",itemSpriteName="add_life",itemAtlasName=string.Empty,itemPrice=150,addNum=3,category=BuyDiamondWindow.Category.LifeLimitPlus},
		new Item(){title="495",text="496",itemSpriteName="block_21_1",itemAtlasName=string.Empty,itemPrice=15,addNum=3,category=BuyDiamondWindow.Category.Slow},
		new Item(){title="497",text="498",itemSpriteName="block_16_1",itemAtlasName=string.Empty,itemPrice=15,addNum=3,category=BuyDiamondWindow.Category.Bomb},
		new Item(){title="499",text="500",itemSpriteName="block_14_1",itemAtlasName=string.Empty,itemPrice=15,addNum=3,category=BuyDiamondWindow.Category.Cross},

		new Item(){title="501",text="502",itemSpriteName="frame_6_lock",itemAtlasName=string.Empty,itemPrice=10,addNum=1,category=BuyDiamondWindow.Category.StageUnlock},
		new Item(){title="503",text="504",itemSpriteName="continue_event",itemAtlasName=string.Empty,itemPrice=25,addNum=1,category=BuyDiamondWindow.Category.EventContinueTicket}, // イベントプレイ
		new Item(){title="505",text="506",itemSpriteName="sword",itemAtlasName=string.Empty,itemPrice=20,addNum=1,category=BuyDiamondWindow.Category.Hammer},
		new Item(){title="507",text="508",itemSpriteName="block_19_1",itemAtlasName=string.Empty,itemPrice=13,addNum=1,category=BuyDiamondWindow.Category.Rainbow},
		new Item(){title="509",text="510",itemSpriteName="block_21_1",itemAtlasName=string.Empty,itemPrice=5,addNum=1,category=BuyDiamondWindow.Category.Slow},
		new Item(){title="511",text="512",itemSpriteName="block_16_1",itemAtlasName=string.Empty,itemPrice=10,addNum=1,category=BuyDiamondWindow.Category.Bomb},
		new Item(){title="513",text="514",itemSpriteName="block_14_1",itemAtlasName=string.Empty,itemPrice=10,addNum=1,category=BuyDiamondWindow.Category.Cross},
		new Item(){title="515",text="516",itemSpriteName=string.Empty,itemAtlasName=string.Empty,itemPrice=6,addNum=1,category=BuyDiamondWindow.Category.MovePlus},
		new Item(){title="517",text="518",itemSpriteName="shuffle",itemAtlasName=string.Empty,itemPrice=13,addNum=1,category=BuyDiamondWindow.Category.Shuffle},
		new Item(){title="519",text="520",itemSpriteName="cat_face",itemAtlasName=string.Empty,itemPrice=10,addNum=1,category=BuyDiamondWindow.Category.Skill},
		new Item(){title="521",text="522",itemSpriteName="ham_level_star",itemAtlasName=string.Empty,itemPrice=8,category=BuyDiamondWindow.Category.TrainingStamina},
		new Item(){title="523",text="524",itemSpriteName="c_roulette_icon",itemAtlasName="Item",currency=CurrencyType.Coin,itemPrice=CollectionRoulette.RoulettePrice,category=BuyDiamondWindow.Category.CollectionGacha},
		new Item(){title=string.Empty,text="525",itemSpriteName="c_roulette_icon",itemAtlasName="Item",itemPrice=8,category=BuyDiamondWindow.Category.DressUpGacha},
		new Item(){title=string.Empty,text="526",itemSpriteName="life",itemAtlasName=string.Empty,itemPrice=30,addNum=3600,category=BuyDiamondWindow.Category.StageFree},
		new Item(){title=string.Empty,text="527",itemSpriteName="ham_level_star",itemAtlasName=string.Empty,itemPrice=30,addNum=120,category=BuyDiamondWindow.Category.StrokeFree},
		new Item(){title=string.Empty,text=string.Empty,itemSpriteName=string.Empty,itemAtlasName=string.Empty,currency=CurrencyType.Coin,itemPrice=100,addNum=1,category=BuyDiamondWindow.Category.WheelGame},
		new Item(){title=string.Empty,text=string.Empty,itemSpriteName=string.Empty,itemAtlasName=string.Empty,currency=CurrencyType.Coin,itemPrice=300,addNum=2,category=BuyDiamondWindow.Category.WheelGame},
		new Item(){title=string.Empty,text=string.Empty,itemSpriteName=string.Empty,itemAtlasName=string.Empty,currency=CurrencyType.Coin,itemPrice=500,addNum=3,category=BuyDiamondWindow.Category.WheelGame},
		new Item(){title=string.Empty,text="528",itemSpriteName=string.Empty,itemAtlasName=string.Empty,currency=CurrencyType.Coin,itemPrice=50,addNum=1,category=BuyDiamondWindow.Category.WheelGameReStartOne},
		new Item(){title=string.Empty,text="529",itemSpriteName=string.Empty,itemAtlasName=string.Empty,currency=CurrencyType.Coin,itemPrice=50,addNum=1,category=BuyDiamondWindow.Category.WheelGameSlow},
		new Item(){title="530",text="531",itemSpriteName="ribbon",itemAtlasName="Animetion",itemPrice=10,addNum=1,category=BuyDiamondWindow.Category.DressCapacity},
		new Item(){title="532",text="533",itemSpriteName="syringe",itemAtlasName="Item",currency=CurrencyType.Coin,itemPrice=3,addNum=1,category=BuyDiamondWindow.Category.DiseaseMedicine},
		new Item(){title=string.Empty,text=string.Empty,itemSpriteName=string.Empty,itemAtlasName=string.Empty,itemPrice=10,addNum=1,category=BuyDiamondWindow.Category.GuildCreate},
		new Item(){title=string.Empty,text=string.Empty,itemSpriteName=string.Empty,itemAtlasName=string.Empty,currency=CurrencyType.Coin,itemPrice=100,addNum=1,category=BuyDiamondWindow.Category.Recipe},
		new Item(){title=string.Empty,text=string.Empty,itemSpriteName=string.Empty,itemAtlasName=string.Empty,currency=CurrencyType.Coin,itemPrice=50000,addNum=1,category=BuyDiamondWindow.Category.Extension},
		new Item(){title=string.Empty,text=string.Empty,itemSpriteName=string.Empty,itemAtlasName=string.Empty,itemPrice=120,addNum=1,category=BuyDiamondWindow.Category.CityAnimalCapacity},
		new Item(){title="534",text="535",itemSpriteName="cat_face",itemAtlasName=string.Empty,itemPrice=10,addNum=1,category=BuyDiamondWindow.Category.CatCapacity},
		new Item(){title="534",text="535",itemSpriteName="cat_face",itemAtlasName=string.Empty,itemPrice=15,addNum=1,category=BuyDiamondWindow.Category.CatCapacity},
		new Item(){title="534",text="535",itemSpriteName="cat_face",itemAtlasName=string.Empty,itemPrice=20,addNum=1,category=BuyDiamondWindow.Category.CatCapacity},
		new Item(){title="534",text="535",itemSpriteName="cat_face",itemAtlasName=string.Empty,itemPrice=25,addNum=1,category=BuyDiamondWindow.Category.CatCapacity},
		new Item(){title="534",text="535",itemSpriteName="cat_face",itemAtlasName=string.Empty,itemPrice=30,addNum=1,category=BuyDiamondWindow.Category.CatCapacity},
		new Item(){title="534",text="535",itemSpriteName="cat_face",itemAtlasName=string.Empty,itemPrice=40,addNum=1,category=BuyDiamondWindow.Category.CatCapacity},
		new Item(){title="534",text="535",itemSpriteName="cat_face",itemAtlasName=string.Empty,itemPrice=60,addNum=1,category=BuyDiamondWindow.Category.CatCapacity},
		new Item(){title="534",text="535",itemSpriteName="cat_face",itemAtlasName=string.Empty,itemPrice=90,addNum=1,category=BuyDiamondWindow.Category.CatCapacity},
		new Item(){title="534",text="535",itemSpriteName="cat_face",itemAtlasName=string.Empty,itemPrice=130,addNum=1,category=BuyDiamondWindow.Category.CatCapacity},
		new Item(){title="534",text="535",itemSpriteName="cat_face",itemAtlasName=string.Empty,itemPrice=180,addNum=1,category=BuyDiamondWindow.Category.CatCapacity},
		new Item(){title="534",text="535",itemSpriteName="cat_face",itemAtlasName=string.Empty,itemPrice=240,addNum=1,category=BuyDiamondWindow.Category.CatCapacity},
		new Item(){title="536",text="537",itemSpriteName="cat_face",itemAtlasName=string.Empty,itemPrice=10,addNum=5,category=BuyDiamondWindow.Category.BabyCatCapacity},
		new Item(){title="538",text="539",itemSpriteName="cat_face",itemAtlasName=string.Empty,itemPrice=10,category=BuyDiamondWindow.Category.CouplingShortening},

		new Item(){title="Hamster16",text="Hamster16",itemSpriteName=string.Empty,itemAtlasName=string.Empty,itemPrice=20,addNum=16,unlockLevel=10,category=BuyDiamondWindow.Category.Cat},
		new Item(){title="Hamster33",text="Hamster33",itemSpriteName=string.Empty,itemAtlasName=string.Empty,itemPrice=20,addNum=33,unlockTrainingLevel=10,category=BuyDiamondWindow.Category.Cat},
		new Item(){title="Hamster17",text="Hamster17",itemSpriteName=string.Empty,itemAtlasName=string.Empty,itemPrice=20,addNum=17,unlockLevel=15,category=BuyDiamondWindow.Category.Cat},
		new Item(){title="Hamster34",text="Hamster34",itemSpriteName=string.Empty,itemAtlasName=string.Empty,itemPrice=20,addNum=34,unlockTrainingLevel=20,category=BuyDiamondWindow.Category.Cat},
		new Item(){title="Hamster18",text="Hamster18",itemSpriteName=string.Empty,itemAtlasName=string.Empty,itemPrice=20,addNum=18,unlockLevel=20,category=BuyDiamondWindow.Category.Cat},
		new Item(){title="Hamster35",text="Hamster35",itemSpriteName=string.Empty,itemAtlasName=string.Empty,itemPrice=20,addNum=35,unlockTrainingLevel=30,category=BuyDiamondWindow.Category.Cat},
		new Item(){title="Hamster19",text="Hamster19",itemSpriteName=string.Empty,itemAtlasName=string.Empty,itemPrice=20,addNum=19,unlockLevel=25,category=BuyDiamondWindow.Category.Cat},
		new Item(){title="Hamster36",text="Hamster36",itemSpriteName=string.Empty,itemAtlasName=string.Empty,itemPrice=20,addNum=36,unlockTrainingLevel=40,category=BuyDiamondWindow.Category.Cat},
		new Item(){title="Hamster47",text="Hamster47",itemSpriteName=string.Empty,itemAtlasName=string.Empty,itemPrice=20,addNum=47,unlockLevel=35,category=BuyDiamondWindow.Category.Cat},
		new Item(){title="Hamster48",text="Hamster48",itemSpriteName=string.Empty,itemAtlasName=string.Empty,itemPrice=20,addNum=48,unlockLevel=50,category=BuyDiamondWindow.Category.Cat},
		new Item(){title="Hamster49",text="Hamster49",itemSpriteName=string.Empty,itemAtlasName=string.Empty,itemPrice=20,addNum=49,unlockTrainingLevel=60,category=BuyDiamondWindow.Category.Cat},

		new Item(){title=string.Empty,text="Bed1",itemSpriteName="shop_icon_bed_1",itemAtlasName="Shop",currency=CurrencyType.Coin,itemPrice=100,addNum=1,category=BuyDiamondWindow.Category.Building},
		new Item(){title=string.Empty,text="Bowl1",itemSpriteName="shop_icon_bowl_1",itemAtlasName="Shop",currency=CurrencyType.Coin,addNum=1,category=BuyDiamondWindow.Category.Restaurant},
		new Item(){title=string.Empty,text="Pool1",itemSpriteName="shop_icon_pool_1",itemAtlasName="Shop",currency=CurrencyType.Coin,itemPrice=200,addNum=1,category=BuyDiamondWindow.Category.Tree},
		new Item(){title=string.Empty,text="Ground1",itemSpriteName="shop_icon_flooring_1",itemAtlasName="Shop",currency=CurrencyType.Coin,addNum=1,category=BuyDiamondWindow.Category.Post},
		new Item(){title=string.Empty,text="Food1",itemSpriteName="shop_icon_food_1",itemAtlasName="Shop",currency=CurrencyType.Coin,addNum=1,category=BuyDiamondWindow.Category.Food},
		new Item(){title=string.Empty,text="BackGround1",itemSpriteName="shop_icon_back_ground_1",itemAtlasName="Shop",currency=CurrencyType.Coin,addNum=1,category=BuyDiamondWindow.Category.Shop},
		new Item(){title=string.Empty,text="Fence1",itemSpriteName="shop_icon_fence_1",itemAtlasName="Shop",currency=CurrencyType.Coin,addNum=1,category=BuyDiamondWindow.Category.Order},
		new Item(){title=string.Empty,text="Decoration1",itemSpriteName="shop_icon_decoration_1",itemAtlasName="Shop",currency=CurrencyType.Coin,itemPrice=100,addNum=1,category=BuyDiamondWindow.Category.Decoration},
		new Item(){title=string.Empty,text="Wheel1",itemSpriteName="shop_icon_wheel_1",itemAtlasName="Shop",currency=CurrencyType.Coin,itemPrice=150,addNum=1,category=BuyDiamondWindow.Category.Wheel},
		new Item(){title=string.Empty,text="Hurdle1",itemSpriteName="shop_icon_hurdle_1",itemAtlasName="Shop",currency=CurrencyType.Coin,itemPrice=1200,addNum=1,category=BuyDiamondWindow.Category.Hurdle},
		new Item(){title=string.Empty,text="Crop",itemSpriteName=string.Empty,itemAtlasName=string.Empty,currency=CurrencyType.Coin,itemPrice=100,addNum=1,category=BuyDiamondWindow.Category.Crop},
		new Item(){title=string.Empty,text="Slide1",itemSpriteName="shop_icon_attraction_1",itemAtlasName="Shop",currency=CurrencyType.Coin,itemPrice=2400,addNum=1,category=BuyDiamondWindow.Category.Slide},
		new Item(){title=string.Empty,text="Swing1",itemSpriteName="shop_icon_swing_1",itemAtlasName="Shop",currency=CurrencyType.Coin,itemPrice=1500,addNum=1,category=BuyDiamondWindow.Category.Swing},

		new Item(){title="MAX",text="ダミー",itemSpriteName="diamond",itemAtlasName=string.Empty,itemPrice=100,addNum=1,category=BuyDiamondWindow.Category.None},
	};

	/// <summary>
	/// Gates OnClick only; OpenBuyWindow can still be called directly while this is false.
	/// </summary>
	public bool onClickFlag = true;

	public bool stageFreeFlag;
	public bool strokeFreeFlag;
	void Start ()
	{
	}

	/// <summary>
	/// Rewrites the price label and currency icon every frame from itemList, so a price or currency
	/// changed through UpdatePrice appears without any extra refresh call. Either reference may be
	/// left unassigned.
	/// </summary>
	void Update()
	{
		if(priceLabel != null)
		{
			priceLabel.text = string.Empty + GetPrice(itemType);
		}
		if(currencySprite != null)
		{
			currencySprite.spriteName = GetCurrencyTypeSpriteName(itemType);
		}
	}

	/// <summary>
	/// Invoked by the UI event system when the button is clicked.
	/// </summary>
	void OnClick()
	{
		if(onClickFlag)
		{
			OpenBuyWindow();
		}
	}

	/// <summary>
	/// Configures the shared window for this button's item, then either shows it or starts buying
	/// at once. The window's success list is cleared first, so callbacks left by a previously
	/// opened button do not run for this purchase. This button's BuySccessItem goes in first,
	/// followed by each non-null entry of this button's own buySccessMethodList.
	/// </summary>
	public void OpenBuyWindow()
	{
		int itemNo = (int)itemType;
		buyDiamondWindow.itemType = itemType;
		buyDiamondWindow.buySccessMethodList.Clear();
		buyDiamondWindow.buySccessMethodList.Add(new CallMethod(gameObject, "BuySccessItem", string.Empty));

		for(int i=0;i<this.buySccessMethodList.Count;i++)
		{
			if(this.buySccessMethodList[i] == null)
			{
				continue;
			}
			buyDiamondWindow.buySccessMethodList.Add(this.buySccessMethodList[i]);
		}

		// SetAtlas runs before the sprite name is assigned, so the name is applied to the atlas
		// chosen for this row. SetAtlas returns without change when itemSprite is null.
		SetAtlas(itemList[itemNo], buyDiamondWindow.itemSprite);
		buyDiamondWindow.titleText = LocalizationCustom.Get(itemList[itemNo].title, LocalizationCustom.LocalizeType.Normal);
		if(buyDiamondWindow.itemSprite != null)
		{
			buyDiamondWindow.itemSprite.spriteName = itemList[itemNo].itemSpriteName;
		}
		if(buyDiamondWindow.textText != null){
			buyDiamondWindow.textText = LocalizationCustom.Get(itemList[itemNo].text, LocalizationCustom.LocalizeType.Normal);
		}
		// Price and currency are copied at open time, so a later UpdatePrice does not change a
		// window that is already open.
		buyDiamondWindow.itemPrise = itemList[itemNo].itemPrice;
		buyDiamondWindow.directFlag = directFlag;
		buyDiamondWindow.stageFreeFlag = stageFreeFlag;
		buyDiamondWindow.strokeFreeFlag = strokeFreeFlag;

		buyDiamondWindow.currency = itemList[itemNo].currency;

		// Sale state is decided by DiamondShop for the button's ItemType and is only passed to the
		// window here.
		buyDiamondWindow.saleFlag = DiamondShop.CheckSale(itemType);

		if(immediateFlag)
		{
			buyDiamondWindow.BuyStart(); 
		}
		else
		{
			buyDiamondWindow.Open();
		}
	}

	/// <summary>
	/// Chooses the atlas for an item's sprite. The three named atlases are checked first; Cat rows
	/// then use the atlas CatAtlasList.GetAtlas returns for addNum, and anything else falls back to
	/// normalSprite's atlas. Example: the Hamster16 row has an empty atlas name and category Cat,
	/// so GetAtlas(16) is used, and if that returns null the sprite keeps the atlas it already had.
	/// </summary>
	public static void SetAtlas(Item item, UISprite sprite)
	{
		if(sprite == null)
		{
			return;
		}

		// The names must match the itemAtlasName strings in itemList exactly, including
		// "Animetion".
		if(item.itemAtlasName == "Shop")
		{
			sprite.atlas = MainManager.instance.catAtlasList.shopAtlas;
		}
		else if(item.itemAtlasName == "Item")
		{
			sprite.atlas = MainManager.instance.catAtlasList.itemAtlas;
		}
		else if(item.itemAtlasName == "Animetion")
		{
			sprite.atlas = MainManager.instance.catAtlasList.animetionAtlas;
		}
		else if(item.category == BuyDiamondWindow.Category.Cat)
		{
			UIAtlas atlas = MainManager.instance.catAtlasList.GetAtlas(item.addNum);
			if(atlas != null)
			{
				sprite.atlas = atlas;
			}
		}
		else
		{
			sprite.atlas = MainManager.instance.catAtlasList.normalSprite.atlas;
		}
	}

	/// <summary>
	/// Success callback that OpenBuyWindow registers by its name as a string, so renaming it breaks
	/// the callback. It credits the button's item and then saves SaveData.
	/// </summary>
	public void BuySccessItem()
	{
		BuySccessItem(itemType);
		SaveData.instance.Save();
	}

	/// <summary>
	/// Credits one purchase of itemType and reports it. AddItem's return value is taken as the new
	/// total, and the total minus addNum as the previous amount. Example: buying LifeUp with
	/// chancePoint at 2 credits 5, so the report carries 5, 2 and 7. With 100 diamonds left after a
	/// price of 25, it reports 125 as the balance before and 100 after, which treats the price as
	/// already deducted.
	/// </summary>
	public void BuySccessItem(ItemType itemType)
	{
		int itemNo = (int)itemType;

		int itemTotal = AddItem(itemList[itemNo].category, itemList[itemNo].addNum);

		/// ユーザーアイテムデータ送信
		int balance = itemList[itemNo].currency == CurrencyType.Diamond ? SaveData.instance.data.diamondPoint : SaveData.instance.data.coinNum;
		int itemKind = itemList[itemNo].currency == CurrencyType.Diamond ? (int)BuyDiamondWindow.ItemId.Buy : (int)BuyDiamondWindow.ItemId.BuyCoin;
		// The reported category comes from GetItemType. A ContinueTicket bought during an event is
		// therefore reported with EventContinueTicket's category, while AddItem above credited the
		// row's own category.
		int category = (int)itemList[(int)GetItemType(itemType)].category;

		//ガチャ使用関連支払い　期間限定ガチャ券消費
		int state = 0;
		if(itemType == ItemType.CollectionGacha)
		{
			if(GachaTest.TicketUseCollection)
			{
				state = 1;
			}
		}
		else if(itemType == ItemType.DressUpGacha)
		{
			if(GachaTest.TicketUseDress)
			{
				state = 1;
			}
		}
		else if(itemType == ItemType.TrainingStamina && DiamondShop.GetHeartTypeItemGetFlag(DiamondShop.HeartType.Stamina))
		{
			DiamondShop.SetHeartTypeItemGetFlag(DiamondShop.HeartType.Stamina, false);
			state = 1;
			TrainingLevelManager.Video = true;
		}
		else if(itemType == ItemType.DiseaseMedicine && DiamondShop.GetHeartTypeItemGetFlag(DiamondShop.HeartType.Disease))
		{
			DiamondShop.SetHeartTypeItemGetFlag(DiamondShop.HeartType.Disease, false);
			state = 1;
		}

		// StagePlayUnlock and CouplingShortening are not reported here, because AddItem's
		// StageUnlock case and BuySuccessCoupling each send their own SendUserItemsData with
		// different fields.
		if(itemType != BuyDiamondButton.ItemType.StagePlayUnlock)
		{
			if(itemType != BuyDiamondButton.ItemType.CouplingShortening)
			{
				BuyDiamondWindow.SendUserItemsData(category, itemKind, state, itemList[itemNo].addNum, itemTotal-itemList[itemNo].addNum, itemTotal, itemList[itemNo].itemPrice, balance+itemList[itemNo].itemPrice, balance);
			}
		}

		// Only LifeUp raises Heart.BuyHeartAnimeFlag; LifeLimitPlus also raises chancePoint but
		// does not set it.
		if(itemType == BuyDiamondButton.ItemType.LifeUp)
		{
			Heart.BuyHeartAnimeFlag = true;
		}
	}

	/// <summary>
	/// Maps ContinueTicket to EventContinueTicket when an endless event, an event ticket or the
	/// Event1 world mode is active. Every other type, and ContinueTicket outside those states, is
	/// returned unchanged. The result is used only to pick the reported category.
	/// </summary>
	BuyDiamondButton.ItemType GetItemType(BuyDiamondButton.ItemType itemType)
	{
		if(itemType == ItemType.ContinueTicket)
		{
			if(StageData.EndlessEventFlag || StageData.EventTicketFlag || WorldManager.worldMode == WorldManager.Mode.Event1)
			{
				return ItemType.EventContinueTicket;
			}
		}
		return itemType;
	}

	/// <summary>
	/// Reports a coupling-time purchase, sending the catNo values of the first two coupling cats in
	/// the before and after slots, or -1 for both when fewer than two are listed. It then resets
	/// the coupling timer through InitCouplingCat with SaveData.CouplingTime. The report always
	/// uses the diamond balance and ItemId.Buy, whatever the row's currency.
	/// </summary>
	void BuySuccessCoupling(int itemNo)
	{
		int catNo1 = -1;
		int catNo2 = -1;
		if(SaveData.instance.couplingCatList != null && 2 <= SaveData.instance.couplingCatList.Count)
		{
			catNo1 = SaveData.instance.couplingCatList[0].catNo;
			catNo2 = SaveData.instance.couplingCatList[1].catNo;
		}

		BuyDiamondWindow.SendUserItemsData((int)itemList[itemNo].category, (int)BuyDiamondWindow.ItemId.Buy, 0, itemList[itemNo].addNum, catNo1, catNo2, itemList[itemNo].itemPrice, SaveData.instance.data.diamondPoint+itemList[itemNo].itemPrice, SaveData.instance.data.diamondPoint);

		SaveData.instance.InitCouplingCat(SaveData.CouplingTime, true);
	}

	/// <summary>
	/// Reports a skill cool-time purchase or grant and, when reset is true, reduces the cat's skill
	/// cool time by skill.time times 60. The price is the table price only for ItemId.Buy and 0 for
	/// any other itemId, in which case the reported balance before equals the balance after.
	/// Example: skill.time 30 gives addNum 1800, and the cool time sent is read before the
	/// reduction runs.
	/// </summary>
	public void BuySuccessSkill(Mst_Skill skill, Tbl_User_Item item, int stateNo, bool reset, BuyDiamondWindow.ItemId itemId)
	{
		int addNum = skill.time * 60;

		int price = itemId == BuyDiamondWindow.ItemId.Buy ? itemList[(int)itemType].itemPrice : 0;
		BuyDiamondWindow.SendUserItemsData((int)itemList[(int)itemType].category, (int)itemId, stateNo, skill.id, (int)SaveData.instance.GetSkillCoolTime(item.item_id, item.state03), addNum, price, SaveData.instance.data.diamondPoint + price, SaveData.instance.data.diamondPoint);

		if(reset)
		{
			SaveData.instance.MinusSkillCoolTimeCat(addNum, true, item.item_id, item.state03);
		}
	}

	/// アイテム追加
	public int AddItem(BuyDiamondWindow.Category category, int addNum, bool getOnly = false, bool reloadScene = false, int foodNum = 1)
	{

		// Credits addNum units of a category and returns the resulting total. It returns -1 for
		// CouplingShortening, TrainingStamina, Collection, StageUnlock, an unmatched category or a
		// missing coin pack. Counter categories add to a SaveData field and return it, while
		// StageFree and StrokeFree overwrite their timer instead of adding. Food returns foodNum,
		// and the Cat and shop categories return InsertDataItem's result. getOnly and reloadScene
		// affect only the database case, and foodNum only the Food case.
		switch(category)
		{
		case BuyDiamondWindow.Category.ContinueTicket:
			SaveData.instance.data.continuePoint += addNum;
				return SaveData.instance.data.continuePoint;

		case BuyDiamondWindow.Category.EventContinueTicket:
			SaveData.instance.data.eventContinueTicket += addNum;
				return SaveData.instance.data.eventContinueTicket;

		case BuyDiamondWindow.Category.LifeUp:
			SaveData.instance.data.chancePoint += addNum;
				return SaveData.instance.data.chancePoint;

		case BuyDiamondWindow.Category.Hammer:
			SaveData.instance.data.hammerPoint += addNum;
				return SaveData.instance.data.hammerPoint;

		case BuyDiamondWindow.Category.Rainbow:
			SaveData.instance.data.rainbowPoint += addNum;
				return SaveData.instance.data.rainbowPoint;

		// Raises both the bonus maximum and the current lives by addNum and returns addChance.
		// Example: buying 3 with chancePoint 4 and addChance 0 leaves chancePoint 7 and addChance
		// 3.
		case BuyDiamondWindow.Category.LifeLimitPlus:
			SaveData.instance.data.addChance += addNum;
			SaveData.instance.data.chancePoint += addNum;
			return SaveData.instance.data.addChance;

		case BuyDiamondWindow.Category.Slow:
			SaveData.instance.data.slowPoint += addNum;
				return SaveData.instance.data.slowPoint;

		case BuyDiamondWindow.Category.Bomb:
			SaveData.instance.data.bombPoint += addNum;
				return SaveData.instance.data.bombPoint;

		case BuyDiamondWindow.Category.Cross:
			SaveData.instance.data.crossPoint += addNum;
				return SaveData.instance.data.crossPoint;

		case BuyDiamondWindow.Category.MovePlus:
			SaveData.instance.data.movePlus += addNum;
				return SaveData.instance.data.movePlus;

		case BuyDiamondWindow.Category.Shuffle:
			SaveData.instance.data.shuffleNum += addNum;
				return SaveData.instance.data.shuffleNum;

			// Looks up the row through the button's own itemType, not the category argument, and
			// sets couplingFree only after the report has been sent.
			case BuyDiamondWindow.Category.CouplingShortening:
			BuySuccessCoupling((int)itemType);
			SaveData.instance.data.couplingFree = 1;
				return -1;

			// No counter changes for TrainingStamina, but BuySccessItem still goes on to report
			// it, with -1 as the total.
			case BuyDiamondWindow.Category.TrainingStamina:
				return -1;

			case BuyDiamondWindow.Category.Collection:
				return -1;

		case BuyDiamondWindow.Category.CatCapacity:
			SaveData.instance.data.catCapacityCurrent += addNum;
				return SaveData.instance.data.catCapacityCurrent;

		case BuyDiamondWindow.Category.BabyCatCapacity:
			SaveData.instance.data.babyCatCapacityCurrent += addNum;
				return SaveData.instance.data.babyCatCapacityCurrent;

			// The Cat and shop categories become database records instead of counters.
			case BuyDiamondWindow.Category.Cat:
			case BuyDiamondWindow.Category.Building:
			case BuyDiamondWindow.Category.Restaurant:
			case BuyDiamondWindow.Category.Tree:
			case BuyDiamondWindow.Category.Post:
			case BuyDiamondWindow.Category.Crop:
			case BuyDiamondWindow.Category.Shop:
			case BuyDiamondWindow.Category.Order:
			case BuyDiamondWindow.Category.Hurdle:
			case BuyDiamondWindow.Category.Decoration:
			case BuyDiamondWindow.Category.Wheel:
			case BuyDiamondWindow.Category.Slide:
			case BuyDiamondWindow.Category.Swing:

			// CategoryType is the Category value's offset from Cat plus one, so Cat maps to
			// CategoryType 1 and each later category one higher; this depends on the order of both
			// enums. Cat records get the UseFlagType value -1, and the others get Cage.
			ORMAccess.CategoryType categoryType = (ORMAccess.CategoryType)((int)category - (int)BuyDiamondWindow.Category.Cat + 1);
			ORMAccess.UseFlagType useFlagType = category == BuyDiamondWindow.Category.Cat ? (ORMAccess.UseFlagType)(-1) : ORMAccess.UseFlagType.Cage;
			int identityNo = MainManager.instance.GetIdentityNo(categoryType, addNum);
			int timer = SaveData.instance.GetBuildingTime(category, addNum);
			// Crop, and any non-Cat item whose building time is zero or less, is stored as Cage1
			// instead; for example, a shop item with GetBuildingTime 0.
			if(category == BuyDiamondWindow.Category.Crop || (category != BuyDiamondWindow.Category.Cat && timer <= 0))
			{
				useFlagType = ORMAccess.UseFlagType.Cage1;
			}

			// getOnly overrides both choices: the record is flagged Get and its timer comes from
			// GetCreateTime.
			if(getOnly)
			{
				useFlagType = ORMAccess.UseFlagType.Get;
				timer = SaveData.instance.GetCreateTime(category, addNum);
			}

			// Only Cat purchases reload the current scene, and the load is requested before the
			// record is inserted.
			if(reloadScene)
			{
				if(category == BuyDiamondWindow.Category.Cat)
				{
					SceneManager2.instance.Load(Application.loadedLevelName);
				}
			}

			// The same timer is passed for two arguments, and the insert's return value is handed
			// back as the total.
			return SaveData.instance.oRMAccess.InsertDataItem(categoryType, addNum, 0, 0, identityNo, 0, 0, timer, timer, 0, 0, 0, useFlagType);


				
			// Food is added through AddItemCity with foodNum as the amount, and foodNum is
			// returned in place of a stock count.
			case BuyDiamondWindow.Category.Food:
			SaveData.instance.AddItemCity(ORMAccessMst.MstItemCategory.food, addNum, foodNum, true);
				return foodNum;

			// Reports the unlock with the current and the raised playLockStage before
			// AddPlayLockStage changes it, then returns -1. unlockNum is 15, or 25 when
			// playLockStage is 35; for example, at 20 the report shows 20 to 35. Only the reported
			// figures use unlockNum, and AddPlayLockStage makes the stage change.
			case BuyDiamondWindow.Category.StageUnlock:
			int unlockNum = 15;
			if(SaveData.instance.data.playLockStage == 35)
				{
				unlockNum = 25;
				}
				BuyDiamondWindow.SendUserItemsData((int)itemList[(int)itemType].category, (int)BuyDiamondWindow.ItemId.Buy, 0, unlockNum, SaveData.instance.data.playLockStage, SaveData.instance.data.playLockStage + unlockNum, itemList[(int)itemType].itemPrice, SaveData.instance.data.diamondPoint+itemList[(int)itemType].itemPrice, SaveData.instance.data.diamondPoint);
				SaveData.instance.AddPlayLockStage(SaveData.PlayUnlockType.Diamond);
				return -1;

			// Lives are raised to at least 5, and the free timer is set to addNum, replacing any
			// remaining time; the table row sets 3600.
			case BuyDiamondWindow.Category.StageFree:
			if(SaveData.instance.data.chancePoint < 5)
			{
				SaveData.instance.data.chancePoint = 5;
			}
			SaveData.instance.data.stageFreeTimer = addNum;
			return addNum;

			// The timer is replaced, not extended; the table row sets 120.
			case BuyDiamondWindow.Category.StrokeFree:
			SaveData.instance.data.strokeFreeTimer = addNum;
			return addNum;

			case BuyDiamondWindow.Category.WheelGameReStartOne:
			SaveData.instance.data.wheelGameReStartOne += addNum;
			return SaveData.instance.data.wheelGameReStartOne;

			case BuyDiamondWindow.Category.WheelGameSlow:
			SaveData.instance.data.wheelGameSlow += addNum;
			return SaveData.instance.data.wheelGameSlow;

			case BuyDiamondWindow.Category.DressCapacity:
			SaveData.instance.data.dressCapacity += addNum;
			return SaveData.instance.data.dressCapacity;

			// CollectionGachaTicket and DressGachaTicket have no row in itemList, so they arrive
			// only through direct AddItem calls.
			case BuyDiamondWindow.Category.CollectionGachaTicket:
			SaveData.instance.data.collectionGachaTicket += addNum;
			return SaveData.instance.data.collectionGachaTicket;

			case BuyDiamondWindow.Category.DressGachaTicket:
			SaveData.instance.data.dressGachaTicket += addNum;
			return SaveData.instance.data.dressGachaTicket;

		// Returns the recipe count read back after adding, not addNum.
		case BuyDiamondWindow.Category.Recipe:
			SaveData.instance.AddItemCityNew(ORMAccessMst.MstItemCategory.recipe, addNum);
				return SaveData.instance.GetItemCityNum(ORMAccessMst.MstItemCategory.recipe, addNum);

		case BuyDiamondWindow.Category.Extension:
			SaveData.instance.data.extension += addNum;
				return SaveData.instance.data.extension;

		// Also advances the AddSpace order progress by 1 on each purchase, independent of addNum.
		case BuyDiamondWindow.Category.CityAnimalCapacity:
			OrderManager.OrderAddProgress(OrderManager.OrderType.AddSpace, 0, 1, false);
			SaveData.instance.data.catCapacityBuy += addNum;
				return SaveData.instance.data.catCapacityBuy;

		case BuyDiamondWindow.Category.Diamond:
			SaveData.instance.data.diamondPoint += addNum;
			return SaveData.instance.data.diamondPoint;

		case BuyDiamondWindow.Category.Coin:
			SaveData.instance.data.coinNum += addNum;
			return SaveData.instance.data.coinNum;

		case BuyDiamondWindow.Category.CoinPack1:
		case BuyDiamondWindow.Category.CoinPack2:
		case BuyDiamondWindow.Category.CoinPack3:
		case BuyDiamondWindow.Category.CoinPack4:
		case BuyDiamondWindow.Category.CoinPack5:
		case BuyDiamondWindow.Category.CoinPack6:
			// The pack index is the category value minus CoinPack1's, so pack 1 reads row 0.
			int packIndex = (int)category - (int)BuyDiamondWindow.Category.CoinPack1;
			// When the coin pack list is missing or shorter than the index requires, nothing is
			// credited and -1 is returned; for example, CoinPack3 needs at least three entries.
			if(CoinShop.coinInfoList != null && CoinShop.coinInfoList.Count > packIndex)
			{
				SaveData.instance.data.coinNum += CoinShop.coinInfoList[packIndex].num;
				return SaveData.instance.data.coinNum;
			}
			return -1;
		}
		return -1;
	}

	/// <summary>
	/// Returns the owned count for the listed battle items and tickets; any other type, including
	/// the One variants, MovePlus and Shuffle, returns -1. LifeLimitPlus returns addChance plus 5,
	/// for example 8 when addChance is 3.
	/// </summary>
	public static int GetItemPossession(ItemType itemType)
	{
		switch(itemType)
		{
		case BuyDiamondButton.ItemType.Bomb:
			return SaveData.instance.data.bombPoint;

		case BuyDiamondButton.ItemType.ContinueTicket:
			return SaveData.instance.data.continuePoint;

		case BuyDiamondButton.ItemType.EventContinueTicket:
			return SaveData.instance.data.eventContinueTicket;

		case BuyDiamondButton.ItemType.Cross:
			return SaveData.instance.data.crossPoint;

		case BuyDiamondButton.ItemType.Hammer:
			return SaveData.instance.data.hammerPoint;

		case BuyDiamondButton.ItemType.LifeLimitPlus:
			return SaveData.instance.data.addChance + 5;

		case BuyDiamondButton.ItemType.LifeUp:
			return SaveData.instance.data.chancePoint;

		case BuyDiamondButton.ItemType.Rainbow:
			return SaveData.instance.data.rainbowPoint;

		case BuyDiamondButton.ItemType.Slow:
			return SaveData.instance.data.slowPoint;
		}

		return -1;
	}

	/// <summary>
	/// Builds the price button caption from the price and four localized strings. The currency word
	/// follows the currency argument, not the row's own currency, so callers must pass a matching
	/// value.
	/// </summary>
	public static string GetPriceButtonText(ItemType itemType, CurrencyType currency)
	{
		string currencyString = 
			currency == CurrencyType.Coin
				? LocalizationCustom.Get("85", LocalizationCustom.LocalizeType.Button)
				: LocalizationCustom.Get("49", LocalizationCustom.LocalizeType.Button);

		return "" + GetPrice(itemType) + LocalizationCustom.Get("363", LocalizationCustom.LocalizeType.Button) +
		    currencyString + 
		    LocalizationCustom.Get("644", LocalizationCustom.LocalizeType.Button);
	}

	/// <summary>
	/// Reads the current price, including any UpdatePrice change; an itemType outside the list
	/// range makes the List indexer throw.
	/// </summary>
	public static int GetPrice(ItemType itemType)
	{
		return itemList[(int)itemType].itemPrice;
	}

	public static string GetDescriptionText(ItemType itemType)
	{
		return LocalizationCustom.Get(itemList[(int)itemType].text, LocalizationCustom.LocalizeType.Normal);
	}

	/// <summary>
	/// Returns the same text as GetDescriptionText with the newline characters removed, for
	/// single-line labels.
	/// </summary>
	public static string GetDescriptionTextNonNewLine(ItemType itemType)
	{
		return LocalizationCustom.Get(itemList[(int)itemType].text, LocalizationCustom.LocalizeType.Normal).Replace("\n", string.Empty);
	}

	/// <summary>
	/// Returns the same value as GetPrice.
	/// </summary>
	public static int GetPriceButton(ItemType itemType)
	{
		return itemList[(int)itemType].itemPrice;
	}

	public static CurrencyType GetCurrencyType(ItemType itemType)
	{
		return itemList[(int)itemType].currency;
	}

	/// <summary>
	/// Gives the sprite name shown next to the price: "diamond" for Diamond and "coin" for Coin.
	/// </summary>
	public static string GetCurrencyTypeSpriteName(ItemType itemType)
	{
		return GetCurrencyType(itemType) == CurrencyType.Diamond ? "diamond" : "coin";
	}

	/// <summary>
	/// Debits the table price from the balance named by the row's currency; no other balance is
	/// touched.
	/// </summary>
	public void MinusPrice()
	{
		if(itemList[(int)itemType].currency == CurrencyType.Coin)
		{
			SaveData.instance.data.coinNum -= itemList[(int)itemType].itemPrice;
		}
		else if(itemList[(int)itemType].currency == CurrencyType.Diamond)
		{
			SaveData.instance.data.diamondPoint -= itemList[(int)itemType].itemPrice;
		}
	}

	/// <summary>
	/// Overwrites a row of the shared static table, so every button, every window opened afterwards
	/// and every static helper sees the new price and currency. Passing diamond as false switches
	/// the row to Coin.
	/// </summary>
	public static void UpdatePrice(ItemType itemType, int price, bool diamond)
	{
		int itemNo = (int)itemType;
		if(itemList[itemNo] != null)
		{
			itemList[itemNo].itemPrice = price;
			itemList[itemNo].currency = diamond ? CurrencyType.Diamond : CurrencyType.Coin;
		}
	}

	public UILabel priceLabel;
	public UISprite currencySprite;
	/// <summary>
	/// Shared window configured by OpenBuyWindow; it must be assigned before a click, because it is
	/// used there without a null check.
	/// </summary>
	public BuyDiamondWindow buyDiamondWindow;
	/// <summary>
	/// Extra callbacks appended after BuySccessItem each time the window is opened; null entries
	/// are skipped.
	/// </summary>
	public List<CallMethod> buySccessMethodList = new List<CallMethod>();
}
