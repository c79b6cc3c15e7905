/*
 * Builds a grid of collection icons at startup and refreshes them each time the collection window
 * opens. Init clones the background strip NumType times and the item template NumType × Num times.
 * It keeps the item clones in saveCollectionList, so list index i lines up with saved collection
 * count i. OpenCollectionWindow compares the current counts with the previous snapshot held by
 * collectionManager to flag newly obtained items. It then saves the counts and stores the new
 * snapshot for the next open.
 */
using System.Linq;

using UnityEngine;
using System.Collections.Generic;

public class CollectionWindow : MonoBehaviour {

	/// <summary>
	/// Rows of the grid; with Num columns this gives 11 × 4 = 44 items, named "Collection 0" to
	/// "Collection 43".
	/// </summary>
	public const int NumType = 11;
	public const int Num = 4;
	private const int FrameWidth = 400;

	public MessageWindow collectionWindow;
	public GameObject scrollBgBase;
	public CollectionItem collectionItemBase;

	public CollectionManager collectionManager;

	private List<CollectionItem> saveCollectionList = new List<CollectionItem>();
	
	void Start () {
		Init();
	}

	/// <summary>
	///  コレクション貼る用のウィンドウを開く
	/// </summary>
	public void OpenCollectionWindow()
	{
		collectionWindow.openFlag = true;

		collectionManager.GetItemCheckAll();
		
		// TrimEnd drops the trailing separator so Split gives no empty last entry, e.g. "0_2_"
		// becomes ["0","2"].
		string[] oldList = collectionManager.oldCollectionListString.TrimEnd('_').Split('_');
		
		bool isFirstGet = false;
		int num = 0;
		for(int i=0,max=saveCollectionList.Count; i < max; i++){
			if(saveCollectionList[i] == null){
				continue;
			}
			isFirstGet = false;
			// Indices beyond the saved count list are treated as a count of 0.
			num = SaveData.instance.collectionNumList.Count <= i ? 0 : SaveData.instance.collectionNumList[i];
			if(oldList.Length > i){

				// An item counts as newly obtained only when its old count was 0 or less and it
				// now has one or more, e.g. old "0" and num 3 gives true.
				isFirstGet = int.Parse(oldList[i]) <= 0 && num > 0;
			}
			saveCollectionList[i].Init(num, isFirstGet);
		}
		
		if(SaveData.instance != null && SaveData.instance.data != null){
			SaveData.instance.SaveCollectionNumList();
		}
		
		if(collectionManager != null){
			// The snapshot is replaced after saving, so the next open flags only items gained
			// since this one.
			collectionManager.oldCollectionListString = SaveData.instance.data.collectionNum;
		}
	}

	/// <summary>
	/// 多重コレクションアイテムを作成
	/// </summary>
	private void Init()
	{
		if(!collectionItemBase || !scrollBgBase){
			return;
		}

		// 複製する背景画像やコレクション画像の位置を調整
		float iconWidthBold = 140f;
		for(int i = 0; i < NumType; i++){
			GameObject copyBack = Object.Instantiate(scrollBgBase);
			copyBack.transform.parent = scrollBgBase.transform.parent;
			copyBack.transform.localScale = Vector3.one;

			Vector3 pos = scrollBgBase.transform.localPosition;
			pos.y = scrollBgBase.transform.localPosition.y - i * iconWidthBold;
			copyBack.transform.localPosition = pos;
		}
		// The template strip is hidden once copied, so only the clones show.
		scrollBgBase.SetActive(false);

		// Example: a sprite 100 wide gives firstLeft -150, so the four columns sit at -150, -50,
		// 50 and 150.
		float firstLeft = -200 + collectionItemBase.sprite.width * 0.5f;
		float iconWidthPadding = 100;
		for(int i = 0; i < NumType; i++){
			for(int j = 0; j < Num; j++){
				CollectionItem copy = Object.Instantiate(collectionItemBase);
				copy.name = "Collection " + (i * Num + j).ToString();
				copy.transform.parent = collectionItemBase.transform.parent;
				copy.transform.localScale = Vector3.one;
				
				Vector3 pos = collectionItemBase.transform.localPosition;
				pos.y = collectionItemBase.transform.localPosition.y - i * iconWidthBold;
				pos.x = firstLeft + j * iconWidthPadding;
				copy.transform.localPosition = pos;

				copy.SetType(i * Num + j);

				saveCollectionList.Add(copy);
			}
		}
		// The item template is hidden last, after every clone has copied its position and parent.
		collectionItemBase.gameObject.SetActive(false);
	}
}
