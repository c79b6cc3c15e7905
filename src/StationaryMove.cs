/*
 * Lets the player press, hold, drag and place a piece of furniture on a tile map. It reacts to the
 * TouchEventDown, Move, Stationary and Up messages that TouchEventCamera sends. Holding still for
 * CatchLimit seconds calls SetStationary, which puts the item in the caught state:
 * half-transparent, with a non-kinematic but frozen body, so it gets collision callbacks. While
 * caught, UpdateTouch makes the item follow touch 0, snaps it to the tile grid and records the
 * frame deltas. FinishWork then commits the spot unless a collision is active, turns the deltas
 * into a flick and saves the position. CancelWork restores or destroys the item, and both end
 * through InitStationary.
 */
using UnityEngine;
using System.Collections.Generic;

public class StationaryMove : MonoBehaviour {

	/// <summary>
	/// Update clears touchFlag after this many seconds; a TouchEventDown inside that window takes
	/// the second-press branch.
	/// </summary>
	private const float DoubleTouchForgiveTime			= 0.5f;							// 二度押し許容時間
	/// <summary>
	/// Caps the flick history at the last 10 deltas; TileCheck also uses it as the z step per depth
	/// row.
	/// </summary>
	private const int	DeltaPositionNum				= 10;							// 移動差分リスト保持数

	/// <summary>
	/// Seconds of uninterrupted TouchEventStationary messages needed before SetStationary runs; at
	/// 60 fps that is about 36 messages.
	/// </summary>
	private const float CatchLimit						= 0.6f;							// 移動開始までにかかる時間
    public const float WallX                            = 2048f;                        // 左右Wall
    public const float WallY                            = 400f;                        // 上下Wall
    public const int TileScaleX                         = 211;                          // タイルスケールX
    /// <summary>
    /// Row height of the grid in TileCheck; the hard-coded 53 there is half of this.
    /// </summary>
    public const int TileScaleY                         = 106;                          // タイルスケールY

    public CageManager                                  cageManager                     = null;
    public FurnitureManager                             furnitureManager                = null;                 // のはら動物屋さんにて追加
	public Camera										camera							= null;                 // のはら動物屋さんにて追加
    /// <summary>
    /// Points at the item currently caught; set in SetStationary and cleared by InitStationary only
    /// if this item was caught.
    /// </summary>
    public static StationaryMove                        NowStationaryMove               = null;                 // のちセーブ用
	/// <summary>
	/// Reset to false in every LateUpdate, so once set it blocks TouchEventDown and
	/// TouchEventStationary only until the end of that frame.
	/// </summary>
	public static bool									TouchMessage					= false;

	public BoxCollider									boxCollider						= null;
	public BoxCollider									boxCollider2					= null;
	public List<GameObject>								moveObjectList					= null;
	public List<UISprite>								stationarySpriteList			= null;
	public List<SpriteRenderer>							spriteRendererList				= null;
	public List<SpriteRenderer>							spriteRendererOrderList			= null;					// PlantationのTAKO用
	public SpriteRenderer								tile							= null;
	public EditPolygonColliderCity						editPolygonColliderCity			= null;
	/// <summary>
	/// True after a first press; cleared either by a second press or by Update once
	/// DoubleTouchForgiveTime passes.
	/// </summary>
	private bool										touchFlag						= false;
	/// <summary>
	/// Set by an accepted TouchEventDown and cleared on touch end; UpdateTouch and
	/// TouchEventStationary do nothing without it.
	/// </summary>
	private bool										touchDownFlag					= false;
	private float										noneTouchTime					= 0.0f;
	public System.Action<Vector3>						catchAction						= null;
	public System.Action<Vector3>						throwAction						= null;
	public System.Action<Vector3>						stopAction						= null;
	private List<Vector3>								deltaPositionList				= new List<Vector3>();	// フリックの為の移動差分を保持
	public bool											throwFlag						= false;				// フリックのためのフラグ
	public float										throwTimer						= 0.0f;					// フリックする時間
	public Vector3										velocity						= Vector3.zero;			// フリックする力
	private Vector3										prevPos;
	public bool											notCatch						= false;

	[HideInInspector]
	public ShopItem										shopItem						= null;
	[HideInInspector]
	public BoxItem										boxItem							= null;

