using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The cage (or town) the player arranges: knows the placed movable items and the animals, and
/// tells touch handlers whether a window is open or something is being held.
/// </summary>
public class CageManager : MonoBehaviour
{
	// 家具の着せ替え画面
	public static bool DressUpScene = false;

	// 配置した動かせる家具（StationaryMove が Start で登録する）
	public List<StationaryMove> moveItemList = new List<StationaryMove>();
	// ケージの動物
	public List<CatManager> catList = new List<CatManager>();

	public DecorationManager decorationManager;

	// 着せ替えチュートリアルの案内と、案内しているアイテム
	public GameObject dressTutorial;
	public int dressTutorialItemNo = 1;
	private const string DressTutorialKey = "DressTutorialKey";

	void Start()
	{
		// 済んでいれば案内を出さない
		if (dressTutorial != null && PlayerPrefs.GetInt(DressTutorialKey, 0) == 1)
		{
			dressTutorial.SetActive(false);
		}
	}

	/// <summary> Whether any message window is shown, as TouchMove tests it. </summary>
	public bool CheckWindowOpen()
	{
		MessageWindow[] messageWindowList = Resources.FindObjectsOfTypeAll(typeof(MessageWindow)) as MessageWindow[];
		if (messageWindowList == null)
		{
			return false;
		}

		for (int i = 0, iMax = messageWindowList.Length; i < iMax; i++)
		{
			if (messageWindowList[i] == null) continue;

			if (messageWindowList[i].GetWindowActiveInHierarchy() && messageWindowList[i].enabled)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary> 動物をつかんでいるか </summary>
	public bool CheckCatsCatch()
	{
		for (int i = 0, iMax = catList.Count; i < iMax; i++)
		{
			if (catList[i] == null) continue;

			if (catList[i].catchFlag)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary> 家具をつかんでいるか </summary>
	public bool CheckItemCatch()
	{
		for (int i = 0, iMax = moveItemList.Count; i < iMax; i++)
		{
			if (moveItemList[i] == null) continue;

			if (moveItemList[i].catchFlag)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary> An animal rides the swing when it is placed under a swing. </summary>
	public bool CheckSwingCat()
	{
		for (int i = 0, iMax = catList.Count; i < iMax; i++)
		{
			if (catList[i] == null || catList[i].transform.parent == null) continue;

			if (catList[i].transform.parent.GetComponent<SwingManager>() != null)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Shows the furniture of a shop category with item itemId, or hides slot itemIdOrg when
	/// itemId is -1.
	/// </summary>
	public void ChangeFurnitureSprite(BuyDiamondWindow.Category category, int itemId, int itemIdOrg)
	{
		// 飾りは番号ごとの枠
		if (category == BuyDiamondWindow.Category.Decoration)
		{
			FurnitureManager decoration = decorationManager.decorationList[itemIdOrg - 1];
			decoration.gameObject.SetActive(itemId != -1);
			if (itemId != -1)
			{
				decoration.ChangeSprite(itemId);
			}
			return;
		}

		ORMAccess.CategoryType type = GetCategoryType(category);
		for (int i = 0, iMax = moveItemList.Count; i < iMax; i++)
		{
			if (moveItemList[i] == null || moveItemList[i].furnitureManager == null) continue;

			FurnitureManager furniture = moveItemList[i].furnitureManager;
			if (furniture.itemType != type) continue;

			if (itemId == -1)
			{
				// 外した家具だけ消す
				if (furniture.itemNo == itemIdOrg)
				{
					furniture.gameObject.SetActive(false);
				}
			}
			else
			{
				furniture.gameObject.SetActive(true);
				furniture.SetSprite(furniture.buildingCategory, itemId);
			}
		}
	}

	/// <summary> Marks the placed furniture of the chosen shop tab with its tile. </summary>
	public void ClickShopBowlTab(BuyDiamondWindow.Category category)
	{
		ORMAccess.CategoryType type = GetCategoryType(category);
		for (int i = 0, iMax = moveItemList.Count; i < iMax; i++)
		{
			if (moveItemList[i] == null || moveItemList[i].furnitureManager == null || moveItemList[i].tile == null) continue;

			moveItemList[i].tile.gameObject.SetActive(moveItemList[i].furnitureManager.itemType == type);
		}
	}

	/// <summary> Double tap on the ground: the animals turn and walk towards the point. </summary>
	public void DoubleTouch(Vector3 pos)
	{
		for (int i = 0, iMax = catList.Count; i < iMax; i++)
		{
			if (catList[i] == null || catList[i].catchFlag) continue;

			catList[i].SetDirection(pos.x < catList[i].transform.position.x ? -1f : 1f);
			catList[i].ChangeMotion(CatManager.MotionType.Walk);
		}
	}

	/// <summary>
	/// Closes the dress-up guide once the guided item is put on, and remembers that it was
	/// done.
	/// </summary>
	public void EndDressTutorial(int itemNo)
	{
		if (dressTutorial == null || !dressTutorial.activeSelf || itemNo != dressTutorialItemNo)
		{
			return;
		}

		dressTutorial.SetActive(false);
		PlayerPrefs.SetInt(DressTutorialKey, 1);
	}

	/// <summary> Cat..Swing shop categories map onto the user-item categories by offset. </summary>
	private static ORMAccess.CategoryType GetCategoryType(BuyDiamondWindow.Category category)
	{
		return (ORMAccess.CategoryType)((int)category - (int)BuyDiamondWindow.Category.Cat + 1);
	}
}
