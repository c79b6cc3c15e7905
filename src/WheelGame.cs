/*
 * Runs a wheel mini-game in which a ring of target objects spins on a wheel driven by
 * WheelManager, a stack of player objects slides into a ready slot to be marked as shot, and a
 * result window reports either a weighted prize draw or a failure. Static methods fill the shared
 * tables: Load requests the game list and files each row under a difficulty by its category, and
 * LoadGameInformarionPrizeAndPrize fills the prices and prize rows from roulette data. Update
 * shows the game button only once both WheelGameFlag and PriceFlag are set. Play then picks a
 * random configuration, writes its values into the static tuning fields, and rebuilds the targets,
 * the player balls and the cats in that order. Because the tuning values are static, they persist
 * across plays and scene reloads until another configuration overwrites them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WheelGame : MonoBehaviour
{
    /// <summary>
    /// Set to true only by LoadSuccess, once the game list has been received and sorted, and set
    /// back to false by every new Load or failure.
    /// </summary>
    public static bool WheelGameFlag = false;
    /// <summary>
    /// Extra rotation power handed to WheelManager each frame; the wheel timeline may replace it
    /// per phase, and a plusSpeed of -1 restores WheelAddRotaionPowerDefault.
    /// </summary>
    public static float WheelAddRotaionPower = 22;
    public static float WheelAddRotaionPowerDefault = 22;
    /// <summary>
    /// WheelMaxPower only ever rises during play, while WheelMinPower follows the speed of the
    /// current timeline phase.
    /// </summary>
    public static float WheelMaxPower = 50;
    public static float WheelMinPower = 50;
    public static float PlayerSpeed = 800;
    public static int TargetNum = 2;
    public static int TargetPlayerNum = 10;
    public string wheelGameName = string.Empty;
    /// <summary>
    /// BallScale is the pixel size applied to the target balls and PlayerBallScale the size applied
    /// to the player balls; both are ints because SetData truncates their values.
    /// </summary>
    public static int BallScale = 35;
    public static int PlayerBallScale = 35;
    public static float PlayerPosSpeed = 5;
    public static float SlowTimeScale = 0.1f;
    public static float SlowTime = 5;
    public static float PlayerOffsetY = 30;
    public static Vector3 PlayerPosY = new Vector3(0, 30, 0);
    public static Vector3 WheelPos = new Vector3(0, 165, 0);
    /// <summary>
    /// Holds one entry per playable difficulty, so the index is (int)GameMode for Easy, Normal and
    /// Hard; GameMode.Max has no entry.
    /// </summary>
    public static List<GameInformation> GameInformationList = new List<GameInformation>() { new GameInformation(), new GameInformation(), new GameInformation() };
    /// <summary>
    /// True only when every difficulty has a non-negative price and at least one prize row.
    /// </summary>
    public static bool PriceFlag = false;
    private List<WheelTarget> targetList = new List<WheelTarget>();
    private List<WheelTarget> targetPlayerList = new List<WheelTarget>();
    /// <summary>
    /// Collects player balls that have hit or missed, so ReStart and ReStartOne know which objects
    /// to destroy and how many balls to give back.
    /// </summary>
    private List<WheelTarget> shootList = new List<WheelTarget>();
    /// <summary>
    /// Zero means the base's original sizes have not yet been cached; the first call records them
    /// so later rescaling always starts from the original values.
    /// </summary>
    private Vector3 targetBaseDefaultSize = Vector3.zero;
    private Vector3 targetPlayerBaseDefaultSize = Vector3.zero;
    private const float RotPower = 5;
    private const float LightSpeed = 50;
    private const float SpriteChangeDefaultWheelPower = 80;
    /// <summary>
    /// Multiplier for wheel and target rotation and for the timeline clock: 1 normally,
    /// SlowTimeScale while the slow item is active.
    /// </summary>
    private float timeScale = 1;
    /// <summary>
    /// Cached once from wheelCollider, so repeated calls to CreateTargetPlayer enlarge the collider
    /// from its original radius rather than adding up.
    /// </summary>
    private float wheelDefaultRadius;

    [SerializeField]
    private CatManager catManager;
    [SerializeField]
    private WheelManager wheelManager;
    [SerializeField]
    private MessageWindow activeFalse;
    [SerializeField]
    private MessageWindow messageWindow;
    [SerializeField]
    private List<UILabel> gameModeLabelList = new List<UILabel>();
    [SerializeField]
    private MessageWindow resultWindow;
    [SerializeField]
    private GameObject success;
    [SerializeField]
    private GameObject failure;
    [SerializeField]
    private CatManager successCat;
    [SerializeField]
    private CatManager failureCat;
    [SerializeField]
    private UISprite lightSprite;
    [SerializeField]
    private UISprite itemSprite;
    [SerializeField]
    private UILabel numLabel;
    public SphereCollider wheelCollider;
    [SerializeField]
    private GameObject targetRotate;
    [SerializeField]
    private WheelTarget targetBase;
    [SerializeField]
    private WheelTarget targetPlayerBase;
    [SerializeField]
    private GameObject wheelGameButton;
    [SerializeField]
    private UISprite background;
    [SerializeField]
    private UILabel coinNumLabel;
    [SerializeField]
    private UISprite reStartOneSprite;
    [SerializeField]
    private UISprite slowSprite;
    [SerializeField]
    private BuyDiamondButton reStartOneButton;
    [SerializeField]
    private BuyDiamondButton slowButton;
    [SerializeField]
    private MessageWindow reStartOneCheckWindow;
    [SerializeField]
    private MessageWindow slowCheckWindow;
    [SerializeField]
    private UILabel reStartOneRestLabel;
    [SerializeField]
    private UILabel slowRestLabel;
    [SerializeField]
    private GameObject reStartOnePriceObject;
    [SerializeField]
    private GameObject slowPriceObject;
    [SerializeField]
    private UISprite slowTimerBar;
    private bool initFlag = false;
    private bool createTargetPlayer = false;
    private bool setWheel = false;
    private bool gameOver = false;
    private bool loadSuccess = false;
    /// <summary>
    /// Stored so OpenResult and GetItem can report which difficulty was played.
    /// </summary>
    private GameMode currentGameMode;
    public int currentWheelGameListId;
    private List<GachaTest.RouletteList> current_roulette_list = new List<GachaTest.RouletteList>();

    public class WebData
    {
        public int id;
        public int category;
        public int state01;
        public int state02;
        public int state03;
        /// <summary>
        /// Underscore-separated numbers read by LoadGameData, one per DataType position; time holds
        /// underscore-separated phases, each written as speed&amp;time&amp;plusSpeed.
        /// </summary>
        public string data;
        public string time;
    }

    public class WebDataList
    {
        public List<WebData> wheel_game_list = new List<WebData>();
    }

    [Serializable]
    public class GameInformation
    {
        /// <summary>
        /// A price of -1 marks the entry as not yet loaded, and CheckInformation rejects it.
        /// </summary>
        public int price;
        public BuyDiamondButton.CurrencyType currency;
        public List<WebData> wheel_game_list = new List<WebData>();
        public List<GachaTest.RouletteList> roulette_list = new List<GachaTest.RouletteList>();
    }

    public enum GameMode
    {
        Easy,
        Normal,
        Hard,
        Max,
    }

    private static WebDataList GameData = null;
    private float slowTimer = 0;

    public class WheelTime
    {
        /// <summary>
        /// One phase of the wheel timeline, which lasts for time seconds of scaled time. A
        /// plusSpeed of -1 restores the default add power, -2 writes speed straight into
        /// rotationPower, and any other value becomes the add power.
        /// </summary>
        public float speed;
        public float time;
        public float plusSpeed;

        public WheelTime(float speed, float time, float plusSpeed)
        {
            this.speed = speed;
            this.time = time;
            this.plusSpeed = plusSpeed;
        }
    }

    /// <summary>
    /// Static and shared by all instances; LoadGameData clears and refills it each time a game is
    /// started.
    /// </summary>
    private static List<WheelTime> wheelTimeList = new List<WheelTime>();

    public enum DataType
    {
        /// <summary>
        /// The order of these members is the position of each value in WebData.data, so reordering
        /// them changes how existing data is read.
        /// </summary>
        BallSpeed,
        WheelSpeed,
        WheelPlusSpeed,
        TargetNum,
        BallNum,
        StockSpeed,
        SlowTimeScale,
        SlowTime,
        TargetScale,
        BallScale,
        BallOffset,
        BallPos,
        WheelPos,
    }

    private static bool DispFlag = false;
    private static int TestColor = 0;
    private static float TestAlpha = 1;
    /// <summary>
    /// The player-ball spacing after scaling, equal to PlayerOffsetY times the ball's size ratio;
    /// it sets both the spawn and the resting positions.
    /// </summary>
    private float PlayerOffsetYMultiRatio = 0;
    /// <summary>
    /// The cat's original wheel animation interval, captured once because Update keeps overwriting
    /// that interval in proportion to the wheel speed.
    /// </summary>
    private float spriteDefaultChangeTime = 0;
    public static bool WindowOpenFlag = false;
    
    void Start()
    {
        // Moves the static request into this instance and clears it, so only the first instance
        // created after a scene reload reopens the message window.
        windowOpenFlag = WindowOpenFlag;
        WindowOpenFlag = false;
        // When display is off, the button is hidden and no data is requested; Update also returns
        // early in that case.
        if (DispFlag == false)
        {
            if (wheelGameButton != null)
            {
                wheelGameButton.SetActive(false);
            }
            return;
        }
        if (catManager == null || wheelManager == null)
        {
            return;
        }
        Load();
    }

    void Init()
    {
        // The first run builds everything, including the cat motion setup, the targets and the
        // player balls; later runs only put shot balls back through ReStart. InitSlow runs in both
        // cases to clear any active slow effect.
        if (initFlag == false)
        {
            wheelGameName = name;
            wheelTimeIndex = 0;
            wheelTimer = 0;
            if (targetRotate != null)
            {
                targetRotate.transform.localEulerAngles = Vector3.zero;
            }
            if (wheelManager != null)
            {
                wheelManager.Reset();
            }
            // Picks the cat's facing direction at random with even odds, because Range(0, 2)
            // returns 0 or 1.
            catManager.SetReverce(UnityEngine.Random.Range(0, 2) == 0);
            catManager.ChangeCatCage();
            // Captured only while still zero, so the value stays the unscaled interval rather than
            // one already changed by Update.
            if (spriteDefaultChangeTime == 0)
            {
                spriteDefaultChangeTime = catManager.CatMotion[(int)CatManager.MotionType.Wheel].changeTime;
            }
            // Each of these motions gets a very long motionTime and names itself as its next
            // motion.
            catManager.CatMotion[(int)CatManager.MotionType.Wheel].motionTime = 9999999;
            catManager.CatMotion[(int)CatManager.MotionType.Wheel].nextMotionType = CatManager.MotionType.Wheel;
            catManager.CatMotion[(int)CatManager.MotionType.GiveUp].motionTime = 9999999;
            catManager.CatMotion[(int)CatManager.MotionType.GiveUp].nextMotionType = CatManager.MotionType.GiveUp;
            catManager.CatMotion[(int)CatManager.MotionType.Sleep].motionTime = 9999999;
            catManager.CatMotion[(int)CatManager.MotionType.Sleep].nextMotionType = CatManager.MotionType.Sleep;
            catManager.CatMotion[(int)CatManager.MotionType.Walk].motionTime = 9999999;
            catManager.CatMotion[(int)CatManager.MotionType.Walk].nextMotionType = CatManager.MotionType.Walk;
            CreateTarget();
            CreateTargetPlayer(TargetPlayerNum);
            InitCat();
            initFlag = true;
        }
        else
        {
            ReStart();
        }
        InitSlow();
    }

    void InitCat()
    {
        // The success and failure cats copy the main cat's facing, atlas and scale, so the result
        // window shows the same cat.
        if (successCat != null)
        {
            successCat.SetReverce(catManager.GetReverce());
            successCat.ChangeAtlas(catManager.catNo, catManager.identityNo);
            successCat.scale = catManager.scale;
            successCat.SetDefaultScale();
            // The success cat's Stroke interval is twice the main cat's.
            successCat.CatMotion[(int)CatManager.MotionType.Stroke].changeTime = catManager.CatMotion[(int)CatManager.MotionType.Stroke].changeTime * 2;
            successCat.CatMotion[(int)CatManager.MotionType.Stroke].motionTime = 9999999;
            successCat.CatMotion[(int)CatManager.MotionType.Stroke].nextMotionType = CatManager.MotionType.Stroke;
            successCat.ChangeMotion(CatManager.MotionType.Stroke);
        }
        if (failureCat != null)
        {
            failureCat.SetReverce(catManager.GetReverce());
            failureCat.ChangeAtlas(catManager.catNo, catManager.identityNo);
            failureCat.scale = catManager.scale;
            failureCat.SetDefaultScale();
            failureCat.CatMotion[(int)CatManager.MotionType.GiveUp].motionTime = 9999999;
            failureCat.CatMotion[(int)CatManager.MotionType.GiveUp].nextMotionType = CatManager.MotionType.GiveUp;
            failureCat.ChangeMotion(CatManager.MotionType.GiveUp);
        }
    }

    void Reset()
    {
        // Clearing these flags forces Init to rebuild the targets, CreateTargetPlayer to recompute
        // the scaling, and Update to attach the cat to the wheel again.
        initFlag = false;
        setWheel = false;
        createTargetPlayer = false;
        // ReStart also destroys any balls left over from the previous round.
        ReStart();
    }

    public void PlayEasy()
    {
        Play(GameMode.Easy);
    }

    public void PlayNormal()
    {
        Play(GameMode.Normal);
    }

    public void PlayHard()
    {
        Play(GameMode.Hard);
    }

    void Play(GameMode gameMode)
    {
        // Must run before Reset and Init, because CreateTarget and CreateTargetPlayer read the
        // static values this call writes. If the data check fails, the previous values stay in
        // place.
        LoadGameData(gameMode);
        Reset();
        Init();
        if (activeFalse != null)
        {
            activeFalse.Open();
        }
    }

    void CreateTarget()
    {
        if (targetBase == null)
        {
            return;
        }
        // The collider radius scales with the displayed size, using the cached originals; for
        // example, an original width of 70 with radius 35 and a BallScale of 35 gives a radius of
        // 17.5.
        if (targetBase.ball != null && targetBase.collider != null)
        {
            if (targetBaseDefaultSize.x == 0 && targetBaseDefaultSize.y == 0 && targetBaseDefaultSize.z == 0)
            {
                targetBaseDefaultSize = new Vector3(targetBase.ball.width, targetBase.ball.height, targetBase.collider.radius);
            }
            targetBase.collider.radius = (targetBaseDefaultSize.z * BallScale) / targetBaseDefaultSize.x;
            targetBase.ball.SetDimensions(BallScale, BallScale);
        }
        // Destroys the targets from the previous build before new ones are made.
        for (int a = 0, max = targetList.Count; a < max; a++)
        {
            if (targetList[a] == null)
            {
                continue;
            }
            Destroy(targetList[a].gameObject);
        }
        targetList.Clear();
        WheelTarget target = null;
        // Spreads the targets evenly around the wheel. With TargetNum 4 the angle is 90, so the
        // targets sit at 90, 180, 270 and 360 degrees; a count of zero or less creates none.
        float angle = TargetNum <= 0 ? 0 : 360f / TargetNum;
        for (int a = 0, max = TargetNum; a < max; a++)
        {
            target = Instantiate(targetBase);
            target.transform.parent = targetBase.transform.parent;
            target.transform.localPosition = targetBase.transform.localPosition;
            target.transform.localScale = targetBase.transform.localScale;
            target.transform.localEulerAngles = new Vector3(0, 0, angle * (a + 1));
            target.wheelGame = this;
            target.gameObject.SetActive(true);
            targetList.Add(target);
        }
        // The base only serves as a template and stays hidden after the copies are made.
        targetBase.gameObject.SetActive(false);
    }

    void CreateTargetPlayer(int createNum)
    {
        if (targetPlayerBase == null)
        {
            return;
        }
        // The scaling is recomputed only after Reset. When ReStart rebuilds the balls, the
        // previous ratio and offset are reused.
        if (createTargetPlayer == false)
        {
            float radiusRatio = 1;
            float defaultWidth = 0;
            if (targetPlayerBase.ball != null && targetPlayerBase.collider != null)
            {
                if (targetPlayerBaseDefaultSize.x == 0 && targetPlayerBaseDefaultSize.y == 0 && targetPlayerBaseDefaultSize.z == 0)
                {
                    targetPlayerBaseDefaultSize = new Vector3(targetPlayerBase.ball.width, targetPlayerBase.ball.height, targetPlayerBase.collider.radius);
                }
                defaultWidth = targetPlayerBaseDefaultSize.x;
                // PlayerBallScale is an int but defaultWidth is a float, so the result is a
                // fractional ratio; for example, 35 / 70 gives 0.5.
                radiusRatio = PlayerBallScale / defaultWidth;
                targetPlayerBase.collider.radius = targetPlayerBaseDefaultSize.z * radiusRatio;
                targetPlayerBase.ball.SetDimensions(PlayerBallScale, PlayerBallScale);
            }
            if (wheelCollider != null)
            {
                if (wheelDefaultRadius == 0)
                {
                    wheelDefaultRadius = wheelCollider.radius;
                }
                // Grows the wheel collider by half the width the ball lost. With width 70 and
                // ratio 0.5 it adds 70 * 0.5 * 0.5 = 17.5, and a larger ball shrinks the collider
                // instead.
                wheelCollider.radius = wheelDefaultRadius + ((defaultWidth * (1 - radiusRatio)) * 0.5f);
            }
            targetPlayerBase.needle.alpha = 0;
            // With PlayerOffsetY 30 and ratio 0.5, the balls are stacked 15 units apart.
            PlayerOffsetYMultiRatio = (PlayerOffsetY * radiusRatio);
        }
        for (int a = 0, max = targetPlayerList.Count; a < max; a++)
        {
            if (targetPlayerList[a] == null)
            {
                continue;
            }
            Destroy(targetPlayerList[a].gameObject);
        }
        targetPlayerList.Clear();
        WheelTarget target = null;
        for (int a = 0, max = createNum; a < max; a++)
        {
            target = Instantiate(targetPlayerBase);
            target.transform.parent = targetPlayerBase.transform.parent;
            // Each new ball spawns one spacing below the last: index 0 at PlayerPosY, index 1 one
            // spacing lower, and so on.
            target.transform.localPosition = PlayerPosY + Vector3.down * PlayerOffsetYMultiRatio * targetPlayerList.Count;
            target.transform.localScale = targetPlayerBase.transform.localScale;
            target.transform.localEulerAngles = targetPlayerBase.transform.localEulerAngles;
            target.wheelGame = this;
            target.player = true;
            target.gameObject.SetActive(true);
            targetPlayerList.Add(target);
        }
        targetPlayerBase.gameObject.SetActive(false);
        createTargetPlayer = true;
    }

    private int wheelTimeIndex = 0;
    private float wheelTimer = 0;
    private bool windowOpenFlag = false;
    private Vector3 pos = new Vector3(0, 0, 0);
    // Update is called once per frame
    void Update()
    {
        // Nothing runs until WheelManager, the rotating target root and display are all present.
        if (wheelManager == null || targetRotate == null || DispFlag == false)
        {
            return;
        }
        if (wheelGameButton != null)
        {
            // The button appears only after both the game list and the prices have loaded.
            wheelGameButton.SetActive(WheelGameFlag && PriceFlag);
        }
        if (WheelGameFlag == false || PriceFlag == false)
        {
            return;
        }
        if (loadSuccess == false)
        {
            // The first frame with the game data loaded opens the message window requested
            // before a scene reload.
            loadSuccess = true;
            if (windowOpenFlag == true)
            {
                OpenMessageWindow();
            }
        }
        if (gameModeLabelList != null && wheelGameButton != null && wheelGameButton.activeInHierarchy == true)
        {
            for (int a = 0, max = gameModeLabelList.Count; a < max; a++)
            {
                if (gameModeLabelList[a] == null || GameInformationList == null || GameInformationList.Count <= a)
                {
                    continue;
                }
                gameModeLabelList[a].text = ((GameMode)a).ToString();
            }
        }
        if (SaveData.instance != null && SaveData.instance.data != null)
        {
            if (coinNumLabel != null)
            {
                coinNumLabel.text = SaveData.instance.data.coinNum.ToString();
            }
            UpdateItem(reStartOneCheckWindow, reStartOneButton, reStartOneRestLabel, reStartOnePriceObject, SaveData.instance.data.wheelGameReStartOne);
            UpdateItem(slowCheckWindow, slowButton, slowRestLabel, slowPriceObject, SaveData.instance.data.wheelGameSlow);
            if (reStartOneSprite != null)
            {
                // The restart-one icon is dimmed while there is no shot ball to return, and the
                // slow icon is dimmed while a slow effect is running.
                reStartOneSprite.alpha = shootList.Count <= 0 ? 0.5f : 1;
            }
            if (slowSprite != null)
            {
                slowSprite.alpha = slowTimer > 0 ? 0.5f : 1;
            }
        }
        // Gameplay below runs only while the game panel is open.
        if (activeFalse != null && activeFalse.gameObject.activeInHierarchy == false)
        {
            return;
        }
        // Steps through the timeline loaded by LoadGameData, applying the current phase's speeds
        // every frame and moving on once its time has passed.
        if (wheelTimeList != null && wheelTimeList.Count > 0 && wheelManager.useFlag)
        {
            float speed = wheelTimeList[wheelTimeIndex].speed;
            float plusSpeed = wheelTimeList[wheelTimeIndex].plusSpeed;
            if (WheelMaxPower < speed)
            {
                WheelMaxPower = speed;
            }
            WheelMinPower = speed;
            if (plusSpeed == -1)
            {
                WheelAddRotaionPower = WheelAddRotaionPowerDefault;
            }
            else if (plusSpeed == -2)
            {
                wheelManager.rotationPower = speed;
            }
            else
            {
                WheelAddRotaionPower = plusSpeed;
            }
            // The timeline clock uses the scaled time, so slow mode also stretches each phase; for
            // example, with SlowTimeScale 0.1 a 3 second phase lasts 30 real seconds.
            wheelTimer += Time.deltaTime * timeScale;
            if (wheelTimer >= wheelTimeList[wheelTimeIndex].time)
            {
                wheelTimer = 0;
                wheelTimeIndex++;
                // After the last phase the timeline wraps back to the first, so it repeats for the
                // whole round.
                if (wheelTimeIndex >= wheelTimeList.Count)
                {
                    wheelTimeIndex = 0;
                }
            }
        }
        wheelManager.gameObject.transform.localPosition = WheelPos;
        wheelManager.AddRotaionPower = WheelAddRotaionPower;
        wheelManager.MaxPower = WheelMaxPower;
        wheelManager.MinPower = WheelMinPower;
        wheelManager.gameFlag = true;
        // Rotates the target ring by rotationPower * RotPower degrees per scaled second, in the
        // direction set by flipFlag; a rotationPower of 10 gives 50 degrees per second.
        targetRotate.transform.localEulerAngles += (wheelManager.rotationPower * Time.deltaTime * timeScale * Vector3.forward * (wheelManager.flipFlag == false ? 1 : -1) * RotPower);
        // The cat is attached to the wheel once per round; Reset and ReStartHamster allow it to
        // attach again.
        if (setWheel == false && catManager != null)
        {
            setWheel = true;
            catManager.SetWheel(wheelManager, true);
        }
        if (setWheel && gameOver == false && catManager != null)
        {
            if (wheelManager.rotationPower <= 0)
            {
                catManager.ChangeMotion(CatManager.MotionType.Sleep);
            }
            else
            {
                catManager.ChangeMotion(CatManager.MotionType.Wheel);
            }
            if (wheelManager.rotationPower > 0)
            {
                // The cat's animation speeds up with the wheel: the interval is the default times
                // 80 divided by rotationPower, so a power of 160 halves the default interval.
                catManager.CatMotion[(int)CatManager.MotionType.Wheel].changeTime = spriteDefaultChangeTime * (SpriteChangeDefaultWheelPower / wheelManager.rotationPower);
                // Keeps changeTimer below the newly shortened interval.
                if (catManager.changeTimer >= catManager.CatMotion[(int)CatManager.MotionType.Wheel].changeTime)
                {
                    catManager.changeTimer = catManager.CatMotion[(int)CatManager.MotionType.Wheel].changeTime - 0.001f;
                }
            }
        }
        float posY = 0;
        bool readyFlag = false;
        int shootCount = 0;
        // Slides each unshot ball toward its slot in the stack by PlayerPosSpeed per frame, not
        // scaled by time. Shot balls are skipped but counted, so the balls below them move up to
        // fill the gap.
        for (int a = 0, max = targetPlayerList.Count; a < max; a++)
        {
            if (targetPlayerList[a] == null)
            {
                continue;
            }
            if (targetPlayerList[a].shoot == true)
            {
                shootCount++;
                continue;
            }
            if (targetPlayerList[a].ready == true)
            {
                continue;
            }
            readyFlag = false;
            pos = targetPlayerList[a].transform.localPosition;
            // With PlayerPosY.y 30, a spacing of 30 and one shot ball at index 0, the ball at
            // index 1 targets 30 and the ball at index 2 targets 0.
            posY = PlayerPosY.y + Vector3.down.y * PlayerOffsetYMultiRatio * (a - shootCount);
            if (pos.y > posY)
            {
                // Any overshoot is clamped to the slot height, so the ball stops exactly in place
                // and counts as arrived.
                pos -= Vector3.up * PlayerPosSpeed;
                if (pos.y <= posY)
                {
                    pos.y = posY;
                    readyFlag = true;
                }
            }
            else if (pos.y < posY)
            {
                pos.y += PlayerPosSpeed;
                if (pos.y >= posY)
                {
                    pos.y = posY;
                    readyFlag = true;
                }
            }
            else if (pos.y == posY)
            {
                readyFlag = true;
            }
            targetPlayerList[a].transform.localPosition = pos;
            // Only the entry at list index 0 can be marked ready, and only once it sits in its
            // slot.
            if (a == 0)
            {
                if (readyFlag)
                {
                    targetPlayerList[a].ready = true;
                }
            }
        }
        // The slow countdown uses unscaled time, so it lasts SlowTime real seconds; it pauses
        // after game over.
        if (slowTimer > 0 && gameOver == false)
        {
            slowTimer -= Time.deltaTime;
            if (slowTimer <= 0)
            {
                InitSlow();
            }
        }
        if (slowTimerBar != null)
        {
            slowTimerBar.gameObject.SetActive(slowTimer > 0);
            // The bar shows the remaining fraction, so 2.5 seconds left of 5 fills it halfway.
            slowTimerBar.fillAmount = slowTimer / SlowTime;
        }
        if (lightSprite != null)
        {
            lightSprite.transform.localEulerAngles += (Vector3.forward * LightSpeed * Time.deltaTime);
        }
    }

    void Shoot()
    {
        // Marks the first ready ball as shot. The scan stops at the first ball already marked as
        // shot, so no further ball can be shot until that one leaves the list.
        if (targetPlayerList == null || targetPlayerList.Count <= 0 || gameOver == true)
        {
            return;
        }
        for (int a = 0, max = targetPlayerList.Count; a < max; a++)
        {
            if (targetPlayerList[a] == null)
            {
                continue;
            }
            if (targetPlayerList[a].shoot == true)
            {
                return;
            }
            if (targetPlayerList[a].ready)
            {
                Debug.Log("Shoot");
                targetPlayerList[a].shoot = true;
                break;
            }
        }
    }

    /// <summary>
    /// A miss ends the round: the cat gives up, the wheel stops, and gameOver is set before
    /// OpenResult so the result takes the failure branch.
    /// </summary>
    public void Miss(WheelTarget target)
    {
        Debug.Log("Miss");
        catManager.SetGiveUp(wheelManager);
        wheelManager.Stop();
        gameOver = true;
        shootList.Add(target);
        OpenResult();
    }

    public void Success(WheelTarget target)
    {
        Debug.Log("Success");
        if (target == null)
        {
            return;
        }
        // Moves the ball into the target ring at the target template's position, so it turns with
        // the wheel as a new target.
        target.transform.parent = targetBase.transform.parent;
        target.transform.localPosition = targetBase.transform.localPosition;
        target.transform.localScale = targetBase.transform.localScale;
        target.player = false;
        target.SetNeedleAnime();
        shootList.Add(target);
        // The result opens only once the player list is empty; the list shrinks through
        // RemoveTargetPlayer.
        if (targetPlayerList.Count <= 0)
        {
            OpenResult();
        }
    }

    public void RemoveTargetPlayer(WheelTarget target)
    {
        if (targetPlayerList != null)
        {
            targetPlayerList.Remove(target);
        }
    }

    /// <summary>
    /// Shows the number of items owned, or the price tag when none are left.
    /// </summary>
    void UpdateItem(MessageWindow checkWindow, BuyDiamondButton buyDiamondButton, UILabel restLabel, GameObject priceObject, int itemNum)
    {
        if (checkWindow == null || restLabel == null || priceObject == null)
        {
            return;
        }
        checkWindow.text = BuyDiamondButton.GetDescriptionText(buyDiamondButton.itemType);
        if (SaveData.instance != null && itemNum <= 0)
        {
            restLabel.gameObject.SetActive(false);
            priceObject.SetActive(true);
        }
        else
        {
            restLabel.gameObject.SetActive(true);
            restLabel.text = itemNum.ToString();
            priceObject.SetActive(false);
        }
    }

    public void CheckItemAndOpenWindow(MessageWindow checkWindow, BuyDiamondButton buyDiamondButton, int itemNum)
    {
        if (checkWindow == null || buyDiamondButton == null || buyDiamondButton.buyDiamondWindow == null)
        {
            return;
        }
        // The confirmation window opens when an item is owned or when CheckCurrency approves
        // paying the price.
        if (itemNum > 0 || buyDiamondButton.buyDiamondWindow.CheckCurrency(true, BuyDiamondButton.GetCurrencyType(buyDiamondButton.itemType), BuyDiamondButton.GetPrice(buyDiamondButton.itemType)))
        {
            checkWindow.openFlag = true;
        }
    }

    /// <summary>
    /// Counts every confirmed use. An owned item is spent through the action and then saved;
    /// otherwise MinusPrice runs before the action and BuySccessItem runs after it.
    /// </summary>
    void ClickYes(MessageWindow checkWindow, BuyDiamondButton buyDiamondButton, int itemNum, Action action)
    {
        if (checkWindow == null || buyDiamondButton == null || buyDiamondButton.buyDiamondWindow == null)
        {
            return;
        }
        SaveData.instance.data.itemUseTotal++;
        if (itemNum > 0)
        {
            if (action != null)
            {
                action();
            }
            SaveData.instance.Save();
        }
        else
        {
            buyDiamondButton.MinusPrice();
            if (action != null)
            {
                action();
            }
            buyDiamondButton.BuySccessItem();
        }
        checkWindow.openFlag = false;
    }

    public void ReStart()
    {
        // Destroys every shot ball and rebuilds the stack with the unshot count plus the destroyed
        // count; for example, 7 left and 3 destroyed rebuilds 10.
        if (shootList.Count > 0)
        {
            int removedNum = 0;
            for (int a = 0, max = shootList.Count; a < max; a++)
            {
                if (shootList[a] == null)
                {
                    continue;
                }
                Destroy(shootList[a].gameObject);
                removedNum++;
            }
            shootList.Clear();
            // Every ball is recreated at its spawn position, including the ones that were not
            // shot.
            CreateTargetPlayer(targetPlayerList.Count + removedNum);
            ReStartHamster();
        }
    }

    public void ClickReStartOne()
    {
        if (shootList.Count <= 0)
        {
            return;
        }
        CheckItemAndOpenWindow(reStartOneCheckWindow, reStartOneButton, SaveData.instance.data.wheelGameReStartOne);
    }

    public void ClickYesReStartOne()
    {
        ClickYes(reStartOneCheckWindow, reStartOneButton, SaveData.instance.data.wheelGameReStartOne, () => { SaveData.instance.data.wheelGameReStartOne--; });
        ReStartOne();
    }

    public void ReStartOne()
    {
        if (shootList.Count > 0)
        {
            // Returns only the most recently shot ball, adding one ball to the stack.
            Destroy(shootList[shootList.Count - 1].gameObject);
            shootList.RemoveAt(shootList.Count - 1);
            CreateTargetPlayer(targetPlayerList.Count + 1);
            ReStartHamster();
        }
    }

    void ReStartHamster()
    {
        // Only after a miss: puts the cat back on the wheel and clears gameOver, so play and the
        // slow timer resume.
        if (gameOver)
        {
            catManager.SetWheel(wheelManager, true);
            gameOver = false;
        }
    }

    public void ClickSlow()
    {
        // A slow effect cannot be bought or used while one is already running.
        if (slowTimer > 0)
        {
            return;
        }
        CheckItemAndOpenWindow(slowCheckWindow, slowButton, SaveData.instance.data.wheelGameSlow);
    }

    public void ClickYesSlow()
    {
        if (slowTimer > 0)
        {
            return;
        }
        ClickYes(slowCheckWindow, slowButton, SaveData.instance.data.wheelGameSlow, () => { SaveData.instance.data.wheelGameSlow--; });
        Slow();
    }

    public void Slow()
    {
        // Slows both the target ring and the wheel by the same factor for SlowTime seconds.
        timeScale = SlowTimeScale;
        if (wheelManager != null)
        {
            wheelManager.timeScale = SlowTimeScale;
        }
        slowTimer = SlowTime;
    }

    /// <summary>
    /// Restores normal speed; Update calls this when the slow countdown runs out.
    /// </summary>
    void InitSlow()
    {
        slowTimer = 0;
        timeScale = 1;
        wheelManager.timeScale = 1;
    }

    public void OpenMessageWindow()
    {
        WindowOpenFlag = false;
        windowOpenFlag = false;
        if (messageWindow != null)
        {
            messageWindow.Open();
        }
    }
    
    /// <summary>
    /// Clears WheelGameFlag first, so the button stays hidden until this request succeeds.
    /// </summary>
    public static void Load()
    {
        WheelGameFlag = false;
        ObveZa.MonoBehaviour.WWW.Json.JsonManager.Create(ObveZa.MonoBehaviour.WWW.Json.URL.LoadWheelGameList, LoadSuccess, LoadFailure,null, new string[] { "device_id", Global.deviceId }).Start();
    }

    /// <summary>
    /// A null response or an empty list counts as a failure.
    /// </summary>
    private static void LoadSuccess(ObveZa.MonoBehaviour.WWW.Json.JsonOperation jo)
    {
        if (jo == null)
        {
            LoadFailure(jo);
            return;
        }
        GameData = jo.GetJson<WebDataList>();
        if (CheckData() == false)
        {
            LoadFailure(jo);
            return;
        }
        // Clears the old game lists before re-sorting, so repeated loads do not pile up
        // duplicates.
        for (int a = 0, max = GameInformationList.Count; a < max; a++)
        {
            if (GameInformationList[a] == null)
            {
                continue;
            }
            GameInformationList[a].wheel_game_list.Clear();
        }
        int gameListIndex = -1;
        for (int a = 0, max = GameData.wheel_game_list.Count; a < max; a++)
        {
            if (GameData.wheel_game_list[a] == null || GameInformationList == null || GameInformationList.Count <= 0)
            {
                continue;
            }
            // Category 1 goes to Easy (index 0), 2 to Normal and 3 to Hard; categories outside 1
            // to 3 are skipped.
            gameListIndex = GameData.wheel_game_list[a].category - 1;
            if (GameInformationList.Count <= gameListIndex || gameListIndex < 0)
            {
                continue;
            }
            GameInformationList[gameListIndex].wheel_game_list.Add(GameData.wheel_game_list[a]);
        }
        WheelGameFlag = true;
    }

    private static void LoadFailure(ObveZa.MonoBehaviour.WWW.Json.JsonOperation jo)
    {
        WheelGameFlag = false;
    }

    private static bool CheckData()
    {
        if (GameData == null || GameData.wheel_game_list == null || GameData.wheel_game_list.Count <= 0)
        {
            return false;
        }
        return true;
    }

    public static bool CheckInformation(GameMode gameMode)
    {
        int gameModeNo = (int)gameMode;
        // A mode is playable only with a price set, at least one prize row and at least one game
        // configuration.
        if (GameInformationList == null || GameInformationList.Count <= 0 || GameInformationList.Count <= gameModeNo || gameModeNo < 0 ||
        GameInformationList[gameModeNo] == null || GameInformationList[gameModeNo].price < 0 || GameInformationList[gameModeNo].roulette_list == null || GameInformationList[gameModeNo].roulette_list.Count <= 0 ||
        GameInformationList[gameModeNo].wheel_game_list == null || GameInformationList[gameModeNo].wheel_game_list.Count <= 0)
        {
            return false;
        }
        return true;
    }

    private void LoadGameData(GameMode gameMode)
    {
        if (CheckInformation(gameMode) == false)
        {
            LoadFailure(null);
            return;
        }
        // Picks one of the mode's configurations with even odds; the upper bound of an int
        // Random.Range is exclusive.
        int index = UnityEngine.Random.Range(0, GameInformationList[(int)gameMode].wheel_game_list.Count);
        WebData webData = GameInformationList[(int)gameMode].wheel_game_list[index];
        currentGameMode = gameMode;
        current_roulette_list = GameInformationList[(int)gameMode].roulette_list;
        currentWheelGameListId = GameInformationList[(int)gameMode].wheel_game_list[index].id;
        // The values are read by position in DataType order, and empty positions leave the earlier
        // value. For example, "800__3" sets BallSpeed to 800, leaves WheelSpeed and sets
        // WheelPlusSpeed to 3.
        string[] dataArray = webData.data.Split('_');
        if (dataArray != null)
        {
            for (int a = 0, max = dataArray.Length; a < max; a++)
            {
                if (string.IsNullOrEmpty(dataArray[a]))
                {
                    continue;
                }
                SetData(a, dataArray[a]);
            }
        }
        // The timeline is rebuilt from scratch. Each phase such as "60&3&-1" means speed 60 for 3
        // seconds, then a reset of the add power; segments with fewer than three filled fields are
        // dropped.
        string[] timeArray = webData.time.Split('_');
        string[] findTimeArray = null;
        bool findTimeFlag = false;
        float speed = 0;
        float time = 0;
        float plusSpeed = 0;
        wheelTimeList.Clear();
        if (timeArray != null)
        {
            for (int a = 0, max = timeArray.Length; a < max; a++)
            {
                if (string.IsNullOrEmpty(timeArray[a]))
                {
                    continue;
                }
                findTimeArray = timeArray[a].Split('&');
                findTimeFlag = false;
                if (findTimeArray != null && findTimeArray.Length >= 3 && !string.IsNullOrEmpty(findTimeArray[0]) && !string.IsNullOrEmpty(findTimeArray[1]) && !string.IsNullOrEmpty(findTimeArray[2]))
                {
                    findTimeFlag |= TryPerceFloat(findTimeArray[0], out speed);
                    findTimeFlag |= TryPerceFloat(findTimeArray[1], out time);
                    findTimeFlag |= TryPerceFloat(findTimeArray[2], out plusSpeed);
                    if (findTimeFlag)
                    {
                        wheelTimeList.Add(new WheelTime(speed, time, plusSpeed));
                    }
                }
            }
        }
    }

    bool SetData(int index, string data)
    {
        // A position past the last DataType member falls through to the default case and changes
        // nothing, though the method still returns true.
        DataType dataType = (DataType)index;
        float value = 0;
        if (TryPerceFloat(data, out value) == false)
        {
            return false;
        }
        switch (dataType)
        {
            case DataType.BallSpeed:
                PlayerSpeed = value;
                break;
            case DataType.WheelSpeed:
                WheelMaxPower = value;
                WheelMinPower = value;
                break;
            case DataType.WheelPlusSpeed:
                WheelAddRotaionPower = value;
                WheelAddRotaionPowerDefault = value;
                break;
            case DataType.TargetNum:
                // The int fields truncate their values, so "3.7" becomes 3.
                TargetNum = (int)value;
                break;
            case DataType.BallNum:
                TargetPlayerNum = (int)value;
                break;
            case DataType.StockSpeed:
                PlayerPosSpeed = value;
                break;
            case DataType.SlowTimeScale:
                SlowTimeScale = value;
                break;
            case DataType.SlowTime:
                SlowTime = value;
                break;
            case DataType.TargetScale:
                BallScale = (int)value;
                break;
            case DataType.BallScale:
                PlayerBallScale = (int)value;
                break;
            case DataType.BallOffset:
                PlayerOffsetY = value;
                break;
            case DataType.BallPos:
                PlayerPosY = new Vector3(0, value, 0);
                break;
            case DataType.WheelPos:
                WheelPos = new Vector3(0, value, 0);
                break;
            default:
                break;
        }
        return true;
    }

    private static bool TryPerceInt(string str, out int @int)
    {
        @int = 0;
        if (string.IsNullOrEmpty(str) == false && int.TryParse(str, out @int))
        {
            return true;
        }
        return false;
    }
    private static bool TryPerceFloat(string str, out float @float)
    {
        @float = 0;
        if (string.IsNullOrEmpty(str) == false && float.TryParse(str, out @float))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rebuilds every mode's price and prizes from roulette rows. Rows are filed by gacca_id minus
    /// 101, so 101 is Easy and 103 is Hard; rows that map outside the list are ignored.
    /// </summary>
    public static void LoadGameInformarionPrizeAndPrize(List<GachaTest.RouletteList> roulette_list)
    {
        if (DispFlag == false)
        {
            return;
        }
        int index = -1;
        InitGameInformarionPrizeAndPrize();
        for (int a = 0, max = roulette_list.Count; a < max; a++)
        {
            if (roulette_list[a] == null)
            {
                continue;
            }
            index = roulette_list[a].gacca_id - 100 - 1;
            if (index < 0 || index >= GameInformationList.Count)
            {
                continue;
            }
            // A row with piece_id 0 carries the entry price in its weight field and the currency
            // in e_cat (1 means Diamond); every other row is a prize.
            if (roulette_list[a].piece_id == 0)
            {
                SetGameInformationPrice(index, roulette_list[a].weight, roulette_list[a].e_cat == 1 ? BuyDiamondButton.CurrencyType.Diamond : BuyDiamondButton.CurrencyType.Coin);
            }
            else
            {
                SetGameInformationPrize(index, roulette_list[a]);
            }
        }
        // PriceFlag stays true only if every mode ends up with a price and at least one prize.
        PriceFlag = true;
        for (int a = 0, max = GameInformationList.Count; a < max; a++)
        {
            if (GameInformationList[a] == null || GameInformationList[a].price < 0 || GameInformationList[a].roulette_list == null || GameInformationList[a].roulette_list.Count <= 0)
            {
                PriceFlag = false;
                break;
            }
        }
    }

    private static void InitGameInformarionPrizeAndPrize()
    {
        for (int a = 0, max = GameInformationList.Count; a < max; a++)
        {
            if (GameInformationList[a] == null)
            {
                continue;
            }
            // Resets the price to -1 so CheckInformation and PriceFlag see this mode as unloaded
            // until a price row arrives.
            GameInformationList[a].price = -1;
            GameInformationList[a].roulette_list.Clear();
        }
    }

    private static void SetGameInformationPrice(int index, int price, BuyDiamondButton.CurrencyType currency)
    {
        if (GameInformationList.Count <= index || index < 0)
        {
            return;
        }
        GameInformationList[index].price = price;
        GameInformationList[index].currency = currency;
    }

    private static void SetGameInformationPrize(int index, GachaTest.RouletteList prize)
    {
        if (GameInformationList.Count <= index || index < 0)
        {
            return;
        }
        GameInformationList[index].roulette_list.Add(prize);
    }

    private int prizeNo = -1;
    void OpenResult()
    {
        // Cleared so CloseResult does not act on a prize from an earlier round.
        prizeNo = -1;
        int resultCategory = -1;
        int resultNo = -1;
        int resultNum = -1;
        // On success, draws one prize row with probability proportional to its weight; on failure,
        // reports the round's settings instead.
        if (gameOver == false)
        {
            int totalWeight = 0;
            for (int a = 0, max = current_roulette_list.Count; a < max; a++)
            {
                if (current_roulette_list[a] == null)
                {
                    continue;
                }
                totalWeight += current_roulette_list[a].weight;
            }
            // Each row wins against a random number below the weight still in play, and the row's
            // weight is then removed. With weights 1 and 3, the first wins 1 time in 4; otherwise
            // the total drops to 3 and the second always wins.
            for (int a = 0, max = current_roulette_list.Count; a < max; a++)
            {
                if (current_roulette_list[a] == null)
                {
                    continue;
                }
                if (current_roulette_list[a].weight > UnityEngine.Random.Range(0, totalWeight))
                {
                    prizeNo = a;
                    break;
                }
                totalWeight -= current_roulette_list[a].weight;
            }
            if (prizeNo >= 0)
            {
                GetItem();
                resultCategory = current_roulette_list[prizeNo].e_cat;
                resultNo = current_roulette_list[prizeNo].e_id;
                resultNum = current_roulette_list[prizeNo].e_vol;
                if (itemSprite != null)
                {
                    // The prize icon and count are shown; the count label is hidden when the
                    // quantity is zero or less.
                    BuyDiamondWindow.SetSpriteName(itemSprite, (BuyDiamondWindow.Category)resultCategory, resultNo, false);
                }
                if (numLabel != null)
                {
                    numLabel.text = "x" + resultNum;
                    numLabel.gameObject.SetActive(resultNum > 0);
                }
            }
        }
        else
        {
            // For a failure, the three user state fields carry the ball count, the balls left plus
            // one, and the target count.
            resultCategory = TargetPlayerNum;
            resultNo = targetPlayerList.Count + 1;
            resultNum = TargetNum;
        }
        // Reports the round to the server: success flag, mode, configuration id and the three
        // result values.
        ObveZa.MonoBehaviour.WWW.Json.JsonManager.Create(ObveZa.MonoBehaviour.WWW.Json.URL.InsertUserAction_2, new string[]{
                "device_id", Global.deviceId 
                ,"action_state01", gameOver == false ? "1" : "0" 
                ,"action_state02", ((int)currentGameMode).ToString()
                ,"action_state03", currentWheelGameListId.ToString()
                ,"user_state01", resultCategory.ToString()
                ,"user_state02", resultNo.ToString()
                ,"user_state03", resultNum.ToString()
                , "action_category", 301 + "" 
                ,"app_ver", "1" }).Start();
        if (resultWindow != null)
        {
            resultWindow.Open();
        }
        if (success != null)
        {
            success.SetActive(gameOver == false);
        }
        if (failure != null)
        {
            failure.SetActive(gameOver == true);
        }
    }

    public void CloseResult()
    {
        if (activeFalse != null)
        {
            activeFalse.Close();
        }
        // Acts only on a prize from the success branch; failures and empty draws leave prizeNo at
        // -1.
        if (prizeNo >= 0)
        {
            // Prizes whose category lies between Cat and Swing reload the current
            // scene, and WindowOpenFlag makes the new instance reopen the message window after
            // load.
            if (current_roulette_list[prizeNo].e_cat >= (int)BuyDiamondWindow.Category.Cat && current_roulette_list[prizeNo].e_cat <= (int)BuyDiamondWindow.Category.Swing)
            {
                SceneManager2.instance.Load(Application.loadedLevelName);
                WindowOpenFlag = true;
            }
        }
    }

    void GetItem()
    {
        // Grants the prize and gets back a total, which is sent along with the report below.
        int itemTotal = BuyDiamondWindow.GetItem((BuyDiamondWindow.Category)current_roulette_list[prizeNo].e_cat, current_roulette_list[prizeNo].e_id, current_roulette_list[prizeNo].e_vol, 0, false);
        float sumWeight = 0;
        for (int a = 0, max = current_roulette_list.Count; a < max; a++)
        {
            sumWeight += current_roulette_list[a].weight;
        }
        // sumWeight is a float, so this is the prize's chance in thousandths; for example, a
        // weight of 25 out of 200 gives 125.
        float prob = ((current_roulette_list[prizeNo].weight / sumWeight) * 1000);
        // The shop entries from WheelGameEasy on line up with Easy, Normal and Hard, so the enum
        // order must match the item list.
        int plusIndex = (int)BuyDiamondButton.ItemType.WheelGameEasy + (int)currentGameMode;
        // Reports whether the mode's entry price is in coins or diamonds, along with that price,
        // the prize, the total and the chance.
        BuyDiamondWindow.SendUserItemsData(current_roulette_list[prizeNo].e_cat, (int)BuyDiamondWindow.ItemId.WheelGame, current_roulette_list[prizeNo].e_id, current_roulette_list[prizeNo].e_vol, itemTotal, BuyDiamondButton.itemList[plusIndex].currency == BuyDiamondButton.CurrencyType.Coin ? (int)BuyDiamondWindow.Category.Coin : (int)BuyDiamondWindow.Category.Diamond, current_roulette_list[prizeNo].id, (int)prob, BuyDiamondButton.itemList[plusIndex].itemPrice);
    }
}
