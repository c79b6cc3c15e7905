/*
 * Drives the building-move interface. While StationaryMove.NowStationaryMove is set, a panel
 * slides in and fades up, and the box and reverse buttons are enabled or greyed out from the moved
 * object's building data. A grid also pulses, and the public button handlers forward to the object
 * being moved. The static ObjectDown flag is recomputed every frame.
 */
using UnityEngine;
using CommonStruct;

public class SelectBuilding : MonoBehaviour {
	
	/// <summary>
	/// UnderLimit is a fraction of viewport height, DiffTime is the panel fade length in seconds,
	/// and GridTime is the grid pulse period in seconds.
	/// </summary>
	private const float UnderLimit = 0.4f;
	private const float DiffTime = 0.35f;
	private const float GridTime = 3.0f;
	private const float GridHalfTime = GridTime * 0.5f;
	
	[SerializeField]
	private UIPanel panel;

	[SerializeField]
	private Camera camera;

	[SerializeField]
	private UISprite boxSprite;

	[SerializeField]
	private BoxCollider boxSpriteCollider;

	[SerializeField]
	private UISprite reverceSprite;

	[SerializeField]
	private BoxCollider reverceSpriteCollider;

	[SerializeField]
	private GameObject moveParent;

	[SerializeField]
	private SpriteRenderer grid;

	public static bool ObjectDown = false;
	public static Vector3 DiffPos = new Vector3( 0.0f, -200.0f, 0.0f );


	Vector3 defaultPos;
	float diffTimer = 0.0f;
	float gridTimer = 0.0f;
	// Use this for initialization
	void Start () {

		if( panel == null ) { return; }
		// The panel's base position is captured once, at start.
		defaultPos = panel.transform.localPosition;

	}
	
