/*
 * Builds and animates the vegetable selection window and tracks the planting and harvesting modes
 * that it shares with its buttons. Start records the background size and panel position that Open
 * and Update build on, so it must run before Open. Open replaces the old buttons with one clone
 * per vegetable master item, laid out in two rows, and widens the background for each extra
 * column. Update moves a timer toward the open or closed state, slides and fades the panel from
 * it, and then runs UpdateCropMode. The static CropMode, HarvestMode and CropIndex are set by the
 * buttons and cleared here when a touch ends.
 */
using UnityEngine;
using System.Collections.Generic;
using Zukan;

/// <summary>
/// 野菜ウィンドウの管理.表裏あり
/// </summary>
public class SelectVegetables : MonoBehaviour
{
    private const float DistanceX = 70f;//作物ボタンの距離

    private const float DistanceY = 30f;//作物ボタンの距離

    /// <summary>
    /// Viewport height at or below which the tracked object counts as low, so the panel opens at
    /// the local origin instead of its default position.
    /// </summary>
    private const float UnderLimit = 0.4f;//上に開くになるかの境目
    /// <summary>
    /// Length of the open and close animation in seconds, and the upper bound of diffTimer.
    /// </summary>
    private const float DiffTime = 0.35f;
    public static SelectVegetables Instance;

    [SerializeField]
    private UIPanel panel;

    [SerializeField]
    private Camera camera;

    [SerializeField]
    private Camera myCamera;

    [SerializeField]
    private MessageWindow messageWindow;

    [SerializeField]
    private UISprite currentCropSprite;

    [SerializeField]
    private UISprite background;

    [SerializeField]
    private BoxCollider cancelCollider;

    [SerializeField]
    private GameObject defaultFalseObject;

    [SerializeField]
    private GameObject hideObject;

    private Vector2 defaultSize;

    [SerializeField]
    private SelectVegetablesButton selectVegetablesButtonBase;

    public List<SelectVegetablesButton> selectVegetablesButtonList = new List<SelectVegetablesButton>();
    /// <summary>
    /// Offset of the fully closed panel; it shrinks to zero as the animation completes.
    /// </summary>
    private readonly Vector3 DiffPos = new Vector3(0, -200f, 0);
    private Vector3 defaultPos;
    /// <summary>
    /// Seconds of progress into the animation, kept between 0 and DiffTime.
    /// </summary>
    private float diffTimer;

    [SerializeField]
    private bool open;
    private Vector3 pos;
    private Touch touch;


    public static bool HarvestMode;//収穫モード
    public static bool CropMode;//作物モード
    public static int CropIndex;//作物の番号

    // Use this for initialization
    void Start()
    {
        Instance = this;
        if (panel == null)
        {
            return;
        }
        // Open resets the background to this size before widening it again.
        defaultSize = background.localSize;

        defaultPos = panel.transform.localPosition;
        
        if (defaultFalseObject != null)
        {
            defaultFalseObject.SetActive(false);
        }
    }

    /// <summary>
    /// 開く
    /// </summary>
    public void Open()
    {
        open = true;
        gameObject.SetActive(true);
        if (defaultFalseObject != null)
        {
            defaultFalseObject.SetActive(true);
        }
        //前持っていたボタンデータ削除
        for (int i = 0, max = selectVegetablesButtonList.Count; i < max; ++i)
        {
            if (selectVegetablesButtonList[i] == null)
            {
                continue;
            }
            Destroy(selectVegetablesButtonList[i].gameObject);
        }

        selectVegetablesButtonList.Clear();

        //野菜のボタン生成
        SelectVegetablesButton button = null;
        // Resets the width before any widening so repeated Open calls don't add to an already
        // widened background.
        background.SetDimensions((int)defaultSize.x, (int)defaultSize.y);


        // The template is activated while cloning so that the clones start active, and it is
        // hidden again after the loop.
        selectVegetablesButtonBase.gameObject.SetActive(true);

        for (int i = 0, max = SaveData.instance.GetMstItemListCount(ORMAccessMst.MstItemCategory.vegetables); i < max; ++i)
        {
            button = Instantiate(selectVegetablesButtonBase);
            button.transform.parent = selectVegetablesButtonBase.transform.parent;
            button.transform.localScale = selectVegetablesButtonBase.transform.localScale;
            button.transform.localEulerAngles = selectVegetablesButtonBase.transform.localEulerAngles;
            button.selectVegetables = this;
            // The button looks up master item index + 1 from this.
            button.index = i;
            pos = selectVegetablesButtonBase.transform.localPosition;
            if (max == 1)
            {
                pos.x = 0f;
                pos.y = 0f;
            }
            else if (max == 2)
            {
                pos.x = 0f;
                pos.y = i % 2 != 0 ? -DistanceY : DistanceY;
            }
            else
            {
                // Centers the columns, with two buttons to a column. For max = 5: -(35) * (4 / 2)
                // = -70, so i 0 and 1 get x -70, i 2 and 3 get x 0, and i 4 gets x 70. Integer
                // division gives max = 4 columns at -35 and 35.
                pos.x = -(DistanceX / 2) * ((max - 1) / 2) + DistanceX * (i / 2);
                pos.y = i % 2 != 0 ? -DistanceY : DistanceY;
            }
            button.transform.localPosition = pos;
            selectVegetablesButtonList.Add(button);
            // Each even index from 2 on starts a new column. With max = 5, i = 2 and i = 4 each
            // add 70 to the width.
            if (i >= 2 && i % 2 == 0)
            {
                background.SetDimensions(background.width + (int)DistanceX, (int)defaultSize.y);
            }
        }
        selectVegetablesButtonBase.gameObject.SetActive(false);
    }