	private Vector3										pos;
	private Touch										touch;
	/// <summary>
	/// A press whose touchMoveFlag is still false at release, while the item is not caught, counts
	/// as a tap in TouchEventUp.
	/// </summary>
	private bool										touchMoveFlag					= false;
	public bool											catchFlag						= false;
	/// <summary>
	/// Hold time in seconds, reset whenever any blocking condition holds.
	/// </summary>
	private float										count							= 0.0f;
	private Vector3										catchPos;
	private Vector3										touchPos;
	/// <summary>
	/// catchObjectPos and catchObjectScl snapshot the item at SetStationary so that CancelWork can
	/// restore position and facing.
	/// </summary>
	private Vector3										catchObjectPos;
	private Vector3										catchObjectScl;
    private static Color                                alphaHalf                       = new Color(1, 1, 1, 0.5f);
    private static Color                                redHalf                         = new Color(1, 0, 0, 0.5f);
    private static Color                                cyanHalf                        = new Color(0, 1, 1, 0.5f);

	// 壁による動き制限用
	public float										WallYTopGap						= 100.0f;				// 上の壁との壁
	public float										WallYUnderGap					= 100.0f;				// 下の壁
	private float										wallX							= 0.0f;
	private float										wallY							= 0.0f;
	private float										wallYTopGap						= 0;
	private float										wallYUnderGap					= 0;
	public float										wallXLeftGap					= 0.0f;					// 動物屋さんで変更
	public float										wallXRightGap					= 0.0f;
	/// <summary>
	/// Half the larger collider side, so wall clamping keeps the whole item inside the walls and
	/// not just its centre.
	/// </summary>
	private float										scaleHalf						= 0.0f;
	public bool											nonWall							= false;				// 壁判定を使用しない
	/// <summary>
	/// Makes the parameterless InitWall a one-time call.
	/// </summary>
	private bool										init							= false;
    [SerializeField]
    private GameObject                                  moveParent                       = null;

    // 当たり判定用
    public bool                                         bottom                      = false;
    private bool                                        inCollision                 = false;
    /// <summary>
    /// Counts overlapping colliders while caught; inCollision clears only when this returns to
    /// zero.
    /// </summary>
    private int                                         collisionCounter            = 0;

    // 落下用
    public Rigidbody2D                                  rigidbody                   = null;
    public float                                        ThrowTimeRatio              = 5.0f;
    public float                                        ThrowTimeMin                = 0.2f;
    public float                                        ThrowTimeMax                = 2.0f;
    public float                                        ThrowPower                  = 10.0f;
    public float                                        ThrowInertia                = 0.95f;
    public float                                        ThrowGravity                = 0.98f;
    public float                                        ThrowVelocityMaxX           = 100.0f;
    public float                                        ThrowVelocityMaxY           = 100.0f;

    // のはら動物屋さんにて追加
    public FurnitureAnimation                           furnitureAnimation          = null;

    /// <summary>
    /// Registers the item in cageManager.moveItemList; Start fails if cageManager is unassigned.
    /// </summary>
    void Start(){
		Init(false);

		// 壁初期化
		InitWall();

		// 登録
		cageManager.moveItemList.Add(this);
	}

	/// <summary> 初期化 </summary>
	private void Init(bool touchFlag){
		// タッチフラグ
		this.touchFlag = touchFlag;

		// 放置状態時間
		noneTouchTime = 0.0f;
	}

	/// <summary>
	/// The double-press timer runs before UpdateTouch and UpdateThrow, so an expired first press is
	/// cleared before this frame's touch is handled.
	/// </summary>
	void Update(){
		if(touchFlag){
			noneTouchTime += Time.deltaTime;

			// 二度押し許容時間の確認
			if(noneTouchTime >= DoubleTouchForgiveTime){
				Init(false);
			}
		}

		// タッチ状態更新
		UpdateTouch();

		// 移動中更新
		UpdateThrow();
	}

	/// <summary> タッチ状態更新 </summary>
	private void UpdateTouch(){
		// 停止中はしない場合も
		if(!catchFlag || VisitMode() || notCatch || !touchDownFlag){
			// The item follows the finger only while it is caught, the press is still down, and
			// neither visit mode nor notCatch blocks it.
			return;
		}

		pos = Vector3.zero;
		bool touchFlag = false;
		bool upFlag = false;

		// 移動更新
		if(Input.touchCount > 0){
			// Always reads touch 0, which can differ from the touch TouchEventCamera classified.
			touch = Input.GetTouch(0);
			pos = touch.position;

			touchFlag = true;

			// On the release frame the item is still moved to the finger position once before
			// touchDownFlag clears.
			if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled){
				upFlag = true;
			}
			else if(touch.phase == TouchPhase.Began){
				// フリック判定リスト初期化
				deltaPositionList.Clear();
			}
		}

