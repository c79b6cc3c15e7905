/*
 * Runs one request slot driven by PostManager. Init works out the lock state from support-count
 * thresholds and loads the slot's saved Data. Update re-reads that Data every frame, shows a
 * countdown while time remains and disables the collider during it. Select forwards the slot to
 * PostManager, and SelectCheck shows the highlight only on the slot it is given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ORMAccessMst;

public class RequestItem : MonoBehaviour 
{
	/// <summary>
	/// Support needed for each slot index: slots 0 and 1 are open, slot 2 needs 100 and slot 3
	/// needs 400. The index must be 0 to 3.
	/// </summary>
	private readonly List<int> LockNumList = new List<int>(){ 0, 0, 100, 400 };

	private PostManager postManager = null;
	[SerializeField] private BoxCollider boxCllider = null;
	[SerializeField] GameObject selectObject = null;
	[SerializeField] GameObject lockObject = null;
	[SerializeField] GameObject conditionObject = null;
	[SerializeField] private UILabel conditionNumLabel = null;
	[SerializeField] GameObject requestObject = null;
	[SerializeField] UISprite requestIcon = null;
	[SerializeField] UILabel restTimeLabel = null;
	public int index = 0;
	private bool selectFlag = false;
	private bool lockFlag = false;

	[Serializable]
	public struct Data
	{
		public int mstId;
		public int index;
		public float time;
		public bool change;

		public Data(int mstId, int index, float time)
		{
			this.mstId = mstId;
			this.index = index;
			this.time = time;
			change = false;
		}

		/// <summary>
		/// Changes the instance it is called on and returns a copy. Time is clamped at 0, and
		/// change is set.
		/// </summary>
		public Data Change(float minusTime)
		{
			time -= minusTime;
			if(time < 0) time = 0f;

			change = true;

			return this;
		}
	}
	private Data data;
	
	private Mst_Item item = null;

	public bool Init(PostManager postManager, int index, bool prevLockFlag)
	{
		this.postManager = postManager;
		this.index = index;
		lockFlag = SaveData.instance.data.supportNum < LockNumList[index];
		// prevLockFlag is the previous slot's lock state. With supportNum 50, slot 2 shows the
		// remaining count 50 plus localized text "772", and slot 3 shows only the lock. The return
		// value can be passed on as the next slot's prevLockFlag.
		if(lockObject != null) lockObject.SetActive(prevLockFlag && lockFlag);
		if(conditionObject != null) conditionObject.SetActive(!prevLockFlag && lockFlag);
		if(conditionNumLabel != null) conditionNumLabel.text = (LockNumList[index] - SaveData.instance.data.supportNum) + LocalizationCustom.Get("772");

		data = SaveData.instance.GetRequestItemData(index);
		SetItem(data.mstId);

		return lockFlag;
	}

	public void SetItem(int mstId)
	{
		item = SaveData.instance.GetMstItem(mstId);
		bool hasItem = item != null;
		if(hasItem)
		{
			requestIcon.spriteName = FurnitureManager.GetItemSpriteName((MstItemCategory)item.category, item.item_id);
		}
		requestIcon.gameObject.SetActive(hasItem);
	}

	public int GetMstId()
	{
		return data.mstId;
	}

	public int GetSlotId()
	{
		// Slot ids are one-based.
		return data.index + 1;
	}

	public bool GetSpriteActive()
	{
		return requestIcon.gameObject.activeInHierarchy;
	}

	void Update()
	{
		data = SaveData.instance.GetRequestItemData(index);
		float restTime = data.time;
		bool restTimeFlag = restTime > 0 && !lockFlag;
		if(restTimeFlag)
		{
			// Formats as hh:mm:ss with hours taken modulo 60; for example, 3725 seconds shows
			// 01:02:05.
			restTimeLabel.text = ((int)(restTime/60f/60f) % 60).ToString("00") + ":" + ((int)(restTime/60) % 60).ToString("00") + ":" + ((int)restTime % 60).ToString("00");
		}
		// The slot cannot be tapped while its countdown runs.
		boxCllider.enabled = !restTimeFlag;
		requestObject.SetActive(restTimeFlag);
	}

	public void Select()
	{
		if(lockFlag) return;
		postManager.Select(this);
	}

	public void SelectCheck(RequestItem currentRequestItem)
	{
		selectFlag = currentRequestItem == this;
		selectObject.SetActive(selectFlag);
	}
}
