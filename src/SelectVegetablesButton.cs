/*
 * A single button in the vegetable window that shows the icon, growth time and owned count for
 * master item index + 1 and starts planting mode. SelectVegetables.Open sets index and
 * selectVegetables right after instantiating, before Start runs. Pointer down stores this index as
 * the crop to plant and marks the button pressed. A click clears the mark. Leaving the button
 * while it is still pressed turns on CropMode and closes the owning window.
 */
using UnityEngine;
using Zukan;

/// <summary>
/// 野菜ウィンドウのボタン
/// </summary>
public class SelectVegetablesButton : MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler
    , UnityEngine.EventSystems.IPointerExitHandler,
    UnityEngine.EventSystems.IPointerClickHandler
{
    [HideInInspector]
    public SelectVegetables selectVegetables;

    [SerializeField]
    private UISprite icon;

    [SerializeField]
    private UILabel time;

    [SerializeField]
    private UILabel haveNum;

    public int index;

    // Set by a press and cleared by its click, so only a press dragged out starts crop mode.
    bool pressed;

    // Use this for initialization
    public void Start()
    {
        if (icon == null)
        {
            return;
        }
        // Index 0 gives sprite "vegetables_1", which matches the naming the window uses for the
        // dragged crop sprite.
        icon.spriteName = "vegetables_" + (index + 1);

        // The master time is divided by 60 and shown with a minutes suffix chosen by the current
        // language.
        time.text = SaveData.instance.GetMstItemTime(ORMAccessMst.MstItemCategory.vegetables, index + 1) / 60 + (LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Normal) ? "分" : "m");
    }

    void Update()
    {
        // Refreshed every frame so the count follows changes to the stock while the window is
        // open.
        haveNum.text = "x" + SaveData.instance.GetItemCityNum(ORMAccessMst.MstItemCategory.vegetables, index + 1);
    }

    /// <summary>
    /// ドラッグアウト
    /// </summary>
    public void OnDragOut()
    {
        SelectVegetables.CropMode = true;

        // Closing the window lets its Update stop accepting cancel taps, while CropMode keeps the
        // message window enabled.
        selectVegetables.Cancel();
    }

    /// <summary>
    /// 押した瞬間
    /// </summary>
    /// <param name="isDown"></param>
    void OnPress(bool isDown)
    {
        if (isDown == true)
        {
            SelectVegetables.CropIndex = index;
        }
        pressed = isDown;
    }

    public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (!pressed) return;
        pressed = false;
        OnDragOut();
    }

    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        OnPress(true);
    }

    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        OnPress(false);
    }

    private void TouchEventDown()
    {
        StationaryMove.TouchMessage = true;
    }
}