		if(upFlag){
			touchDownFlag = false;
            if(catchFlag){
				TouchMove.OtherCatch = false;
            }
        }

		if(touchFlag){
			prevPos = gameObject.transform.localPosition;
			// The finger position is written in world space, while the velocity below is taken in
			// local space from prevPos.
			gameObject.transform.position = camera.ScreenToWorldPoint(pos);

			// フリックの為の速度を算出
			velocity = gameObject.transform.localPosition - prevPos;
			// Keeps a sliding window of the latest DeltaPositionNum deltas: the oldest is dropped
			// once 10 are held.
			if(deltaPositionList.Count < DeltaPositionNum){
				deltaPositionList.Add(velocity);
			}
			else{
				deltaPositionList.RemoveAt(0);
				deltaPositionList.Add(velocity);
			}

			// タップして移動OK
			TileCheck(true, false);

			// timerリセット
			if(!upFlag){
				// While the finger stays down the velocity is zeroed; only the release frame keeps
				// its last delta for FinishWork to add to.
				throwTimer = 0.0f;
				velocity = Vector3.zero;
			}

			// 移動動作後の処理
			if(catchAction != null){
				// The callback receives an absolute local position during a flick and a per-frame
				// delta otherwise.
				if(throwFlag){
					catchAction(gameObject.transform.localPosition);
				}
				else{
					catchAction(gameObject.transform.localPosition - prevPos);
				}
			}
		}
	}

	/// <summary>
	/// Clears the one-frame message block after every Update has run.
	/// </summary>
	void LateUpdate(){

		// メッセージがでているかどうか
		StationaryMove.TouchMessage = false;
	}

	/// <summary> map配置をした後に呼ばれる </summary>
	public void FinishWork(){

		// 当たり判定があるかどうか
		if(inCollision){
			// While overlapping another collider the item stays caught and nothing is committed;
			// the player must move it clear first.
			return;
		}

		// 時間を設定
		if(shopItem != null){
			shopItem.BuySuccess();
		}
		if(boxItem != null){
			furnitureManager.UpdateOrInsertDataItem(ORMAccess.UseFlagType.Cage1);
			boxItem.SetSuccess();
		}

		// フリック
		for(int ii=0, ii_max=deltaPositionList.Count; ii<ii_max; ii++){
			// The flick velocity is the sum of up to 10 recent deltas plus the release-frame
			// delta.
			velocity += deltaPositionList[ii];
		}

		// Each axis is clamped separately. Example: a sum of (140, -30) becomes (100, -30).
		if(velocity.x > ThrowVelocityMaxX){
			velocity.x = ThrowVelocityMaxX;
		}
		else if(velocity.x < -ThrowVelocityMaxX){
			velocity.x = -ThrowVelocityMaxX;
		}

		if(velocity.y > ThrowVelocityMaxY){
			velocity.y = ThrowVelocityMaxY;
		}
		else if(velocity.y < -ThrowVelocityMaxY){
			velocity.y = -ThrowVelocityMaxY;
		}

		// Example: velocity (80, 20) gives 5 × ((0.8 + 0.2) / 2) = 2.5, which is clamped to
		// ThrowTimeMax 2.0; (10, 0) gives 0.25; (0, 0) gives 0, which is raised to 0.2.
		throwTimer = ThrowTimeRatio * ((Mathf.Abs(velocity.x) / ThrowVelocityMaxX + Mathf.Abs(velocity.y) / ThrowVelocityMaxY) / 2);

		if(throwTimer < ThrowTimeMin){
			throwTimer = ThrowTimeMin;
		}
		else if(throwTimer > ThrowTimeMax){
			throwTimer = ThrowTimeMax;
		}

		// The order matters: UpdatePositionDatabase and TouchEventUp still need catchFlag true,
		// which means the position is saved and no tap is fired, before InitStationary clears it.
		UpdatePositionDatabase();
		TouchEventUp();
		InitStationary();

		// のはら動物屋さんにて追加
		if(shopItem != null){

			// そのまま買うかどうか
			if(shopItem.continueFlag){
				// With continueFlag set, another purchase of the same item starts at the spot just
				// placed.
				shopItem.SetPriceAndBuy(false, true, transform.localPosition, false, true);
			}
			shopItem = null;
		}
		if(boxItem != null){
			boxItem.FinishWork(transform.localPosition);
			boxItem = null;
		}

		// タイル
		TileCheck(false, false);

		// Records the tutorial step for tapping a house, passing false.
		CityTutorial.SetData(CityTutorial.Place.HouseTap, false);
	}

	/// <summary> map配置をしない場合 </summary>
	public void CancelWork(){
        // Set when the item was a pending purchase or box placement; such an item is destroyed
        // instead of being put back.
        bool delReverceFlag = false;

		// 不要データを削除
		if(shopItem != null){
			shopItem.BuyCancel();
			shopItem = null;
            delReverceFlag = true;
        }
		else if(boxItem != null){
			boxItem.SetCancel();
			boxItem = null;
            delReverceFlag = true;
        }
		else{
			// 初期位置に戻す
			gameObject.transform.localPosition = catchObjectPos;

			// 反転を戻す
			if(furnitureManager != null){
				// Restores the facing saved from the animation parent's scale at catch time.
				furnitureManager.UpdateReverce(catchObjectScl.x);
			}
		}

        // 登場を消す
        if(delReverceFlag){
            // Destroy is deferred to the end of the frame, so InitStationary and TileCheck below
            // still run on this object.
            Destroy(furnitureManager.meterObject);
            Destroy(gameObject);
			TouchEventUp();
        }

		// 停止
		InitStationary();
		// タイル
		TileCheck(false, false);
	}

	/// <summary> ゲット </summary>
	public void BoxWork(){
        // データがない場合は
		if(furnitureManager == null || furnitureManager.useItem.use_flag == (int)ORMAccess.UseFlagType.ItemBox){
			// Nothing happens without a manager, or if the item's use flag already equals ItemBox.
			return;
        }

        // 使用してないものにする
		furnitureManager.UpdateUseFlag(ORMAccess.UseFlagType.Get);
		// 家具リストから削除
		SaveData.instance.RemoveBuildingItem(furnitureManager.itemType, furnitureManager.itemNo, furnitureManager.identityNo);

        // 削除
        Destroy(furnitureManager.meterObject);
        // The object is removed before the reward step, but the deferred Destroy leaves
        // furnitureManager readable for the rest of this method.
        Destroy(gameObject);
		TouchEventUp();

        // カテゴリが餌だったらアイテムを追加
        if(furnitureManager.useItem != null && furnitureManager.useItem.category_id == (int)ORMAccessMst.MstItemCategory.food){
			// Boxing an item in the food category adds one of that item back to the city
			// inventory.
			SaveData.instance.AddItemCity(ORMAccessMst.MstItemCategory.food, furnitureManager.useItem.item_id, 1, true);
        }
        
        // ハーベストなしなら
        if(boxItem == null){
            // ボックスに入れる都合家具を個数判定
            CreateFurniture.AddFurnitureNum(furnitureManager.buildingCategory, -1);

            // Only boxing without a pending boxItem reduces the furniture count and plays the box
            // effect and sound; with a boxItem, that placement is cancelled instead.
            HarvestEffect.Instance.SetHarvestEffect(
                        1, 
                        iTween.EaseType.linear, iTween.EaseType.easeOutBack, HarvestEffect.EffectType.Box, 
                        furnitureManager.GetWorldPosFromTargetCamera(), Vector3.one * 2,
                        furnitureManager.GetSpriteName(false), 0, false, null, 0, 0.5f,
                        furnitureManager.buildingCategory != ORMAccessMst.BuildingCategory.food ? "Shop" : string.Empty);

			MainManager.instance.PlaySound(MainManager.SoundType.Box);
        }
		// ハーベストありなら
		else{
            boxItem.SetCancel();
            boxItem = null;
		}
	}

    /// <summary> 反転 </summary>
	public void ReverseWork(){
        if(furnitureManager == null){
            return;
        }
        // Uses the parameterless UpdateReverce overload, unlike CancelWork, which passes a saved
        // scale.
        furnitureManager.UpdateReverce();
    }

	/// <summary> 移動中更新 </summary>
	private void UpdateThrow(){
		// フリック動作中でない場合は
		if(!throwFlag){
			// Runs only while throwFlag is set.
			return;
		}

		// フリック動作中
		if(throwTimer > 0.0f){
			// Each frame the item moves by velocity × deltaTime × ThrowPower.
			throwTimer -= Time.deltaTime;
			transform.localPosition += velocity * Time.deltaTime * ThrowPower;

			// 壁との判定
			CollisionType	type = CheckCollisionWall();
			if(type.HasFlag(CollisionType.Left) || type.HasFlag(CollisionType.Right)){
				// Hitting a wall reverses that axis, so the item bounces.
				velocity.x = -velocity.x;
			}
			if(type.HasFlag(CollisionType.Up) || type.HasFlag(CollisionType.Down)){
				velocity.y = -velocity.y;
			}
			// 慣性
			velocity.x *= ThrowInertia;
			// Damping and gravity are applied once per frame without deltaTime. Example:
			// velocity.y 20 becomes 20 × 0.95 − 0.98 = 18.02.
			velocity.y *= ThrowInertia;
			// 重力
			velocity.y -= ThrowGravity;

			if(throwTimer <= 0.0f){
				// When time runs out the velocity is zeroed and stopAction gets the final
				// position.
				throwTimer = 0.0f;
				velocity = Vector3.zero;

				// 終了
				if(stopAction != null){
					stopAction(gameObject.transform.localPosition);
				}
			}
			else{
				// フリック動作後の処理
				if(throwAction != null){
					Vector3		vec = gameObject.transform.localPosition;
					// z carries the horizontal velocity to throwAction, in place of depth.
					vec.z = velocity.x;
					throwAction(vec);
				}
			}
		}
	}

	/// <summary> タッチイベント </summary>
	private void TouchEventDown(){
		// Presses are ignored while a cage window is open or a message blocked touches this frame.
		if(cageManager.CheckWindowOpen() || StationaryMove.TouchMessage){
			return;
		}

		touchDownFlag = true;
		touchMoveFlag = false;

		if(catchFlag){
			TouchMove.OtherCatch = true;
		}

		// A second press inside the double-press window clears touchFlag; a first press sets it
		// and starts the countdown in Update.
		if(touchFlag){
			pos = Vector3.zero;
			if(Input.touchCount > 0){
				touch = Input.GetTouch(0);
				pos = touch.position;
			}

			Init(false);
		}
		else{
			Init(true);
		}
	}

	/// <summary> タッチの再確認 </summary>
	private void TouchEventMove(){
		// Any Move message marks the press as a drag, so its release is no longer a tap.
		touchMoveFlag = true;
	}

	/// <summary> TouchEventの終了用 </summary>
	private void TouchEventUp(){
		// A plain tap is a press with no Move message on an item that is not caught; it triggers
		// the furniture's tap reaction.
		if(touchDownFlag && !touchMoveFlag && !catchFlag && furnitureManager != null){

			// 通常タップの場合は家具反応へ
			furnitureManager.FurnitureTap();
		}

		touchDownFlag = false;
		if(catchFlag){
			TouchMove.OtherCatch = false;
		}
	}

	/// <summary> タッチ後の位置を更新する </summary>
	private void UpdatePositionDatabase(){
		// Only a caught item with a manager is saved; it is clamped to the walls first so that the
		// stored position is in bounds.
		if(furnitureManager != null && catchFlag){

			// おうちの更新
			MainManager.instance.updateUserOuchiInfo = true;

			// 壁との位置調整
			CheckCollisionWall();

			// おくところ
			furnitureManager.UpdatePositionDatabase();
		}
	}

	/// <summary> 停止するかどうか </summary>
	private void TouchEventStationary(){

		// 移動必要かどうかの判定
		if(catchFlag || cageManager.CheckWindowOpen() || cageManager.CheckCatsCatch() || cageManager.CheckItemCatch()
				|| VisitMode() || notCatch || !touchDownFlag || StationaryMove.TouchMessage || CityTutorial.Tutorial){
			// Any blocking condition resets count, so the CatchLimit hold must be continuous; a
			// caught item never re-enters SetStationary here.
			count = 0.0f;
			return;
		}

		// 移動中
		count += Time.deltaTime;

		// 移動開始
		if(count >= CatchLimit){
			// Public and callable directly, which skips the hold timer and its checks.
			SetStationary();
		}
	}

	/// <summary> 移動可能にする </summary>
	public void SetStationary(){
		// Setting OtherCatch here is undone by TouchEventUp or UpdateTouch on release.
		TouchMove.OtherCatch = true;

		// のもと
		StationaryMove.NowStationaryMove = this;

		// 情報更新
		count = 0.0f;
		catchFlag = true;
		// The body becomes non-kinematic but FreezeAll, so it raises collision callbacks without
		// moving; the tile appears in cyan.
		SetKinematic(false);

		// 当たり判定カウント初期化
		collisionCounter = 0;

		if(moveParent != null){
			moveParent.SetActive(true);
		}

		// The half-transparent sprites mark the caught state; InitStationary restores full alpha
		// and white.
		for(int ii=0, ii_max=stationarySpriteList.Count; ii<ii_max; ii++){
			if(stationarySpriteList[ii] == null){
				continue;
			}

			stationarySpriteList[ii].alpha = 0.5f;
		}

		for(int ii=0, ii_max=spriteRendererList.Count; ii<ii_max; ii++){
			if(spriteRendererList[ii] == null){
				continue;
			}

            spriteRendererList[ii].color = alphaHalf;
		}

		// 座標記録
		catchPos = Vector3.zero;
		// catchPos stays zero when there is no touch, as when SetStationary is called without a
		// finger down.
		if(Input.touchCount > 0){
			touch = Input.GetTouch(0);
			catchPos = touchPos = touch.position;
		}
		catchObjectPos = gameObject.transform.localPosition;
		// Falls back to Vector3.one without an animation parent, so CancelWork would pass a facing
		// of x = 1.
		catchObjectScl = ((furnitureManager != null && furnitureManager.animationParent != null) ? furnitureManager.animationParent.transform.localScale : Vector3.one);
	}

	/// <summary> 移動不可にする </summary>
	public void InitStationary(){
		// Clears the global pointer only if this item was the caught one, so other items calling
		// this leave it alone.
		if(catchFlag){
			// もの初期化
			StationaryMove.NowStationaryMove = null;
		}

		// 情報更新
		count = 0.0f;
		catchFlag = false;
		SetKinematic(true);
		// Clearing inCollision and the counter here means the next catch starts with no overlaps
		// counted.
		inCollision	= false;

		// 当たり判定カウント初期化
		collisionCounter = 0;

		if(moveParent != null){
			moveParent.SetActive(false);
		}

		for(int ii=0, ii_max=stationarySpriteList.Count; ii<ii_max; ii++){
			if(stationarySpriteList[ii] == null){
				continue;
			}

			stationarySpriteList[ii].alpha = 1.0f;
		}

		for(int ii=0, ii_max=spriteRendererList.Count; ii<ii_max; ii++){
			if(spriteRendererList[ii] == null){
				continue;
			}

			spriteRendererList[ii].color = Color.white;
		}
	}

	#region 壁による動き制限

	/// <summary>
	/// Bit flags, so one check can report a corner such as Left | Down; UpdateThrow tests them with
	/// HasFlag.
	/// </summary>
	public enum CollisionType{
		None		= 0,
		Up			= 1,
		Down		= 2,
		Left		= 4,
		Right		= 8,
	}

	/// <summary> 壁の大きさ調整 </summary>
	public void InitWall(){
		// Only the first call applies, and only in the scene named Cage; elsewhere the walls stay
		// at zero until another overload is called.
		if(init){		return;		}
		init = true;

		if(Application.loadedLevelName == "Cage"){
			InitWall(WallX, WallY, WallYTopGap, WallYUnderGap);
		}
	}

    public void InitWallReset(){
        InitWall(WallX, WallY, WallYTopGap, WallYUnderGap);
    }

	/// <summary> 壁の大きさ調整 </summary>
	public void InitWall(float wallX, float wallY, float wallYTopGap, float wallYUnderGap){
		this.wallX				= wallX;
		this.wallY				= wallY;
		this.wallYTopGap		= wallYTopGap;
		this.wallYUnderGap		= wallYUnderGap;

		if(boxCollider != null){
			// Example: a collider of size (200, 100) gives scaleHalf 100.
			if(boxCollider.size.x > boxCollider.size.y){
				scaleHalf = boxCollider.size.x / 2.0f;
			}
			else{
				scaleHalf = boxCollider.size.y / 2.0f;
			}
		}
	}

	/// <summary> 壁による動き制限 </summary>
	public CollisionType CheckCollisionWall(){
		CollisionType	returnType = CollisionType.None;

		// 壁判定を使用しないなら
		if(nonWall){
			return returnType;
		}

		// Uses the shared pos field, so it overwrites the value UpdateTouch stored.
		pos = gameObject.transform.localPosition;

		// Example with WallX 2048, scaleHalf 100 and no side gap: x is held inside [-1948, 1948].
		if(pos.x <= -wallX + scaleHalf + wallXLeftGap){
			pos.x = -wallX + scaleHalf + wallXLeftGap;
			returnType |= CollisionType.Left;
		}
		else if(pos.x >= wallX - scaleHalf - wallXRightGap){
			pos.x = wallX - scaleHalf - wallXRightGap;
			returnType |= CollisionType.Right;
		}

		// Example with WallY 400, scaleHalf 100 and both gaps 100: y is held inside [-200, 200];
		// only one of Up or Down can be set per call.
		if(pos.y <= -wallY + scaleHalf + wallYUnderGap){
			pos.y = -wallY + scaleHalf + wallYUnderGap;
			returnType |= CollisionType.Down;
		}
		else if(pos.y >= wallY - scaleHalf - wallYTopGap){
			pos.y = wallY - scaleHalf - wallYTopGap;
			returnType |= CollisionType.Up;
		}

		gameObject.transform.localPosition = pos;

		return returnType;
	}

	/// <summary> 訪問モードかどうか </summary>
	private bool VisitMode(){
		// Crops stay movable even in visit mode.
		if(furnitureManager != null && furnitureManager.itemType == ORMAccess.CategoryType.Crop){
			return false;
		}

		return VisitManager.VisitMode;
	}

	/// <summary> タイルを使用しない場合は使用しない </summary>
	public void TileCheck(bool tileCheckFlag, bool createFlag){
		// The instance overload passes its own fields with no extra renderer.
		TileCheck(gameObject, spriteRendererList, spriteRendererOrderList, null, tile, furnitureManager, catchFlag, tileCheckFlag, createFlag, moveParent, bottom);
	}
	
	public static void TileCheck(GameObject gameObject, List<SpriteRenderer> spriteRendererList, List<SpriteRenderer> spriteRendererOrderList, SpriteRenderer spriteRenderer, SpriteRenderer tile, FurnitureManager furnitureManager, bool catchFlag, bool tileCheckFlag, bool createFlag, GameObject moveParent, bool bottom){
		Vector3		vec = gameObject.transform.localPosition;

		// タイルチェック
		if(tileCheckFlag){
			int		x = 0;
			int		y = 0;

			if(createFlag){
				// C# % keeps the sign, so snapping truncates toward zero. Example: x = 250 gives
				// 250 − 40 = 210, and x = -50 gives 0, so every x in (-105, 105) maps to 0.
				x = (int)vec.x - ((int)vec.x % 105);
				y = (int)vec.y - ((int)vec.y % 53);
			}
			else{
				x = (int)vec.x - ((int)vec.x % 105);
				y = 0;

				// 奇数
				if(x / 105 % 2 == 0){
					y = (int)vec.y - ((int)vec.y % TileScaleY);
				}
				// 偶数
				else{
					y = (int)vec.y - ((int)vec.y % TileScaleY) + 53;
				}

				if(furnitureManager != null && furnitureManager.oddTile){
					// oddTile shifts the snapped x by one column after the row offset has been
					// chosen.
					x += 105;
				}
			}

			// 理想の座標に変更
			vec.x = x;
			vec.y = y;
		}

		// Spriteの描画順を変更
		int			depth = (int)(-vec.y) / TileScaleY;
		// Example: y = 159 gives depth (int)(-159) / 106 = -1 and z = 10; a lower y gives a larger
		// depth and a higher sorting order.
		vec.z = -depth * DeltaPositionNum;

		if(furnitureManager != null && furnitureManager.buildingCategory == ORMAccessMst.BuildingCategory.crop
				|| bottom){
			// Crop items and items marked bottom are pushed 500 sort levels back and +500 in z.
			depth -= 500;


			vec.z += 500;

		}

		if(spriteRendererList != null){
			for(int ii=0, ii_max=spriteRendererList.Count; ii<ii_max; ii++){
				if(spriteRendererList[ii] == null){
					continue;
				}

				spriteRendererList[ii].sortingOrder = depth;
				if(catchFlag){
					// While caught, z becomes -9999, but only if at least one non-null renderer is
					// handled below.
					vec.z = -9999;
				}
			}
		}

		// PlantationのTAKO用
		if(spriteRendererOrderList != null){
			for(int ii=0, ii_max=spriteRendererOrderList.Count; ii<ii_max; ii++){

				if(spriteRendererOrderList[ii] == null){
					continue;
				}

				spriteRendererOrderList[ii].sortingOrder = depth;
				if(catchFlag){
					vec.z = -9999;
				}
			}
		}

		if(spriteRenderer != null){
			spriteRenderer.sortingOrder = depth;
			if(catchFlag){
				vec.z = -9999;
			}
		}

		// 座標
		gameObject.transform.localPosition = vec;

		// 移動の場合に利用
		if(catchFlag && moveParent != null){
			// The move indicator follows the item only while it is caught.
			moveParent.transform.localPosition = vec;
		}

		// タイル
		if(tile != null){
			// The tile sorts one level below the item and sits at local x 0, y 0, one unit further
			// in z.
			tile.sortingOrder = depth - 1;

			vec.x = 0;
			vec.y = 0;
			vec.z = vec.z + 1;
			tile.transform.localPosition = vec;
		}
	}

	/// <summary> 当たり判定 </summary>
	public void OnCollisionEnter2D(Collision2D col){
		// Collisions count only while the item is caught; they mark the tile red and block
		// FinishWork.
		if(catchFlag){
			collisionCounter++;

			for(int ii=0, ii_max=spriteRendererList.Count; ii<ii_max; ii++){
				if(spriteRendererList[ii] == null){
					continue;
				}

				spriteRendererList[ii].color = alphaHalf;
			}

			// タイルの色の変更
			TileColorChange(true, false);
			// 当たり判定が入ったとして判定
			inCollision = true;
		}
	}

	/// <summary> 当たり判定（終了） </summary>
	public void OnCollisionExit2D(Collision2D col){
		if(catchFlag){
			collisionCounter--;

			// The tile turns cyan and placement is allowed again only when every overlap has
			// ended.
			if(collisionCounter == 0){
				for(int ii=0, ii_max=spriteRendererList.Count; ii<ii_max; ii++){
					if(spriteRendererList[ii] == null){
						continue;
					}

					spriteRendererList[ii].color = alphaHalf;
				}

				// タイルの色の変更
				TileColorChange(true, true);
				// 当たり判定が外れたとして判定
				inCollision = false;
			}
		}
	}

	/// <summary> 色を変更 </summary>
	private void TileColorChange(bool active, bool entry){
		if(tile == null){
			return;
		}

		tile.gameObject.SetActive(active);
		if(active){
			// entry false gives red, meaning blocked; entry true gives cyan.
			tile.color = (!entry ? redHalf : cyanHalf);
		}
	}

	/// <summary> 当たり判定を行う </summary>
	public void SetKinematic(bool isKinematic){
		if(rigidbody != null){

			rigidbody.isKinematic = isKinematic;
			// Non-kinematic pairs with FreezeAll, and kinematic pairs with None.
			rigidbody.constraints = (!isKinematic ? RigidbodyConstraints2D.FreezeAll : RigidbodyConstraints2D.None);
		}

		// The tile shows only while the body is non-kinematic, that is, while the item is caught.
		TileColorChange(!isKinematic, true);
	}

	#endregion


    #region のはら動物屋さんにて追加

    // SpriteRendererの利用がある場合は初期化
    public void InitSpriteRenderer(){
		// Needs a manager to find the prefab name.
		if(furnitureManager == null){
			return;
		}

        // Prefabを消して作りなおし
        if(furnitureAnimation != null){
            // The previous animation instance is destroyed before a new one is loaded.
            Destroy(furnitureAnimation.gameObject);
            furnitureAnimation = null;
        }

        // inspectorの設定待つ
        string		prefabName = furnitureManager.GetSpriteRendererPrefabName();

		// nullなら作らない
		GameObject	animationObject = null;
		if(!string.IsNullOrEmpty(prefabName)){
			// The prefab is loaded from Resources by the manager's name; an empty or null name
			// leaves the plain sprite in use.
			animationObject = Instantiate(Resources.Load(prefabName)) as GameObject;
		}

		if(animationObject != null){
            // 作り直し
			furnitureAnimation = animationObject.GetComponent<FurnitureAnimation>();

            // リストの取得
			if(furnitureAnimation != null){
				// The prefab is parented under the animation parent if there is one, otherwise
				// under this object, with its local transform reset.
				furnitureAnimation.transform.parent = furnitureManager.animationParent != null ? furnitureManager.animationParent.transform : transform;
				furnitureAnimation.transform.localScale = Vector3.one;
                furnitureAnimation.transform.localEulerAngles = Vector3.zero;
                furnitureAnimation.transform.localPosition = Vector3.zero;

				// The new renderers join the list, so alpha, sorting order and collision tints
				// apply to them too.
				spriteRendererList.AddRange(furnitureAnimation.spriteRendererList);

				// タイルマップを作り直し
				TileCheck(false, false);
			}
		}

        // どちらかの設定
        if(furnitureManager != null && furnitureManager.spriteRenderer != null){
            // The manager's single sprite shows only when no animation prefab was created.
            furnitureManager.spriteRenderer.gameObject.SetActive(furnitureAnimation == null);
        }
	}
	#endregion
}
