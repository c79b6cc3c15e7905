/*
 * Wraps a MessageWindow as a popup: each frame it refreshes the window text from a localized
 * entry, opens and closes the window on request, resets CatManager.CheckHaveItemCount on close,
 * and passes tab opening on to a furniture ShopWindow.
 */
using UnityEngine;

/// <summary>
/// ポップアップウィンドウの処理
/// </summary>
public class FeelingCheckWindow : MonoBehaviour {

	[SerializeField]
	private MessageWindow messageWindow;

	public ShopWindow furnitureShopWindow;

    void Update()
    {
        if (messageWindow != null)
        {
            // The text is reassigned every frame, so it follows the current localization while the
            // window exists.
            messageWindow.text = LocalizationCustom.Get("483", LocalizationCustom.LocalizeType.Normal);
        }
    }

    /// <summary>
    /// ウィンドウを開く関数
    /// </summary>
    public void OpenWindow() {
        if (messageWindow != null)
        {
			messageWindow.Open();
		}
	}

    /// <summary>
    /// ウィンドウを閉じる関数
    /// </summary>
    public void CloseWindow()
    {
		CatManager.CheckHaveItemCount = 0;

		if (messageWindow != null)
        {
            messageWindow.Close();
        }
    }

	public void SetTabOpen()
	{
		if (furnitureShopWindow == null)
		{
			return;
		}
		
		furnitureShopWindow.SetTabOpen ();
	}
}
