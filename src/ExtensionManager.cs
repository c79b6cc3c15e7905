/*
 * Shows the area's expansion level: it places the left and right extension markers, loads the grid
 * and ground sprites for that level and shifts the collider parents outward. The size is 12 plus 2
 * for each extension stored in save data. Update compares the saved extension count with the one
 * recorded by the last Set and calls Set(true) on a change to start the matching animation.
 * Set(false) re-applies the layout at Start. OpenExtensionWindow checks the player level and sets
 * the coin price before opening the purchase window.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExtensionManager : MonoBehaviour
{
    public  const   int	    DefaultSize	    = 12;
    private const   int     ExtensionSize   = 2;

    [SerializeField] private SpriteRenderer		grid;
    [SerializeField] private SpriteRenderer		ground;
    
    [SerializeField] private GameObject		    extensionL;
    [SerializeField] private GameObject		    extensionR;

    [SerializeField] private GameObject		    collider2DSEParent;
    [SerializeField] private GameObject		    collider2DSWParent;
    [SerializeField] private GameObject		    animalCollider2DSEParent;
    [SerializeField] private GameObject		    animalCollider2DSWParent;

    [SerializeField] private BuyDiamondButton	buyDiamondButton;
    [SerializeField] private MessageWindow	    extensionWindow;
	[SerializeField] private MessageWindow		notEnoughLevelWindow;
	[SerializeField] private UILabel			notEnoughLevelWindowText;

    [SerializeField] private List<Animator> extensionAnimeList = new List<Animator>();

    private int index;
    private int prevExtension;	

	/// <summary>
	/// Marker positions by index; at index 3 or more the markers are hidden. The right marker
	/// mirrors the left one's x.
	/// </summary>
	readonly List<Vector3> extensionPos		= new List<Vector3>() { new Vector3( -949f,  -381f, 0f),
																	new Vector3(-1058f,  -538f, 0f),
																	new Vector3(-1158f,  -695f, 0f),	};
    /// <summary>
    /// Coin prices by index; OpenExtensionWindow does nothing once index reaches 3.
    /// </summary>
    readonly List<int> extensionPrice       = new List<int>(){ 5000, 50000, 200000 };

	/// <summary>
	/// 仕切りのサイズを取得する
	/// </summary>
    public static int GetSize() {
        // e.g. extension 2 gives 12 + 2 × 2 = 16; without save data the size stays 12.
        int size = DefaultSize;
        if( SaveData.instance != null && SaveData.instance.data != null ){
            size += GetExtensionSize();
        }
        return size;
    }

	/// <summary>
	/// 仕切りの増加分を返す
	/// </summary>
    public static int GetExtensionSize() {
        return SaveData.instance.data.extension * ExtensionSize;
    }

	void Start() {
        Set(false);
	}

	// 拡張後の背景に変更
	public void Set( bool extensionFlag ){

		if( SaveData.instance == null || SaveData.instance.data == null || SaveData.instance.data.extension < 0 ) return;
			
		// Recording the count here means Update's comparison triggers Set(true) only once for each
		// change.
		prevExtension = SaveData.instance.data.extension;
		int extension	= prevExtension + 1;

		// index equals the saved extension count, and animeIndex is one less. After the first
		// purchase (extension 1), index is 1 and animation entry 0 plays.
		index = extension - 1;
		int animeIndex	= index - 1;

		if( extensionFlag == false )
		{
			bool active = index < extensionPos.Count;
			if (active)
			{
				Vector3	pos	= extensionPos[index];
				extensionL.transform.localPosition	= pos;
				pos.x	= -pos.x;
				extensionR.transform.localPosition	= pos;
			}
			extensionR.SetActive(active);
			extensionL.SetActive(active);

			// Sprite names use extension + 1, so extension 0 loads grid_1 and ground_1.
			grid.sprite			= Resources.Load ("Sprite/City/grid_"    + extension, typeof(Sprite)) as Sprite;
			ground.sprite		= Resources.Load ("Sprite/City/ground_"    + extension, typeof(Sprite)) as Sprite;

			// Each extension step moves the SE parent by (211, -106) and the SW parent by (-211,
			// -106), e.g. index 2 puts SE at (422, -212).
			collider2DSEParent.transform.localPosition		= new Vector3((211 * index),  (-106 * index), 0f);
			collider2DSWParent.transform.localPosition		= new Vector3((-211 * index), (-106 * index), 0f);

			animalCollider2DSEParent.transform.localPosition= new Vector3((211 * index),  (-106 * index), 0f);
			animalCollider2DSWParent.transform.localPosition= new Vector3((-211 * index), (-106 * index), 0f);
		}
		// アニメーションを実行
		else if( animeIndex >= 0 && extensionAnimeList != null && extensionAnimeList.Count > animeIndex )
		{
		    extensionAnimeList[animeIndex].gameObject.SetActive(true);
		} 
	}

	// 拡張ウィンドウを開く
	public void OpenExtensionWindow() {
		if (buyDiamondButton == null || extensionPrice.Count <= index) return;

		//	level確認。
		SaveData.Level	level	= SaveData.instance.GetLevel();
		if (level == null || level.currentLevel == null) return;
		// When the saved extension count has reached the current level's extended_lv, the
		// not-enough-level window opens with the next required level from GetNextExtensionLevel,
		// and no purchase is offered.
		if (level.currentLevel.extended_lv <= SaveData.instance.data.extension)
		{
			//	error。でれん。
			int	nextExtensionLevel	= SaveData.instance.GetNextExtensionLevel(SaveData.instance.data.extension);
			notEnoughLevelWindowText.text	=LocalizationCustom.Get("720", LocalizationCustom.LocalizeType.Normal)
												+ nextExtensionLevel
												+ LocalizationCustom.Get("721", LocalizationCustom.LocalizeType.Normal);
			notEnoughLevelWindow.openFlag	= true;
			return;
		}

		int type = (int)buyDiamondButton.itemType;
		// Currency and price are written into the static itemList entry for this button's type
		// before the window opens, e.g. index 1 sets 50000 coins.
		BuyDiamondButton.itemList[type].currency = BuyDiamondButton.CurrencyType.Coin;
		BuyDiamondButton.itemList[type].itemPrice = extensionPrice[index];
		extensionWindow.openFlag = true;
	}

	public void Update() {
		if( SaveData.instance == null || SaveData.instance.data == null || SaveData.instance.data.extension < 0 ) return;

		if( prevExtension != SaveData.instance.data.extension ){
			Set( true );
		}
	}
}
