/*
 * Shows a received item and its sender's name, and adds one of that item to city stock each time
 * Init runs.
 */
using UnityEngine;
using ORMAccessMst;

public class RequestGetItem : MonoBehaviour 
{
	[SerializeField] private UISprite itemIcon = null;
	[SerializeField] private UILabel nameLabel = null;
	public void Init(PostManager.ReceiveData receiveData)
	{
		itemIcon.spriteName = FurnitureManager.GetItemSpriteName(receiveData.category, receiveData.itemId);
		nameLabel.text = receiveData.userName;

		SaveData.instance.AddItemCity(receiveData.category, receiveData.itemId, 1, false);
	}
}
