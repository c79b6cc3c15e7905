using System.Collections.Generic;
using UnityEngine;

// The shop part of a scene, as the scene file would hold it: the shared buy window (BuyDiamondWindow) with
// its message window, the "not enough" check window and the coin shop prompt, the buy buttons that open
// it, and the atlases of MainManager's CatAtlasList that the rows draw from.
public static class ShopScene
{
	// the atlases that the MainManager prefab holds (once)
	public static CatAtlasList Atlases()
	{
		CatAtlasList atlases = MainManager.instance.catAtlasList;
		if (atlases.normalSprite == null)
		{
			GameObject go = atlases.gameObject;
			atlases.shopAtlas = Boot.Child(go, "ShopAtlas").AddComponent<UIAtlas>();
			atlases.itemAtlas = Boot.Child(go, "ItemAtlas").AddComponent<UIAtlas>();
			atlases.animetionAtlas = Boot.Child(go, "AnimetionAtlas").AddComponent<UIAtlas>();
			atlases.backgroundAtlas = Boot.Child(go, "BackgroundAtlas").AddComponent<UIAtlas>();
			atlases.collectionAtlas = Boot.Child(go, "CollectionAtlas").AddComponent<UIAtlas>();
			atlases.normalSprite = Boot.Child(go, "NormalSprite").AddComponent<UISprite>();
			atlases.normalSprite.atlas = Boot.Child(go, "NormalAtlas").AddComponent<UIAtlas>();
		}
		return atlases;
	}

	// a popup window (hidden until opened) with its body and text
	public static MessageWindow Window(GameObject parent, string name)
	{
		GameObject go = Boot.Child(parent, name);
		MessageWindow window = go.AddComponent<MessageWindow>();
		window.window = Boot.Child(go, "Window");
		window.label = Boot.Child(window.window, "Label").AddComponent<UILabel>();
		go.SetActive(false);
		return window;
	}

	// the "not enough coins / diamonds" prompt
	public static BuyCheckWindow CheckWindow(GameObject parent)
	{
		BuyCheckWindow check = Boot.Child(parent, "BuyCheckWindow").AddComponent<BuyCheckWindow>();
		check.messageWindow = Window(check.gameObject, "Message");
		return check;
	}

	// the shared buy window: its yes button starts the purchase (BuyStart); in direct mode the coin
	// button's message opens the coin shop prompt
	public static BuyDiamondWindow BuyWindow(GameObject parent)
	{
		Atlases();
		GameObject go = Boot.Child(parent, "BuyDiamondWindow");
		BuyDiamondWindow buy = go.AddComponent<BuyDiamondWindow>();
		buy.window = Window(go, "Message");
		GameObject body = buy.window.window;
		buy.title = Boot.Child(body, "Title").AddComponent<UILabel>();
		buy.text = Boot.Child(body, "Text").AddComponent<UILabel>();
		buy.text2 = Boot.Child(body, "Text2").AddComponent<UILabel>();
		buy.diamondText = Boot.Child(body, "Price").AddComponent<UILabel>();
		buy.itemSprite = Boot.Child(body, "Item").AddComponent<UISprite>();
		buy.currencySprite = Boot.Child(body, "Currency").AddComponent<UISprite>();
		buy.freeSprite = Boot.Child(body, "Free");
		buy.buySccessMethodList = new List<CallMethod>();
		buy.buyCloseMethodList = new List<CallMethod>();
		buy.checkWindow = CheckWindow(go);

		// the coin shop prompt stays active (its body hidden) so that the coin button's message reaches it
		MessageWindow coinShopWindow = Window(go, "CoinShopWindow");
		coinShopWindow.gameObject.SetActive(true);
		coinShopWindow.window.SetActive(false);
		typeof(BuyDiamondWindow).GetField("coinShopWindow", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(buy, coinShopWindow);
		buy.yesButton = Button(body, "YesButton", go, "BuyStart");
		buy.plusButton = Button(body, "PlusButton", null, string.Empty);
		buy.coinButton = Button(body, "CoinButton", coinShopWindow.gameObject, "Open");
		return buy;
	}

	// a shop row's buy button: a tap opens the window with the row of itemType
	public static BuyDiamondButton BuyButton(GameObject parent, BuyDiamondWindow buy, BuyDiamondButton.ItemType itemType)
	{
		BuyDiamondButton button = Boot.Child(parent, "BuyButton_" + itemType).AddComponent<BuyDiamondButton>();
		button.itemType = itemType;
		button.buyDiamondWindow = buy;
		button.priceLabel = Boot.Child(button.gameObject, "Price").AddComponent<UILabel>();
		button.currencySprite = Boot.Child(button.gameObject, "Currency").AddComponent<UISprite>();
		return button;
	}

	// an NGUI button that sends one message when tapped
	static GameObject Button(GameObject parent, string name, GameObject target, string methodName)
	{
		GameObject go = Boot.Child(parent, name);
		TouchMessage message = go.AddComponent<TouchMessage>();
		if (target != null)
		{
			message.sendObjects.Add(new TouchMessage.SendObject { sendObject = target, methodName = methodName, stringParam = string.Empty });
		}
		return go;
	}
}
