using UnityEngine;

/// <summary>
/// One step (1 to 3) of an animal's request in the request window: icon, progress, stamp and the
/// shortcut button. Step columns of the user row: step 1 state01/use_flag, step 2 state02/state08,
/// step 3 state07/state09 (the same mapping as OrderManager).
/// </summary>
public class AnimalOrderItem : MonoBehaviour
{
	// 進行状態 (use_flag / state08 / state09)
	public enum SituationType
	{
		Exclusion = -1,//目標達成(パズルから除外)
		Normal = 0,//進行中
		Complete = 1,//ダイヤで完了
	}

	[HideInInspector]
	public OrderManager orderManager;

	public int index;
	public int mstItemId;
	public int mstId;

	public UISprite iconSprite;
	public UILabel progressLabel;
	public GameObject completeStamp;
	public GameObject goButton;

	private int orderType = -1;
	private int needItemNum = 0;

	/// <summary>
	/// A step is finished when it does not exist (order type -1) or has left the Normal situation.
	/// </summary>
	public static bool Check(int orderType, int situation)
	{
		return orderType == -1 || situation != (int)SituationType.Normal;
	}

	/// <summary>
	/// True when every step of the row's order is finished and the reward is not received yet
	/// (state10 = 1 marks a received reward).
	/// </summary>
	public static bool CheckCompleteButNotSee(Tbl_User_Item tblUserItem)
	{
		if (tblUserItem == null || tblUserItem.state10 == 1 || SaveData.instance.mstOrderList == null)
		{
			return false;
		}
		Mst_Order mstOrder = null;
		for (int j = 0, jMax = SaveData.instance.mstOrderList.Count; j < jMax; j++)
		{
			if (SaveData.instance.mstOrderList[j] != null && SaveData.instance.mstOrderList[j].id == tblUserItem.item_id)
			{
				mstOrder = SaveData.instance.mstOrderList[j];
				break;
			}
		}
		if (mstOrder == null)
		{
			return false;
		}
		return Check(mstOrder.order_type_1, tblUserItem.use_flag) && Check(mstOrder.order_type_2, tblUserItem.state08) && Check(mstOrder.order_type_3, tblUserItem.state09);
	}

	//表示の初期化
	public void Init(int index, Mst_Order mstOrder, int progress, int situation)
	{
		this.index = index;
		mstId = mstOrder.id;
		SetStep(index, mstOrder);

		// A step the order does not have is hidden.
		gameObject.SetActive(orderType != -1);
		if (orderType == -1)
		{
			return;
		}

		if (iconSprite != null)
		{
			iconSprite.spriteName = "pict_order_" + (orderType + 1);
		}
		UpdateView(progress, situation);
	}

	//目標を満たしているか
	public bool UpdateCondition(int index, Mst_Order mstOrder, int progress)
	{
		SetStep(index, mstOrder);
		if (orderType == -1)
		{
			return true;
		}
		if (progressLabel != null)
		{
			progressLabel.text = progress + "/" + needItemNum;
		}
		return progress >= needItemNum;
	}

	//保存された状態から表示を更新
	public void CheckComplete()
	{
		if (orderType == -1)
		{
			return;
		}
		int progress;
		int situation;
		GetState(SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Order, mstId), out progress, out situation);
		UpdateView(progress, situation);
	}

	//ダイヤで目標達成にする
	public void Complete()
	{
		Tbl_User_Item tblUserItem = SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Order, mstId);
		if (tblUserItem == null)
		{
			return;
		}
		switch (index)
		{
			case 0:
				tblUserItem.state01 = needItemNum;
				tblUserItem.use_flag = (int)SituationType.Complete;
				break;
			case 1:
				tblUserItem.state02 = needItemNum;
				tblUserItem.state08 = (int)SituationType.Complete;
				break;
			case 2:
				tblUserItem.state07 = needItemNum;
				tblUserItem.state09 = (int)SituationType.Complete;
				break;
		}
		SaveData.instance.oRMAccess.UpdateDataItemOrder(tblUserItem);

		UpdateView(needItemNum, (int)SituationType.Complete);
		orderManager.CheckComplete();
	}

	//ショートカットボタン
	public void ClickGo()
	{
		orderManager.ClickGo(index, this);
	}

	//Goボタン(くつろぐ): 依頼の画面を閉じて街へ
	public void ClickCreateGo()
	{
		orderManager.CloseAllWindow();
	}

	private void SetStep(int index, Mst_Order mstOrder)
	{
		switch (index)
		{
			case 0:
				orderType = mstOrder.order_type_1;
				mstItemId = mstOrder.need_item_id_1;
				needItemNum = mstOrder.need_item_num_1;
				break;
			case 1:
				orderType = mstOrder.order_type_2;
				mstItemId = mstOrder.need_item_id_2;
				needItemNum = mstOrder.need_item_num_2;
				break;
			case 2:
				orderType = mstOrder.order_type_3;
				mstItemId = mstOrder.need_item_id_3;
				needItemNum = mstOrder.need_item_num_3;
				break;
			default:
				orderType = -1;
				break;
		}
	}

	private void GetState(Tbl_User_Item tblUserItem, out int progress, out int situation)
	{
		progress = 0;
		situation = (int)SituationType.Normal;
		if (tblUserItem == null)
		{
			return;
		}
		switch (index)
		{
			case 0:
				progress = tblUserItem.state01;
				situation = tblUserItem.use_flag;
				break;
			case 1:
				progress = tblUserItem.state02;
				situation = tblUserItem.state08;
				break;
			case 2:
				progress = tblUserItem.state07;
				situation = tblUserItem.state09;
				break;
		}
	}

	private void UpdateView(int progress, int situation)
	{
		bool done = Check(orderType, situation) || progress >= needItemNum;
		if (progressLabel != null)
		{
			progressLabel.text = progress + "/" + needItemNum;
		}
		if (completeStamp != null)
		{
			completeStamp.SetActive(done);
		}
		if (goButton != null)
		{
			goButton.SetActive(!done);
		}
	}
}
