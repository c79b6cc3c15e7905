/*
 * Drives a step-by-step tutorial whose progress is one integer saved in
 * SaveData.instance.data.tutorial. That integer is read as a Place value and also used directly as
 * an index into DataList and colliderList. Start repairs the saved index, then either builds the
 * tutorial scene with Create or tears it down with Finish. After that, SetData (reached through
 * the static SetData, NextData and EndPaper) moves the index forward, saves it and shows the
 * matching message window, pointing fingers, help paper and collider. Update animates the fingers
 * every frame and watches the crop and house steps. A separate bitmask in
 * SaveData.instance.data.paper records which one-off help papers have already been shown.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 城チュートリアル制御クラス
/// </summary>
public class CityTutorial : MonoBehaviour
{
    //語りウインドウのYの位置
    private const float TopWindowY = 252f;
    /// <summary>
    /// The message window uses the top Y unless the message sets its under flag, in which case it
    /// uses this value.
    /// </summary>
    private const float UnderWindowY = -220f;
    /// <summary>
    /// UpdateFinger also uses the loop timer directly as the 0 to 1 lerp fraction, so with this
    /// value at 1 each sweep runs exactly from start to goal.
    /// </summary>
    private const float FingerMoveLoopTime = 1f;

    //猫の名前入力ウインドウ
    [SerializeField] private NameInputWindow nameInputWindow;
    [SerializeField] private TouchMove touchMove;
    [SerializeField] private CatManager catBase;
    [SerializeField] private OrderManager orderManager;
    [SerializeField] private GameObject activeFalseObject;
    [SerializeField] private GameObject baloonObject;
    /// <summary>
    /// The cat is a clone of catBase made in Create; crop and house are found lazily by UpdateCrop
    /// and UpdateHouse and kept once found.
    /// </summary>
    CatManager cat;
    FurnitureManager crop;
    FurnitureManager house;

    [SerializeField] private GameObject touchObject;
    [SerializeField] private GameObject window;
    [SerializeField] private UILabel messageLabel;
    [SerializeField] private GameObject nextMarkObject;
    /// <summary>
    /// This list is indexed by the same tutorial index as DataList, and SetColliders enables only
    /// the entry at the current index.
    /// </summary>
    [SerializeField] private List<GameObject> colliderList = new List<GameObject>();

    [SerializeField] private GameObject fingers;
    /// <summary>
    /// In UpdateFinger each sprite in this list trails the previous one by 0.2 seconds along the
    /// same path.
    /// </summary>
    [SerializeField] private List<UISprite> fingerList = new List<UISprite>();

    float fingerMoveLoopTimer;
    Vector3 fingerStartPosition;
    /// <summary>
    /// Null means the fingers stay at fingerStartPosition; otherwise they sweep towards this point.
    /// </summary>
    Vector3? fingerGoalPosition;

    [SerializeField] private GameObject paperTutorial;
    [SerializeField] private ResourcesBytesLoader paperResources;
    /// <summary>
    /// This is true only while a paper opened from a DataList entry is showing, and it makes
    /// EndPaper advance the tutorial.
    /// </summary>
    bool tutorialFlow = false;

    /// <summary>
    /// Holds one tutorial step. Any part may be null, and SetData hides the matching UI when it is.
    /// </summary>
    public class Data
    {
        public MessageData messageData;
        public FingerData fingerData;

        /// <summary>
        /// This is a suffix appended to a localized prefix by OpenPaperTutorial(string, bool); an
        /// empty value means the step has no paper.
        /// </summary>
        public string paperName = string.Empty;

        public Data(MessageData messageData, FingerData fingerData, string paperName = "")
        {
            this.messageData = messageData;
            this.fingerData = fingerData;

            this.paperName = paperName;
        }
    }

    public class MessageData
    {
        public string message;
        /// <summary>
        /// The under flag moves the window to UnderWindowY; the next mark flag shows both the next
        /// mark and the touch object.
        /// </summary>
        public bool underFlag;
        public bool nextMarkFlag;

        public MessageData(string message, bool nextMarkFlag, bool underFlag)
        {
            this.message = message;
            this.nextMarkFlag = nextMarkFlag;

            this.underFlag = underFlag;
        }
    }

    public class FingerData
    {
        public Vector3 startPos;
        public Vector3? goalPos;
        public Vector3 rot;

        public FingerData(Vector3 startPos, Vector3? goalPos, float rot)
        {
            this.startPos = startPos;
            this.goalPos = goalPos;
            // Only the Z angle is set, so a value of 36 gives Euler angles (0, 0, 36).
            this.rot = Vector3.forward * rot;
        }
    }

    /// <summary>
    /// Entry n is shown for the saved index n. There are 21 entries (0 to 20), so Place.End (21) is
    /// out of range: SetData(Place.End), or NextData from index 20, runs Finish instead of showing
    /// a step.
    /// </summary>
    private readonly List<Data> DataList = new List<Data>()
    {
        new Data(null, null, string.Empty),//先頭（nullじゃだめならダミー）
        new Data(new MessageData("t1", true, false), null, string.Empty),//猫の名前入力後                    1(tutorial)
        new Data(new MessageData("t2", false, false), new FingerData(new Vector3(43f, -140f, 0f), null, 36f), string.Empty),//明日になったら育っていますと畑タップ指示   2
        new Data(new MessageData("t3", false, false), new FingerData(new Vector3(-145f, 0f, 0f), new Vector3(43f, -140f, 0f), 36f), string.Empty),//収穫しに行ってあげようです野菜ドラッグ指示  3
        new Data(new MessageData("t4", false, false), new FingerData(new Vector3(79f, -165f, 0f), null, 36f), string.Empty),//畑のプルダウン指示                  4
        new Data(new MessageData("t4", false, false), new FingerData(new Vector3(140f, -91f, 0f), null, 36f), string.Empty),//収穫次の手順へ進める時間短縮指示       5
        new Data(new MessageData("t5", false, false), new FingerData(new Vector3(43f, -140f, 0f), null, 36f), string.Empty),//最初の猫の注文を受けてくれるゼ          6
        new Data(new MessageData("t6", true, false), null, string.Empty),//チューターの説明                    7
        new Data(new MessageData("t7", true, false), null, string.Empty),//お片付けです説明                    8
        new Data(new MessageData("t8", false, false), new FingerData(new Vector3(170f, 0f, 0f), null, 36f), string.Empty),//左の建物を決めようかゼ             9
        new Data(new MessageData("t8", false, false), new FingerData(new Vector3(170f, 60f, 0f), null, 36f), string.Empty),//右の建物を決めようかゼ             10
        new Data(new MessageData("t8", false, false), new FingerData(new Vector3(130f, -117f, 0f), null, 36f), string.Empty),//購入指示                       11
        new Data(new MessageData("t9", false, false), new FingerData(SelectBuildingFingerPosDown, SelectBuildingFingerPosDown, 36f), string.Empty),//コレに、決めようかゼです指示  12
        new Data(new MessageData("t10", false, true), new FingerData(new Vector3(45f, 90f, 0f), null, 36f), string.Empty),//完成おめでとうです。新しい注文が来ました。  13
        new Data(new MessageData("t11", false, false), new FingerData(new Vector3(120f, -310f, 0f), null, 153f), string.Empty),//一旦作ったものを収穫しに行ってあげてチュートリアル。注文タブクリック  14
        new Data(null, null, "9"),        //注文完成 フォームの説明( 15はないのであしからず )
        new Data(null, new FingerData(new Vector3(40f, 110f, 0f), null, 36f), string.Empty),//２番目のものを収穫してあげてチュートリアル。収穫してあげた猫の近くの収穫物に指差し
        new Data(null, new FingerData(new Vector3(210f, 297f, 0f), null, 36f), string.Empty),//美味しくお食べチュートリアル 猫達に指さし貢献する猫の位置
        new Data(null, new FingerData(new Vector3(217f, 305f, 0f), null, 0f), string.Empty),//美味しくお食べチュートリアル 猫達に指さし貢献する猫の位置　完成一覧表示
        new Data(new MessageData("t12", false, false), new FingerData(new Vector3(-37f, -310f, 0f), null, 153f), string.Empty),//途中アニマルの注文も見てみよう
        new Data(null, null, string.Empty),//最後  完了
    };

    //判定順序のリストとリストの中身のindexの便宜上のenum
    //番号はさして重要でない、リストの順序こそ重要
    public enum Place
    {
        /// <summary>
        /// The values run from 0 to 21 in declaration order and are cast to and from the saved
        /// tutorial int.
        /// </summary>
        NameInput = 0,
        First,
        CropTap,
        VegetableDrag,
        CropShortening,
        CropShorteningMenu,
        CropShorteningEnd,
        Box,
        NextOrder,
        ShopTap,
        TreeItemTap,
        BuyTree,
        SetTree,
        HouseTap,
        OrderTap,
        OrderHelp,
        AnimalOrderTap,
        AnimalOrderEnd,
        OrderEnd,
        Puzzle,
        PuzzleHelp,
        End,
    }

    /// <summary>
    /// Start assigns this, and the static helpers do nothing or return false while it is null.
    /// </summary>
    public static CityTutorial Instance = null;

    /// <summary>
    /// These bits are combined into SaveData.instance.data.paper, with one bit for each help paper
    /// already shown.
    /// </summary>
    [System.Flags]
    public enum PaperTutorialType
    {
        None = 0,
        Restaurant = 1 << 0,
        Animal = 1 << 1,
        Box = 1 << 2,
        Post = 1 << 3,
    }

    /// <summary>
    /// These are the finger spots for the SetTree step; SetSpecialFinger switches between them each
    /// frame following SelectBuilding.ObjectDown.
    /// </summary>
    static Vector3 SelectBuildingFingerPosDown = new Vector3(-95f, -247f, 0f);
    static Vector3 SelectBuildingFingerPosUp = new Vector3(-95f, -34f, 0f);

    /// <summary>
    /// This is true between Create and Finish, and SetData refuses to change steps while it is
    /// false unless tutorialCheck is off.
    /// </summary>
    public static bool Tutorial = false;

    void Start()
    {

        // Instance must be set first, because SetData and the static helpers route through it.
        Instance = this;

        // The saved index is repaired before the SetData call below, so that call sees the
        // corrected value.
        InitCheckRestoreuser();
        InitCheckTutorial();

        // Passing tutorialCheck false lets this run before Create sets Tutorial, and the saved
        // index is accepted because it is not below itself. A saved index of 21 or more fails here
        // and leads to Finish.
        if (SetData(SaveData.instance.data.tutorial, false, false))
        {
            Create();
        }
        else
        {
            Finish();
        }

    }

    // リストア済みユーザーはチュートリアルを終わらせる
    private void InitCheckRestoreuser() 
    {
        // Any training experience or any stage star makes the index End, so Start finishes the
        // tutorial.
        if (SaveData.instance.data.trainingExp > 0 || SaveData.instance.data.stageStars.Count > 0)
        {
            SaveData.instance.data.tutorial = (int)Place.End;
        }
    }

    //15分レベルアップした、または回復させた後に視聴した場合など想定範囲外の突っ込んだ場合にチュートリアルを詰ませないようにするメソッド。
    void InitCheckTutorial()
    {
        // A saved index partway through a multi-step sequence is moved back to that sequence's
        // first step; for example, BuyTree (11) becomes ShopTap (9). Indexes not listed in the
        // switch are kept as they are.
        var tutorialPlace = (Place)SaveData.instance.data.tutorial;
        var changePlace = tutorialPlace;
        switch (tutorialPlace)
        {
            case Place.VegetableDrag: changePlace = Place.CropTap;
                break;
            case Place.CropShortening:
                case Place.CropShorteningMenu: changePlace = Place.CropShortening;
                break;
            case Place.TreeItemTap:
                case Place.BuyTree:
                case Place.SetTree: changePlace = Place.ShopTap;
                break;
            case Place.OrderHelp:
                case Place.AnimalOrderTap:
                case Place.AnimalOrderEnd:
                case Place.OrderEnd: changePlace = Place.OrderTap;
                break;
            case Place.PuzzleHelp: changePlace = Place.Puzzle;
                break;
            default: break;
        }
        // The value is written only when it changed; it is not saved here, and the SetData call in
        // Start saves it.
        if (tutorialPlace != changePlace)
        {
            SaveData.instance.data.tutorial = (int)changePlace;
        }
    }

    void Update()
    {
        // All four run every frame; the crop and house checks return at once outside their own
        // steps.
        UpdateFinger();
        UpdateBaloon();
        UpdateCrop();
        UpdateHouse();
    }

    private void UpdateCrop() 
    {
        // 一部の文章・演出を卵と共通としているので、文章が整合性を持っているか、演出に支障がないか注意する
        // 島収穫、非収穫具材の収穫可能逆算に問題が無いか

        var tutorialPlace = (Place)SaveData.instance.data.tutorial;
        // Only the two shortening steps are handled.
        if (tutorialPlace != Place.CropShortening && tutorialPlace != Place.CropShorteningMenu)
        {
            return;
        }
        if(crop == null) 
        {
            // FindObjectsOfTypeAll also returns inactive objects, hence the activeInHierarchy
            // check. If several active crops match, the last one in the array is kept.
            var list = Resources.FindObjectsOfTypeAll(typeof(FurnitureManager)) as FurnitureManager[];
            if (list != null) 
            {
                for (int i = 0, max = list.Length; i < max; i++)
                {
                    if (list[i] == null)
                    {
                        continue;
                    }
                    if (list[i].buildingCategory == ORMAccessMst.BuildingCategory.crop && list[i].gameObject.activeInHierarchy)
                    {
                        crop = list[i];
                    }
                }
            }
        }

        if(crop != null) 
        {
            // The crop becomes FurnitureManager.touchEventDownFurniture only when that static is
            // empty, so furniture that is already set stays in place.
            if(FurnitureManager.touchEventDownFurniture == null) 
            {
                FurnitureManager.touchEventDownFurniture = crop;
            }
            // Once the crop's shortening value reaches zero or below, the step moves to
            // CropShorteningEnd (6). The saved index then no longer matches, so later frames
            // return early.
            if(crop.GetShorteningValue() <= 0) 
            {
                SetData(Place.CropShorteningEnd);
            }
        }
    }


    private void UpdateHouse()
    {
        // Only the HouseTap step is handled.
        var tutorialPlace = (Place)SaveData.instance.data.tutorial;
        if (tutorialPlace != Place.HouseTap)
        {
            return;
        }

        if (house == null)
        {
            var list = Resources.FindObjectsOfTypeAll(typeof(FurnitureManager)) as FurnitureManager[];
            if (list != null)
            {
                for (int i = 0, max = list.Length; i < max; i++)
                {
                    if (list[i] == null)
                    {
                        continue;
                    }
                    if (list[i].buildingCategory == ORMAccessMst.BuildingCategory.house && list[i].gameObject.activeInHierarchy)
                    {
                        house = list[i];
                    }
                }
            }
        }

        if (house != null)
        {
            // While at HouseTap, every frame pushes the house to Z -9999 and, if it has a building
            // item, holds that item's rest time at 0.
            var p = house.transform.localPosition;
            p.z = -9999f;
            house.transform.localPosition = p;

            if (house.buildingItem != null)
            {
                house.buildingItem.restTime = 0;
            }
        }
    }

    void UpdateBaloon()
    {
        // The balloon shows only during the First step of a running tutorial.
        baloonObject.SetActive(Tutorial && SaveData.instance.data.tutorial == (int)Place.First);
    }

    void Create()
    {
        // Stops touchMove, spawns a tutorial cat, sets the shop window to tree buildings with
        // scrolling off, and disables the vegetable cancel collider. Finish undoes the touch,
        // scroll and collider parts.
        Tutorial = true;
        if (touchMove != null)
        {
            touchMove.stop = true;
        }

        if (catBase != null)
        {
            // The clone copies catBase's parent, scale and rotation but gets its own fixed
            // position and identity values.
            cat = Instantiate(catBase);
            cat.catNo = 1;
            cat.identityNo = -999;
            cat.scale = 1f;
            cat.iconFlag = true;
            cat.transform.name = "Tutorial Cat";
            cat.transform.parent = catBase.transform.parent;
            cat.transform.localScale = catBase.transform.localScale;
            cat.transform.localEulerAngles = catBase.transform.localEulerAngles;
            cat.transform.localPosition = new Vector3(-178f, 126f, 0);
            cat.gameObject.SetActive(true);
            cat.ChangeMotion(CatManager.MotionType.None);
            cat.SetDirection(1);
            cat.CityStrokeOkActiveFalse();
        }

        if(CageWindowManager.Instance != null && CageWindowManager.Instance.shopWindow != null) 
        {
            CageWindowManager.Instance.shopWindow.recipeFlag = false;
            CageWindowManager.Instance.shopWindow.buildingFlag = true;
            CageWindowManager.Instance.shopWindow.baseCategory = BuyDiamondWindow.Category.Tree;
            if(CageWindowManager.Instance.shopWindow.uIScrollView != null) 
            {
                CageWindowManager.Instance.shopWindow.uIScrollView.enabled = false;
            }
        }

        if (SelectVegetables.Instance != null)
        {
            SelectVegetables.Instance.SetCancelColliderTutorial(false);
        }
        var tutorialPlace = (Place)SaveData.instance.data.tutorial;

        // Only a saved index of NameInput opens the name window; the step UI has already been
        // applied by SetData in Start.
        if (tutorialPlace == Place.NameInput)
        {
            if (nameInputWindow != null)
            {
                nameInputWindow.Open();
            }
        }
    }

    void Finish()
    {
        Tutorial = false;
        if (touchMove != null)
        {
            touchMove.stop = false;
        }
        // Hides every tutorial overlay: the message, the touch object, the fingers and all
        // colliders (index -1 matches none).
        activeFalseObject.SetActive(false);
        SetMessage(null);
        SetFinger(null);
        SetColliders(-1);
        if(CageWindowManager.Instance != null && CageWindowManager.Instance.shopWindow != null && CageWindowManager.Instance.shopWindow.uIScrollView != null) 
        {
            CageWindowManager.Instance.shopWindow.uIScrollView.enabled = true;
        }
        if (SelectVegetables.Instance != null)
        {
            SelectVegetables.Instance.SetCancelColliderTutorial(true);
        }
    }

    void SetColliders(int dispIndex)
    {
        // First disables every collider, then enables only the one at dispIndex, so an index
        // outside the list leaves all of them off.
        for (int i = 0, max = colliderList.Count; i < max; i++)
        {
            if (colliderList[i] == null)
            {
                continue;
            }
            colliderList[i].SetActive(false);
        }
        for (int i = 0, max = colliderList.Count; i < max; i++)
        {
            if (colliderList[i] == null || i != dispIndex)
            {
                continue;
            }
            colliderList[i].SetActive(true);
        }
    }

    /// <summary>
    /// Returns false when there is no instance, when the tutorial is not running, or when the step
    /// would move backwards.
    /// </summary>
    public static bool SetData(Place place, bool oneBackOK = false)
    {
        if (Instance == null)
        {
            return false;
        }
        return Instance.SetData((int)place, oneBackOK);
    }
    bool SetData(int dataIndex, bool oneBackOK = false, bool tutorialCheck = true)
    {
        if (tutorialCheck && !Tutorial)
        {
            return false;
        }

        //指定indexのデータが無い場合
        if (dataIndex >= DataList.Count)
        {
            Finish();
            return false;
        }

        // A step may repeat the current index or move forward, including skipping ahead. Moving
        // back is refused except by exactly one when oneBackOK is set. For example, with 10 saved,
        // SetData(9, true) succeeds, while SetData(8, true) and SetData(9, false) fail.
        if (oneBackOK && dataIndex == SaveData.instance.data.tutorial - 1)
        {
            //判定OK
        }
        else if (dataIndex < SaveData.instance.data.tutorial)
        {
            //指定indexのデータが現在のindexより前の場合
            return false;
        }

        // The new index is saved before any UI changes, so a restart resumes here, after
        // InitCheckTutorial's rollback.
        SaveData.instance.data.tutorial = dataIndex;
        SaveData.instance.Save();
        activeFalseObject.SetActive(true);
        Data tutorialData = DataList[dataIndex];

        SetMessage(tutorialData.messageData);
        SetFinger(tutorialData.fingerData);
        // Only entries with a paper name open a paper, and those set tutorialFlow so that closing
        // the paper advances to the next step.
        OpenPaperTutorial(tutorialData.paperName, true);
        SetColliders(dataIndex);
        return true;
    }

    public void NextData()
    {
        // From index 20 this requests 21, which is past DataList and therefore calls Finish.
        SetData(SaveData.instance.data.tutorial + 1);
    }

    void SetMessage(MessageData messageData)
    {
        // A null message hides the window and the touch object.
        bool disp = messageData != null;

        window.SetActive(disp);


        if (disp)
        {
            SetMessage(messageData.message, messageData.nextMarkFlag, messageData.underFlag);
        }
        else
        {
            touchObject.SetActive(false);
        }
    }

    void SetMessage(string message, bool nextMarkFlag, bool underFlag)
    {
        // The stored message is a localization key, not display text.
        messageLabel.text = LocalizationCustom.Get(message, LocalizationCustom.LocalizeType.Normal);
        touchObject.SetActive(nextMarkFlag);
        nextMarkObject.SetActive(nextMarkFlag);
        // The window moves only vertically, and its X and Z become 0.
        window.transform.localPosition = (underFlag == false ? TopWindowY : UnderWindowY) * Vector3.up;
    }

    void UpdateFinger()
    {
        // Does nothing while the fingers are hidden.
        if (fingers == null || fingers.activeSelf == false)
        {
            return;
        }

        SetSpecialFinger();

        if (fingerGoalPosition != null)
        {
            // The timer climbs past 1 and then wraps to 0. Finger i uses the timer minus 0.2 times
            // i, held at 0 until its turn. For example, with the timer at 0.5, finger 0 is
            // halfway, finger 1 is 30% along and finger 2 is 10% along.
            fingerMoveLoopTimer += Time.deltaTime;
            if (fingerMoveLoopTimer > FingerMoveLoopTime)
            {
                fingerMoveLoopTimer = 0f;
            }
            for (int i = 0; i < fingerList.Count; i++)
            {
                float timer = fingerMoveLoopTimer - 0.2f * i;
                if (timer > FingerMoveLoopTime)
                {
                    // This branch never runs because timer is at most the loop time.
                    timer -= FingerMoveLoopTime;
                }
                if (timer < 0f)
                {
                    timer = 0f;
                }
                // The timer value is used directly as the fraction of the start-to-goal distance.
                fingerList[i].transform.localPosition = fingerStartPosition + timer * (fingerGoalPosition.Value - fingerStartPosition);
            }
        }
    }

    void SetSpecialFinger()
    {
        var tutorialPlace = (Place)SaveData.instance.data.tutorial;
        if (tutorialPlace == Place.SetTree)
        {
            // During SetTree the start and goal are set to the same point every frame, so the
            // fingers do not sweep but jump between the two stored spots as
            // SelectBuilding.ObjectDown changes.
            fingerStartPosition = !SelectBuilding.ObjectDown ? SelectBuildingFingerPosDown : SelectBuildingFingerPosUp;
            fingerGoalPosition = !SelectBuilding.ObjectDown ? SelectBuildingFingerPosDown : SelectBuildingFingerPosUp;
        }
    }

    void SetFinger(FingerData fingerData)
    {
        bool disp = fingerData != null;

        // Hides the fingers for steps without finger data.
        fingers.SetActive(disp);
        if (disp)
        {
            SetFinger(fingerData.startPos, fingerData.goalPos, fingerData.rot);
        }
    }

    //指をゴール位置を含めてループしてもらう
    void SetFinger(Vector3 startPos, Vector3? goalPos, Vector3 rot)
    {
        if (fingers == null)
        {
            return;
        }

        fingers.SetActive(true);
        for (int i = 0; i < fingerList.Count; i++)
        {
            // All fingers start stacked at the start position with the same rotation.
            fingerList[i].transform.localPosition = startPos;
            fingerList[i].transform.localEulerAngles = rot;
        }

        this.fingerStartPosition = startPos;
        this.fingerGoalPosition = goalPos;
        this.fingerMoveLoopTimer = 0f;//最初の１個はゴール位置まで行かないようにしとく
    }

    public static void OpenPaperTutorialStatic(PaperTutorialType paperTutorialType)
    {
        if (Instance != null)
        {
            Instance.OpenPaperTutorial(paperTutorialType);
        }
    }

    /// <summary>
    /// Shows a one-off help paper for this type only the first time. The bit is added and saved
    /// before the paper appears. For example, a saved mask of 5 (Restaurant and Box) with type
    /// Animal becomes 7 and uses the suffix 7.
    /// </summary>
    void OpenPaperTutorial(PaperTutorialType paperTutorialType)
    {
        var paperTutorial = (PaperTutorialType)SaveData.instance.data.paper;

        if (paperTutorial != PaperTutorialType.None && paperTutorial.HasFlag(paperTutorialType))
        {
            return;
        }

        paperTutorial |= paperTutorialType;

        SaveData.instance.data.paper = (int)paperTutorial;
        SaveData.instance.Save();

        string paperName = LocalizationCustom.Get("Sprite69", LocalizationCustom.LocalizeType.Normal);

        // A suffix exists only for single types; for None or a combined value the mask was still
        // saved above, but nothing is shown.
        switch (paperTutorialType)
        {
            case PaperTutorialType.Restaurant: paperName += "6"; break;
            case PaperTutorialType.Animal: paperName += "7"; break;
            case PaperTutorialType.Box: paperName += "8"; break;
            case PaperTutorialType.Post: paperName += "13"; break;
            default: return;
        }

        // These papers sit outside the step flow, so closing them does not advance the tutorial,
        // and no order manager is passed.
        tutorialFlow = false;
        OpenPaperTutorial(paperName, this.paperTutorial, paperResources, false);
    }

    public static bool GetPaperFlag(PaperTutorialType paperTutorialType)
    {
        // An empty saved mask always gives false; otherwise the result reports whether the type's
        // bits are set.
        var paperTutorial = (PaperTutorialType)SaveData.instance.data.paper;

        if (paperTutorial != PaperTutorialType.None && paperTutorial.HasFlag(paperTutorialType))
        {
            return true;
        }
        return false;
    }

    void OpenPaperTutorial(string paperName, bool tutorialFlow)
    {
        if (!string.IsNullOrEmpty(paperName))
        {
            // Stores the flow flag for EndPaper; in flow mode, the static call lowers the animal
            // sorting order while the paper is open.
            this.tutorialFlow = tutorialFlow;
            paperName = LocalizationCustom.Get("Sprite69", LocalizationCustom.LocalizeType.Normal) + paperName;
            OpenPaperTutorial(paperName, paperTutorial, paperResources, tutorialFlow, orderManager);
        }
    }

    public static void OpenPaperTutorial(string paperName, GameObject paperTutorial, ResourcesBytesLoader paperResources, bool tutorialFlow, OrderManager orderManager = null)
    {
        if (string.IsNullOrEmpty(paperName)) return;
        // The name becomes a path under Sprite/Help/ that is handed to the loader, and an empty
        // name does nothing.
        paperName = "Sprite/Help/" + paperName;
        if (paperResources != null)
        {
            paperResources.Set(paperName);
        }
        if (paperTutorial != null)
        {
            paperTutorial.SetActive(true);
        }
        if (tutorialFlow && orderManager != null)
        {
            orderManager.SetAnimalSortingOrder(false);
        }
    }

    /// <summary>
    /// Called when a paper closes. For step papers it advances to the next step and restores the
    /// animal sorting order.
    /// </summary>
    public void EndPaper()
    {
        if (paperTutorial != null)
        {
            paperTutorial.SetActive(false);
        }
        if (tutorialFlow)
        {
            NextData();
        }
        if (tutorialFlow && orderManager != null)
        {
            orderManager.SetAnimalSortingOrder(true);
        }
    }

    public static void CheckStageTutorial(string paperName, GameObject paperTutorial, ResourcesBytesLoader paperResources)
    {
        // Opens the paper only while the tutorial is at PuzzleHelp. No order manager is passed and
        // the instance's tutorialFlow is left unchanged, so EndPaper does not advance the tutorial
        // for this paper.
        var tutorialPlace = (Place)SaveData.instance.data.tutorial;

        if (tutorialPlace != Place.PuzzleHelp)
        {
            return;
        }

        OpenPaperTutorial(paperName, paperTutorial, paperResources, true);
    }

    /// <summary>
    /// Grants and loads the first cat, starts its stroke cool time, then saves the End index. This
    /// method only changes save data; it does not call Finish or clear the Tutorial flag.
    /// </summary>
    public static void End()
    {
        //フードトラックの解禁（解禁できるルートが少ないのでここで保険）
        SaveData.instance.GetDefaultItem(ORMAccess.CategoryType.Cat, new Vector2(0, 0), false);
        SaveData.instance.SendGetCatData(1, 0, 0, ORMAccess.CategoryType.Cat);
        SaveData.instance.LoadUserCat();

        //一瞬貢献ストローク状態を開始した状態にする  
        SaveData.instance.CheckAndAddStrokeCoolTimeCat(1, 0);

        SaveData.instance.data.tutorial = (int)Place.End;
        SaveData.instance.Save();
    }

}
