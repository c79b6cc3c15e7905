using UnityEngine;

/// <summary>
/// One row of the item box: a building kept in the box. A tap takes it out to be placed on the
/// map; the placing building (StationaryMove) reports back whether it was placed or put back.
/// </summary>
public class BoxItem : MonoBehaviour
{
	public CreateFurniture createFurniture;
	//配置中は隠すボックスの画面
	public GameObject boxWindow;

	public ORMAccessMst.BuildingCategory buildingCategory;
	public int itemNo;
	public int identityNo;

	//ボックスから取り出して配置する
	public void OnClick()
	{
		if (createFurniture == null)
		{
			return;
		}
		if (boxWindow != null)
		{
			boxWindow.SetActive(false);
		}
		createFurniture.Create(buildingCategory, itemNo, identityNo, null, this);
	}

	//配置できた (ボックスから出た)
	public void SetSuccess()
	{
		// the placed row is in use again: its building runs its timers from the row
		createFurniture.currentFurniture.SetUseItem(true);
		CreateFurniture.AddFurnitureNum(buildingCategory, 1);
		gameObject.SetActive(false);
	}

	//配置をやめた (ボックスに戻す)
	public void SetCancel()
	{
		gameObject.SetActive(true);
		if (boxWindow != null)
		{
			boxWindow.SetActive(true);
		}
	}

	//配置が終わった: ボックスの行を消して画面を戻す
	public void FinishWork(Vector3 localPos)
	{
		if (boxWindow != null)
		{
			boxWindow.SetActive(true);
		}
		Destroy(gameObject);
	}
}