	// Update is called once per frame
	void Update () {

		if( panel == null ){ return; }

		bool active = StationaryMove.NowStationaryMove != null;
		// ObjectDown becomes true when the moved object's viewport y is at most 0.4, that is, in
		// the lower 40% of the view.
		ObjectDown = false;

		if( active && camera != null )
		{
			Vector2 pos = camera.WorldToViewportPoint( StationaryMove.NowStationaryMove.transform.position );
			ObjectDown = pos.y <= UnderLimit;
		}


		// タイマー処理
		diffTimer += active ? Time.deltaTime : -Time.deltaTime;
		// diffTimer is clamped to the range 0 to 0.35 s, so the fade reverses smoothly if movement
		// starts or stops partway through.
		if( diffTimer < 0.0f )				{ diffTimer = 0.0f; }
		else if( DiffTime < diffTimer )		{ diffTimer = DiffTime; }

		float ratio = diffTimer / DiffTime;
		// At ratio 0 the panel sits 200 units below its base with alpha 0; at ratio 1 it is at the
		// base. The base is local zero when ObjectDown is true, and the start position otherwise.
		panel.transform.localPosition = ( ObjectDown ? Vector3.zero : defaultPos ) + ( DiffPos * ( 1.0f - ratio ) );
		panel.alpha = ratio;


		// boxのアクティブ管理
		if( boxSprite != null )
		{
			// Boxing is allowed only for an item whose use_flag is not OrderBox, and never for
			// post, shop or restaurant buildings.
			if( active && StationaryMove.NowStationaryMove.furnitureManager != null && StationaryMove.NowStationaryMove.furnitureManager.useItem != null )
			{
				// 施設で店と郵便局とレストランは箱に入れられないように
				if( 
					StationaryMove.NowStationaryMove.furnitureManager.buildingCategory == ORMAccessMst.BuildingCategory.post ||
					StationaryMove.NowStationaryMove.furnitureManager.buildingCategory == ORMAccessMst.BuildingCategory.shop ||
					StationaryMove.NowStationaryMove.furnitureManager.buildingCategory == ORMAccessMst.BuildingCategory.restaurant
				)
				{ boxSprite.alpha = 0.5f; }
				else
				{ boxSprite.alpha = ( StationaryMove.NowStationaryMove.furnitureManager.useItem.use_flag != (int)UseFlag.OrderBox ? 1.0f : 0.5f ); }
			}
			else
				{ boxSprite.alpha = 0.5f; }


			if( boxSpriteCollider != null )
			{
				// The collider is enabled only at full alpha, so a greyed-out button takes no
				// input.
				boxSpriteCollider.enabled = boxSprite.alpha == 1.0f;
			}
		}
		
		// reverceのアクティブ管理
		if( reverceSprite != null )
		{
			// Reversing is allowed when mstBuilding has a non-zero reverce. Without mstBuilding,
			// it is allowed only for shop and post.
			if( active && StationaryMove.NowStationaryMove.furnitureManager != null )
			{
				// mst_boldingがあり、可能の施設は緑
				if( StationaryMove.NowStationaryMove.furnitureManager.mstBuilding != null )
					{ reverceSprite.alpha = ( StationaryMove.NowStationaryMove.furnitureManager.mstBuilding.reverce != 0 ? 1.0f : 0.5f ); }
				// ない場合で店と郵便局は支援物の反転ができないので、みどり
				else if( 
					StationaryMove.NowStationaryMove.furnitureManager.buildingCategory == ORMAccessMst.BuildingCategory.shop ||
					StationaryMove.NowStationaryMove.furnitureManager.buildingCategory == ORMAccessMst.BuildingCategory.post
				)
				{ reverceSprite.alpha = 1.0f; }
				else
				{ reverceSprite.alpha = 0.5f; }
			}
			else
				{ reverceSprite.alpha = 0.5f; }


			if( reverceSpriteCollider != null )
			{
				reverceSpriteCollider.enabled = reverceSprite.alpha == 1.0f;
			}
		}

		// ゲームオブジェクトのアクティブ管理
		if( moveParent != null && StationaryMove.NowStationaryMove == null )
		{
			// moveParent is switched off when nothing is moving; this method never switches it on.
			moveParent.SetActive( false );
		}

		// grid
		if( grid != null )
		{
			bool wasActive = grid.gameObject.activeSelf;
			grid.gameObject.SetActive( StationaryMove.NowStationaryMove != null );

			// アクティブのみ
			if( grid.gameObject.activeSelf )
			{
				// The timer restarts when the grid becomes active, so each pulse begins at alpha
				// 0.
				if( wasActive != grid.gameObject.activeSelf ) { gridTimer = 0.0f; }

				gridTimer += Time.deltaTime;

				float alpha = 1.0f;

				if( gridTimer > GridTime )
				{
					gridTimer -= GridTime;
				}

				// A triangle wave over 3 s: alpha is 0.5 at 0.75 s, 1 at 1.5 s, and back to 0.5 at
				// 2.25 s.
				if( gridTimer <= GridHalfTime ){ alpha = gridTimer / GridHalfTime; }
				else{ alpha = 1.0f - ( gridTimer - GridHalfTime ) / GridHalfTime; }

				if( alpha > 1.0f ) { alpha = 1.0f; }
				else if( alpha < 0.0f ) { alpha = 0.0f; }

				grid.color = new Color( 1.0f, 1.0f, 1.0f, alpha );
			}
		}

	}

	/// <summary>
	/// 移動完了
	/// </summary>
	public void BuildingMoveFinish()
	{
		if( StationaryMove.NowStationaryMove == null ) { return; }

		StationaryMove.NowStationaryMove.FinishWork();
	}


	/// <summary>
	/// 移動キャンセルボタン
	/// </summary>
	public void BuildingMoveCancel()
	{
		BuindlingMoveCancelCode();
	}

	/// <summary>
	/// BOXボタン
	/// </summary>
	public void BuildingBox()
	{
		if( StationaryMove.NowStationaryMove == null ) { return; }
		
		StationaryMove.NowStationaryMove.BoxWork();
	}


	/// <summary>
	/// 反転ボタン
	/// </summary>
	public void BuildingReverse()
	{
		if( StationaryMove.NowStationaryMove == null ) { return; }
		
		StationaryMove.NowStationaryMove.ReverseWork();
	}



	/// <summary>
	/// 移動キャンセルボタン
	/// </summary>
	public static void BuindlingMoveCancelCode()
	{
		// Static, so a move can be cancelled without a reference to this component.
		if( StationaryMove.NowStationaryMove == null ) { return; }

		StationaryMove.NowStationaryMove.CancelWork();
	}
}
