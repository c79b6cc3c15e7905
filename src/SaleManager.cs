/*
 * Picks one sale offer from a list the server sends, shows it on a button and a window, and
 * records what the user saw and bought. Start requests the list, and its success callback caches
 * it in SaveData and then calls Check. Check filters the offers by scene, earlier purchase,
 * remaining time and two conditions, then fills the price labels and item slots for the first
 * offer that passes. While the sale button is active, Update refreshes the countdown and item
 * slots each frame and closes the sale when time runs out. SaveUserSale keeps one record per sale
 * in the Sale item category, and Check, OpenSale and Buy all read or write it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using ObveZa.MonoBehaviour.WWW.Json;

/// <summary>
/// セールマネージャー
/// </summary>
public class SaleManager : MonoBehaviour 
{
	/// <summary>
	/// Condition codes come from a sale's conditions_1 and conditions_2. CheckConditions treats any
	/// code at or below 0, or at or above Max, as no condition.
	/// </summary>
	private enum ConditionsType
	{
		LoginNum1 = 1,// 登録してから現在までのログイン日数
		LoginNum2 = 2,// 現在までのトータルログイン日数
		LoginNum3 = 3,// 現在までの継続ログイン日数
		UserLevel = 4,// 現在のユーザーレベル
		StageNo = 5,// クリアしている最終ステージNo+1
		NotPurchase = 6,// 購入したことが無い
		OnePurchase = 7,// 購入したことが一回ある
		MorePurchase = 8,// 条件で指定した額以上購入している
		JPOnly = 9,// 日本のみ
		NotJPOnly = 10,// 日本以外
		NotExtension = 11,// 引き取り前
		Extension = 12,// 引き取り後
		AnimalCapacity = 13,// 現在までの保護数
		PlayTime = 14,// 現在までのプレイ時間
		Max = 99,
	}

	/// <summary>
	/// Local Y for item sprites when one or two items are shown. With two items, their names are
	/// placed at plus and minus NameTwoPosY.
	/// </summary>
	private const float SpriteMinPosY = 120f;
	private const float NameTwoPosY = 17.5f;

	/// <summary>
	/// セールメッセージWindow
	/// </summary>
	[SerializeField]
	private MessageWindow messageWindow = null;

	/// <summary>
	/// セール成功Window
	/// </summary>
	[SerializeField]
	private MessageWindow successWindow = null;

	/// <summary>
	/// 　セールボタン
	/// </summary>
	[SerializeField]
	private GameObject saleButton = null;

	/// <summary>
	/// セール画像
	/// </summary>
	[SerializeField]
	private UISprite saleImage = null;

	/// <summary>
	/// 残り時間（ボタン）
	/// </summary>
	[SerializeField]
	private UILabel restTimeButtonLabel = null;

	/// <summary>
	/// ダイヤウィンドウ
	/// </summary>
	[SerializeField]
	private BuyDiamondWindow buyDiamondWindow = null;

	/// <summary>
	/// ダイヤボタン（ダミー）
	/// </summary>
	[SerializeField]
	private BuyDiamondButton buyDiamondButtonDummy = null;

	/// <summary>
	/// Beforeラベル
	/// </summary>
	[SerializeField]
	private UILabel beforeLabel = null;

	/// <summary>
	/// Afterラベル
	/// </summary>
	[SerializeField]
	private UILabel afterLabel = null;

	/// <summary>
	/// OFFラベル
	/// </summary>
	[SerializeField]
	private UILabel offLabel = null;

	/// <summary>
	/// 残り時間（文字列）
	/// </summary>
	[SerializeField]
	private UILabel restTimeLabel = null;

	/// <summary>
	/// 期間
	/// </summary>
	[SerializeField]
	private UILabel dateLabel = null;

	/// <summary>
	/// スプライト（アイテム画像）リスト
	/// </summary>
	[SerializeField]
	private List<UISprite> spriteList = new List<UISprite>();

	/// <summary>
	/// ラベル（アイテム名）リスト
	/// </summary>
	[SerializeField]
	private List<UILabel> nameList = new List<UILabel>();

	/// <summary>
	/// ラベル（数）リスト
	/// </summary>
	[SerializeField]
	private List<UILabel> numList = new List<UILabel>();

	/// <summary>
	/// スプライトデフォルト座標リスト
	/// </summary>
	private List<Vector3> defaultPosList = new List<Vector3>();

	/// <summary>
	/// アイテム情報リスト
	/// </summary>
	private List<ItemInfo> itemInfoList = new List<ItemInfo>();

	/// <summary>
	/// ユーザのセール情報リスト
	/// </summary>
	private List<Tbl_User_Item> userSaleList = new List<Tbl_User_Item>();

	/// <summary>
	/// セール情報
	/// </summary>
	private Mst_Sale sale = null;

	/// <summary>
	/// セール残り時間
	/// </summary>
	private SaveData.SaleRestTime saleRestTime = null;

	/// <summary>
	/// セール残り時間
	/// </summary>
	private double restTime = 0;

	/// <summary>
	/// セール料金
	/// </summary>
	private int money = 0;

	/// <summary>
	/// ダイアログOpen
	/// </summary>
	private bool dialogOpen = false;

	/// <summary>
	/// Json読み込み成功
	/// </summary>
	/// <param name="jo">Jo.</param>
	private void LoadMstSaleListSuccess( JsonOperation jo )
	{
		MstSaleList mstSaleList = jo.GetJson<MstSaleList>();

		if( SaveData.instance != null && mstSaleList != null )
		{
			// An empty or missing list leaves the previously cached list in place, but the times
			// below are still overwritten.
			if( mstSaleList.mstSaleList != null && mstSaleList.mstSaleList.Count > 0 )
			{
				SaveData.instance.mstSaleList.Clear();
				SaveData.instance.mstSaleList.AddRange( mstSaleList.mstSaleList );
			}

			SaveData.instance.userInsertTime = mstSaleList.insertTime;
			SaveData.instance.serverNowTime = mstSaleList.nowTime;
			// UpdateRestTime subtracts minusTime from the restTime computed against serverNowTime,
			// so it starts again at 0 with each new server time.
			SaveData.instance.minusTime = 0;

			// Check reads only the SaveData cache, so it must run after the cache is filled.
			Check();
		}
	}

	/// <summary>
	/// 開始
	/// </summary>
	private void Start()
	{
		// Nothing is offered until the request succeeds; on failure the callback does nothing and
		// Check never runs.
		LoadMstSaleList();
	}

	/// <summary>
	/// チェック
	/// </summary>
	private void Check()
	{
		// No sale is offered before the tutorial's end step or without a cached list; the button is
		// hidden in that case.
		if( SaveData.instance == null || SaveData.instance.mstSaleList == null || SaveData.instance.mstSaleList.Count <= 0 ||
			SaveData.instance.data == null || SaveData.instance.data.tutorial < (int)CityTutorial.Place.End )
		{
			SetSaleButton( false );
			return;
		}

		List<Mst_Sale> mstSaleList = SaveData.instance.mstSaleList;
		sale = null;

		// The user's stored sale records are read once here and used by GetUserSaleBuy,
		// GetUserSaleTime and GetUserSaleForcing inside the loop.
		userSaleList = SaveData.instance.oRMAccess.GetDataItemList( ORMAccess.CategoryType.Sale );
		saleRestTime = null;

		int count = 0;
		int max = 0;

		// Offers are tried in list order and the first one that passes every filter wins; later
		// matches are ignored.
		for( count = 0, max = mstSaleList.Count; count < max; count++ )
		{
			if( mstSaleList[ count ] == null )
			{
				continue;
			}

			// シーン
			if( ( mstSaleList[ count ].scene == 1 && Application.loadedLevelName != "Cage" ||
				  mstSaleList[ count ].scene == 2 && Application.loadedLevelName != "Stage" ) )
			{
				// Scene code 1 limits an offer to the Cage scene and 2 limits it to Stage; any
				// other code allows every scene.
				continue;
			}

			// 取得済み
			if( GetUserSaleBuy( mstSaleList[ count ].id ) )
			{
				continue;
			}

			// A stored rest time below zero rules the offer out. When an offer is chosen,
			// saleRestTime holds that offer's stored entry or null.
			saleRestTime = SaveData.instance.GetSaleRestTime( mstSaleList[ count ].id );

			if( saleRestTime != null && saleRestTime.restTime < 0 )
			{
				continue;
			}

			// 時間
			if( GetUserSaleTime( mstSaleList[ count ].id ) < 0 )
			{
				// A negative time in the user's record also rules the offer out; with no record
				// the time counts as 0 and the offer stays.
				continue;
			}

			// 条件
			if( !CheckConditions( mstSaleList[ count ].conditions_1, mstSaleList[ count ].conditions_1_num ) ||
				!CheckConditions( mstSaleList[ count ].conditions_2, mstSaleList[ count ].conditions_2_num ) )
			{
				continue;
			}

			sale = mstSaleList[ count ];
			break;
		}

		if( sale == null )
		{
			SetSaleButton( false );
			return;
		}

		for( count = 0, max = spriteList.Count; count < max ; count++ )
		{
			if( spriteList[ count ] == null )
			{
				continue;
			}

			defaultPosList.Add( spriteList[ count ].transform.localPosition );
		}

		// 割引率
		int off = Mathf.FloorToInt( ( 1.0f - ( (float)sale.after / (float)sale.before ) ) * 100.0f );

		// The shown discount is floor((1 - after/before) * 100). For before 400 and after 300 that
		// gives 25%OFF. Buy charges the after value.
		money = sale.after;
		beforeLabel.text = sale.before.ToString();
		afterLabel.text  = sale.after.ToString();
		offLabel.text = off + "%OFF";

		// A sales_img of 1 or less uses the base sprite name; a sales_img of 3 gives "bt_sale_3".
		saleImage.spriteName = "bt_sale" + ( sale.sales_img <= 1 ? "" : ( "_" + sale.sales_img ) );

		this.dateLabel.gameObject.SetActive( false );

		// セールチェック
		int tmpSaleTime = 0;

		// セーブしてなかったら、登録する
		if( saleRestTime == null && sale.sale_time > 0 )
		{
			// The first time a sale with a positive sale_time is picked, a stored countdown is
			// registered for it. It is then read back so saleRestTime points at the stored entry.
			SaveData.instance.CheckAndAddSaleRestTime( sale.id, sale.sale_time );
			saleRestTime = SaveData.instance.GetSaleRestTime( sale.id );
		}

		if( saleRestTime != null )
		{
			tmpSaleTime = ( int )saleRestTime.restTime;
		}
		else
		{
			tmpSaleTime = sale.sale_time;
		}

		// 残り時間
		restTime = ( tmpSaleTime <= 0 ? ( sale.end_time - SaveData.instance.serverNowTime ) : TimeSpan.FromSeconds( tmpSaleTime ) ).TotalSeconds;
		// restTime is in seconds. It uses the stored or configured countdown when that is
		// positive, and otherwise end_time minus the server time; for example, an end one hour
		// after server time gives 3600.
		UpdateRestTime();

		// 表示アイテム名
		string[] splitsA = sale.item_info.Split( new char[] { ',' } );
		// item_info is a comma-separated list of category_itemNo_itemNum triples, such as
		// "2_15_3". Empty entries, and entries with fewer than three non-empty parts, are dropped.
		string[] splitsB = null;

		bool parseSuccess = false;
		int category = 0;
		int itemNo = 0;
		int itemNum = 0;

		itemInfoList.Clear();

		if( splitsA != null )
		{
			for( count = 0, max = splitsA.Length; count < max; count++ )
			{
				if( string.IsNullOrEmpty( splitsA[ count ] ) )
				{
					continue;
				}

				splitsB = splitsA[ count ].Split( new char[] { '_' } );
				parseSuccess = false;

				if( splitsB != null && splitsB.Length >= 3 &&
					!string.IsNullOrEmpty( splitsB[ 0 ] ) && !string.IsNullOrEmpty( splitsB[ 1 ] ) && !string.IsNullOrEmpty( splitsB[ 2 ] ) )
				{
					// An entry is kept if at least one of its three parts parses; any part that
					// fails to parse stays 0.
					parseSuccess |= TryPerceInt( splitsB[ 0 ], out category );
					parseSuccess |= TryPerceInt( splitsB[ 1 ], out itemNo );
					parseSuccess |= TryPerceInt( splitsB[ 2 ], out itemNum );

					if( parseSuccess )
					{
						itemInfoList.Add( new ItemInfo( (BuyDiamondWindow.Category)category , itemNo, itemNum ) );
					}
				}
			}
		}

		// Every slot is hidden first, so slots beyond the parsed item count stay hidden;
		// UpdateSpriteAndLabel then shows the slots that have items.
		for( count = 0, max = spriteList.Count; count < max ; count++ )
		{
			if( spriteList.Count <= count || spriteList[ count ] == null ||
				nameList.Count <= count || nameList[ count ] == null ||
				numList.Count <= count || numList[ count ] == null )
			{
				continue;
			}

			spriteList[ count ].gameObject.SetActive( false );
			nameList[ count ].gameObject.SetActive( false );
			numList[ count ].gameObject.SetActive( false );
		}

		UpdateSpriteAndLabel();

		// Update returns while the button is inactive, so activating it here starts the per-frame
		// countdown.
		SetSaleButton( true );

		// セールを強制表示する
		if( sale.forcing == 1 && GetUserSaleForcing( sale.id ) )
		{
			// Both branches count one button display. A forced sale whose record has use_flag 0,
			// or has no record yet, also opens the window at once.
			SaveCheck( tmpSaleTime );
			OpenSale();
		}
		else
		{
			SaveCheck( tmpSaleTime );
		}
	}

	/// <summary>
	/// セーブチェック
	/// </summary>
	/// <param name="saleTime">Sale time.</param>
	private void SaveCheck( int saleTime )
	{
		// Counts one button display for the current sale. saleTime is stored only when this
		// creates a new record.
		SaveUserSale( sale.id, false, true, false, saleTime );
	}

	/// <summary>
	/// スプライトとラベルを更新
	/// </summary>
	private void UpdateSpriteAndLabel()
	{
		// count is the number of parsed items and picks the layout. Slots whose name comes back
		// empty from GetItemNameCity stay hidden but still count.
		int count = itemInfoList.Count;
		bool active = false;

		string name = string.Empty;

		for( int i = 0, max = itemInfoList.Count; i < max; i++ )
		{
			if( itemInfoList[ i ] == null ||
				spriteList.Count <= i || spriteList[ i ] == null ||
				nameList.Count <= i || nameList[ i ] == null ||
				numList.Count <= i || numList[ i ] == null )
			{
				continue;
			}

			name = BuyDiamondWindow.GetItemNameCity( itemInfoList[ i ].category, itemInfoList[ i ].itemNo );
			active = !string.IsNullOrEmpty( name );

			spriteList[ i ].gameObject.SetActive( active );
			nameList[ i ].gameObject.SetActive( active );
			numList[ i ].gameObject.SetActive( active );

			if( active )
			{
				BuyDiamondWindow.SetSpriteName( spriteList[ i ], itemInfoList[ i ].category, itemInfoList[ i ].itemNo, false );
				nameList[ i ].text = name;

				if( itemInfoList[ i ].itemNum > 0 )
				{
					// An itemNum of 0 or less shows no count text.
					numList[ i ].text = "x" + itemInfoList[ i ].itemNum;
				}
				else
				{
					numList[ i ].text = string.Empty;
				}

				// 座標変更
				if( count == 1 )
				{
					// 中央に配置
					Vector3 tmpPos = spriteList[ i ].transform.localPosition;
					// With one item, the sprite is centred at x 0 and y SpriteMinPosY, and its
					// name goes to y 0.
					tmpPos.x = 0.0f;
					tmpPos.y = SpriteMinPosY;
					spriteList[ i ].transform.localPosition = tmpPos;

					tmpPos = nameList[ i ].transform.localPosition;
					tmpPos.y = 0.0f;
					nameList[ i ].transform.localPosition = tmpPos;
				}
				else if( count == 2 )
				{
					Vector3 tmpPos = spriteList[ i ].transform.localPosition;
					// With two items, each sprite keeps its x and names go to y 17.5 for the first
					// and -17.5 for the second. With three or more items, scene positions are
					// kept. This runs every frame, so the same values are rewritten each time.
					tmpPos.y = SpriteMinPosY;
					spriteList[ i ].transform.localPosition = tmpPos;

					tmpPos = nameList[ i ].transform.localPosition;
					tmpPos.y = NameTwoPosY * ( i == 0 ? 1.0f : -1.0f );
					nameList[ i ].transform.localPosition = tmpPos;
				}
			}
		}
	}

	/// <summary>
	/// TryParse版 Int
	/// </summary>
	/// <param name="str"></param>
	/// <param name="int"></param>
	/// <returns></returns>
	private static bool TryPerceInt( string str, out int @int )
	{
		// Sets 0 first so the out value is 0 on any failure, including null or empty input.
		@int = 0;

		if( !string.IsNullOrEmpty( str ) && int.TryParse( str, out @int ) )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// 条件チェック
	/// </summary>
	/// <param name="condition">Condition.</param>
	private bool CheckConditions( int condition, int conditionNum )
	{
		// Codes outside 1 to 98 count as met, so an unused condition slot can hold 0.
		if( condition <= 0 || condition >= (int)ConditionsType.Max )
		{
			return true;
		}

		switch( (ConditionsType)condition )
		{
		// 登録してからの日数
		case ConditionsType.LoginNum1:
		{
			// Met only on the exact day: with conditionNum 3 it holds when the whole days between
			// registration and server time equal 3, and not at 4.
			return ( SaveData.instance.serverNowTime - SaveData.instance.userInsertTime ).Days == conditionNum;
		}
		// 合計ログイン日数
		case ConditionsType.LoginNum2:
			return SaveData.instance.data.totalLoginDay >= conditionNum;
		// 継続ログイン日数
		case ConditionsType.LoginNum3:
			return SaveData.instance.data.continueLoginTotal >= conditionNum;
		// ユーザーレベル
		case ConditionsType.UserLevel:
			return SaveData.instance.GetCurrentLevelNum() >= conditionNum;
		// ステージ
		case ConditionsType.StageNo:
			// Compares the number of stageStars entries with conditionNum minus 1; with
			// conditionNum 5, at least 4 entries are needed.
			return SaveData.instance.data.stageStars.Count >= conditionNum - 1;
		// 購入したことがない
		case ConditionsType.NotPurchase:
			// NotPurchase and OnePurchase test isPurchase for exactly 0 and exactly 1, while
			// MorePurchase uses conditionNum as a lower bound.
			return SaveData.instance.data.isPurchase == 0;
		// 購入したことが一回ある
		case ConditionsType.OnePurchase:
			return SaveData.instance.data.isPurchase == 1;
		// 購入したことが複数回ある
		case ConditionsType.MorePurchase:
			return SaveData.instance.data.isPurchase >= conditionNum;
		// 日本のみ
		case ConditionsType.JPOnly:
			// The country code is compared after ToLower, so "JP" and "jp" both match.
			return Global.country.ToLower() == "jp";
		// 日本以外
		case ConditionsType.NotJPOnly:
			return Global.country.ToLower() != "jp";
		// 引き取り前
		case ConditionsType.NotExtension:
			return SaveData.instance.data.extension == 0;
		// 引き取り後
		case ConditionsType.Extension:
			return SaveData.instance.data.extension > 0;
		// 保護数
		case ConditionsType.AnimalCapacity:
			return SaveData.instance.GetCatCapacity() >= conditionNum;
		// プレイ時間
		case ConditionsType.PlayTime:
			return SaveData.instance.data.playTime >= conditionNum;
		}

		// Codes 15 to 98 have no case, reach this line and count as met.
		return true;
	}

	/// <summary>
	/// セールボタンの表示切替
	/// </summary>
	/// <param name="active">Active.</param>
	private void SetSaleButton( bool active )
	{
		if( saleButton == null )
		{
			return;
		}

		saleButton.SetActive( active );
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		// An inactive button stops all per-frame work, both after CloseSale and when there is no
		// sale.
		if( saleButton == null || !saleButton.activeSelf )
		{
			return;
		}

		UpdateRestTime();
		UpdateSpriteAndLabel();
	}

	/// <summary>
	/// 残り時間を更新
	/// </summary>
	private void UpdateRestTime()
	{
		if( SaveData.instance != null )
		{
			// Remaining seconds are restTime minus SaveData.minusTime; at zero or below, the sale
			// closes.
			TimeSpan tmpSpan = TimeSpan.FromSeconds( restTime - SaveData.instance.minusTime );

			if( tmpSpan.Ticks <= 0.0f )
			{
				CloseSale();
				return;
			}

			string text = string.Empty;

			if( tmpSpan.Days > 0 )
			{
				// A span of a day or more shows only whole days plus localized text; 90000 seconds
				// shows 1 followed by that text.
				text = tmpSpan.Days + LocalizationCustom.Get("143", LocalizationCustom.LocalizeType.Normal);
			}
			else
			{
				// A span under a day is formatted as a clock, so 3725 seconds shows 01:02:05.
				text = new DateTime( 0 ).Add( tmpSpan ).ToString( "HH:mm:ss" );
			}
			
			restTimeLabel.text = LocalizationCustom.Get("780", LocalizationCustom.LocalizeType.Normal) + text + LocalizationCustom.Get("781", LocalizationCustom.LocalizeType.Normal);
			restTimeButtonLabel.text = text;
		}
	}

	/// <summary>
	/// セールを開く
	/// </summary>
	public void OpenSale()
	{
		messageWindow.openFlag = true;

		// The dialog counter in the user record grows at most once per component instance, even if
		// the window is reopened.
		if( !dialogOpen )
		{
			dialogOpen = true;
			SaveUserSale( sale.id, false, false, true );
		}
	}

	/// <summary>
	/// 購入
	/// </summary>
	public void Buy()
	{
		// Nothing happens unless the diamond check for money passes. The balance is then lowered
		// by the after price.
		if( buyDiamondWindow.CheckCurrency( true, BuyDiamondButton.CurrencyType.Diamond, money ) )
		{
			// 購入
			SaveData.instance.data.diamondPoint -= money;

			// Three slots hold the categories reported to the server. Only the first three items
			// fill them, and unused slots send 0.
			List<int> categoryList = new List<int>();
			categoryList.Add( 0 );
			categoryList.Add( 0 );
			categoryList.Add( 0 );

			int itemNo = 0;
			int itemNum = 0;

			for( int i = 0, max = itemInfoList.Count; i < max; i++ )
			{
				if( itemInfoList[ i ] == null )
				{
					continue;
				}

				// A non-food item is granted once, with itemNum used as the item number when it is
				// positive. Food keeps its itemNo and takes itemNum as the amount, defaulting to
				// 1.
				itemNo = itemInfoList[ i ].itemNum <= 0 ? itemInfoList[ i ].itemNo : itemInfoList[ i ].itemNum;
				itemNum = 1;

				if( itemInfoList[ i ].category == BuyDiamondWindow.Category.Food )
				{
					itemNo = itemInfoList[ i ].itemNo;

					if( itemInfoList[ i ].itemNum > 0 )
					{
						itemNum = itemInfoList[ i ].itemNum;
					}
				}

				buyDiamondButtonDummy.AddItem( itemInfoList[ i ].category, itemNo, true, true, itemNum );

				if( categoryList.Count > i )
				{
					categoryList[ i ] = (int)itemInfoList[ i ].category;
				}
			}

			successWindow.openFlag = true;

			SaveUserSale( sale.id, true, false, false );

			// The report passes the balance before purchase, computed as current balance plus
			// money, and the balance after it.
			BuyDiamondWindow.SendUserItemsData( (int)BuyDiamondWindow.Category.Sale, 0, 0, categoryList[ 0 ], categoryList[ 1 ], categoryList[ 2 ], money, SaveData.instance.data.diamondPoint + money, SaveData.instance.data.diamondPoint );

			if( saleRestTime != null )
			{
				// The stored countdown is dropped after purchase. The state08 flag set by
				// SaveUserSale already keeps Check from offering this sale again.
				SaveData.instance.RemoveSaleRestTime( saleRestTime.id );
				saleRestTime = null;
			}
		}
	}

	/// <summary>
	/// セールを閉じる
	/// </summary>
	public void CloseSale()
	{
		messageWindow.openFlag = false;
		successWindow.openFlag = false;
		// Hiding the button also makes Update stop refreshing.
		SetSaleButton( false );
	}

	/// <summary>
	/// ユーザのセール情報取得
	/// </summary>
	/// <returns><c>true</c>, if user sale was gotten, <c>false</c> otherwise.</returns>
	/// <param name="id">Identifier.</param>
	public bool GetUserSaleBuy( int id )
	{
		if( userSaleList == null )
		{
			return false;
		}

		for( int i = 0, max = userSaleList.Count; i < max; i++ )
		{
			if( userSaleList[ i ] == null )
			{
				continue;
			}

			// The first record with a matching id decides the result; a later duplicate is never
			// read.
			if( userSaleList[ i ].item_id == id )
			{
				return userSaleList[ i ].state08 == 1;
			}
		}

		return false;
	}

	/// <summary>
	/// ユーザのセール情報取得
	/// </summary>
	/// <returns>The user sale time.</returns>
	/// <param name="id">Identifier.</param>
	public int GetUserSaleTime( int id )
	{
		if( userSaleList == null )
		{
			return 0;
		}

		for( int i = 0, max = userSaleList.Count; i < max; i++ )
		{
			if( userSaleList[ i ] == null )
			{
				continue;
			}

			if( userSaleList[ i ].item_id == id )
			{
				// Returns the first matching record's state01, or 0 when there is no list or no
				// match.
				return userSaleList[ i ].state01;
			}
		}

		return 0;
	}

	/// <summary>
	/// ユーザのセール情報取得
	/// </summary>
	/// <returns><c>true</c>, if user sale forcing, <c>false</c> otherwise.</returns>
	/// <param name="id">Identifier.</param>
	public bool GetUserSaleForcing( int id )
	{
		if( userSaleList == null )
		{
			return true;
		}

		for( int i = 0, max = userSaleList.Count; i < max; i++ )
		{
			if( userSaleList[ i ] == null )
			{
				continue;
			}

			if( userSaleList[ i ].item_id == id )
			{
				// A sale counts as forced only while its record's use_flag is 0; with no list or
				// no record, it counts as forced.
				return userSaleList[ i ].use_flag == 0;
			}
		}

		return true;
	}

	/// <summary>
	/// Saves the user sale.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="buy">If set to <c>true</c> buy.</param>
	public void SaveUserSale( int id, bool buy, bool button, bool dialog, int saleTime = 0 )
	{
		// The records are read again so that a record inserted by an earlier call is found and
		// updated, not inserted twice.
		userSaleList = SaveData.instance.oRMAccess.GetDataItemList( ORMAccess.CategoryType.Sale );

		if( userSaleList == null )
		{
			return;
		}

		Tbl_User_Item userSale = null;

		for( int i = 0, max = userSaleList.Count; i < max; i++ )
		{
			if( userSaleList[ i ] == null )
			{
				continue;
			}

			if( userSaleList[ i ].item_id == id )
			{
				userSale = userSaleList[ i ];
				break;
			}
		}

		if( userSale == null )
		{
			// A new record stores saleTime twice, the price, the scene number, and each flag as 0
			// or 1.
			SaveData.instance.oRMAccess.InsertDataItem( ORMAccess.CategoryType.Sale, id,
				saleTime, saleTime, 0, 0, 0, money, GetSceneNo(), ( buy ? 1 : 0 ), ( button ? 1 : 0 ), ( dialog ? 1 : 0 ), ORMAccess.UseFlagType.Get );
		}
		else
		{
			// An existing record gets the current price and scene on every call.
			userSale.state06 = money;
			userSale.state07 = GetSceneNo();

			if( buy )
			{
				// The bought flag is only ever set here, never cleared.
				userSale.state08 = 1;
			}

			// Running counts of button displays and dialog openings.
			userSale.state09 += ( button ? 1 : 0 );
			userSale.state10 += ( dialog ? 1 : 0 );

			SaveData.instance.oRMAccess.UpdateDataItemOrder( userSale );
		}
	}

	/// <summary>
	/// シーン番号取得
	/// </summary>
	/// <returns>The scene no.</returns>
	private int GetSceneNo()
	{
		// Any scene other than Cage reports 2.
		return Application.loadedLevelName == "Cage" ? 1 : 2;
	}

	/// <summary>
	/// マスターセール読み込み
	/// </summary>
	private void LoadMstSaleList()
	{
		// Requests the sale master list with the device id; the failure callback ignores the
		// error.
		JsonManager.Create( URL.LoadMstSale,
			this.LoadMstSaleListSuccess, ( JsonOperation r ) => {}, null, new[] { "device_id", Global.deviceId } ).Start();
	}

	/// <summary>
	/// データクラス
	/// </summary>
	public class ItemInfo
	{
		/// <summary>
		/// One parsed item_info entry. Buy treats itemNum as an amount for food and, when positive,
		/// as the item number for other categories.
		/// </summary>
		public BuyDiamondWindow.Category category;
		public int itemNo;
		public int itemNum;

		/// <summary>
		/// 初期化
		/// </summary>
		public ItemInfo( BuyDiamondWindow.Category category,  int itemNo, int itemNum )
		{
			this.category = category;
			this.itemNo = itemNo;
			this.itemNum = itemNum;
		}
	}

	/// <summary>
	/// Shape of the sale master response: the sale list plus the user's registration time and the
	/// server's current time, which the success callback copies into SaveData.
	/// </summary>
	[Serializable]
	public class MstSaleList
	{
		public List<Mst_Sale> mstSaleList;
		public DateTime insertTime;
		public DateTime nowTime;
	}
}
