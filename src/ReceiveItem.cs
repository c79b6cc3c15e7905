/*
 * Shows one received request from another user as a list row. Init fills the row's icons and name
 * from a PostManager.ReceiveData. Check hands the row back to PostManager for confirmation.
 * ReceiveSuccess raises both support counters, takes one of the item out of city stock and saves.
 */
using UnityEngine;

public class ReceiveItem : MonoBehaviour 
{
	private PostManager postManager = null;

	[SerializeField] private UISprite animalIcon = null;
	[SerializeField] private UISprite itemIcon = null;
	[SerializeField] private UISprite coinIcon = null;
	[SerializeField] private UISprite diamondIcon = null;
	[SerializeField] private UILabel userName = null;
	private int itemNum = 0;

	private PostManager.ReceiveData receiveData;
	public void Init(PostManager postManager, PostManager.ReceiveData receiveData)
	{
		this.postManager = postManager;
		this.receiveData = receiveData;
		// The animal icon is set only for a positive iconId; otherwise the sprite the row already
		// had stays.
		if(0 < receiveData.iconId) animalIcon.spriteName = "chara_" + receiveData.iconId + "_1";
		itemIcon.spriteName = FurnitureManager.GetItemSpriteName(receiveData.category, receiveData.itemId);
		// Read once here and passed as-is by Check, so it does not follow later stock changes.
		itemNum = SaveData.instance.GetItemCityNum(receiveData.category, receiveData.itemId);

		bool diamondFlag = 0 < receiveData.diamond;
		// With no diamond reward the diamond icon is hidden and the coin icon is moved to the
		// centre.
		if(! diamondFlag) coinIcon.transform.localPosition = Vector3.zero;
		diamondIcon.gameObject.SetActive(diamondFlag);

		userName.text = receiveData.userName;
	}

	public void Check()
	{
		postManager.CheckReceiveRequest(this, userName.text, itemIcon.spriteName, itemNum);
	}

	public int GetRequestId()
	{
		return receiveData.requestId;
	}

	public void ReceiveSuccess()
	{
		++SaveData.instance.data.supportNum;
		++SaveData.instance.data.dailySupportNum;
		// Passes -1, so exactly one of the requested item is removed from city stock.
		SaveData.instance.AddItemCity(receiveData.category, receiveData.itemId, -1, true);
		SaveData.instance.Save();
	}
}