    /// <summary>
    /// キャンセル
    /// </summary>
    public void Cancel()
    {
        open = false;
    }

    void Update()
    {
        if (panel == null)
        {
            return;
        }
        //開く・閉じるアニメーション
        bool openFlag = open;
        bool overUnderFlag = false;
        //上に開くかどうか
        if (openFlag && camera != null && StationaryMove.NowStationaryMove != null)
        {
            Vector2 viewport = camera.WorldToViewportPoint(StationaryMove.NowStationaryMove.transform.position);
            overUnderFlag = viewport.y <= UnderLimit;
        }

        diffTimer += openFlag == false ? -Time.deltaTime : Time.deltaTime;

        if (diffTimer < 0f)
        {
            diffTimer = 0f;
        }
        else if (diffTimer > DiffTime)
        {
            diffTimer = DiffTime;
        }


        // Normalized progress. For example, diffTimer 0.175 gives time 0.5, which puts the panel
        // 100 units below its base at half alpha.
        float time = diffTimer / DiffTime;
        panel.transform.localPosition =
            (overUnderFlag == false ? defaultPos : Vector3.zero) + DiffPos * (1f - time);
        panel.alpha = time;

        if (messageWindow != null)
        {
            // The message window also stays active during crop or harvest mode, even when the
            // panel is closed.
            messageWindow.enabled = time >= 1f || CropMode || HarvestMode;
        }
        if (cancelCollider != null)
        {
            // Cancel taps are accepted only once the panel is fully open.
            cancelCollider.enabled = time >= 1f;
        }
        if (hideObject != null)
        {
            hideObject.SetActive(time > 0f);
        }

        UpdateCropMode();
    }

    /// <summary>
    /// 作物を植えるモードの時
    /// </summary>
    void UpdateCropMode()
    {
        if (currentCropSprite != null)
        {
            currentCropSprite.gameObject.SetActive(CropMode);
            // Updated before the mode check so the sprite is hidden as soon as CropMode clears.
            // CropIndex 0 gives "vegetables_1".
            currentCropSprite.spriteName = "vegetables_" + (CropIndex + 1);
        }
        //植える&収穫時以外
        if (CropMode == false && HarvestMode == false)
        {
            return;
        }

        pos = Vector3.zero;
        bool moveFlag = false;
        bool clickFlag = false;
        if (Input.touchCount > 0)
        {
            touch = Input.GetTouch(0);
            pos = touch.position;
            moveFlag = true;

            // A touch that ends or is cancelled counts as the drop that finishes the mode.
            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                clickFlag = true;
            }
        }
        if (moveFlag && currentCropSprite != null)
        {
            currentCropSprite.transform.position = myCamera.ScreenToWorldPoint(pos);
        }
        if (clickFlag)
        {
            // Resets both modes and the index, so the next frame returns early and hides the
            // sprite.
            CropMode = false;
            HarvestMode = false;
            CropIndex = 0;

            CityTutorial.SetData(CityTutorial.Place.CropTap, true);
        }
    }

    /// <summary>
    /// Toggles the collider's whole GameObject, which is separate from the enabled flag that Update
    /// drives.
    /// </summary>
    public void SetCancelColliderTutorial(bool active)
    {
        if (cancelCollider == null)
        {
            return;
        }
        cancelCollider.gameObject.SetActive(active);
    }

}
