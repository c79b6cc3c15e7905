/*
 * Runs the order (request) screen: it decides which master orders fill the on-screen order slots,
 * shows one order's requester, rewards and up to three conditions, and pays out the reward when
 * every condition is met. Start calls NoticeCheck, and the screen opens itself only when some
 * order is complete but not yet seen. Init fills the slots by walking the master list and
 * following release_id chains past completed orders. OpenAnimalOrder sets currentMstOrder and
 * currentOrderItem. Update polls those every 0.5 seconds to enable the receive button, and
 * GetReward, CloseReceiveWindow and the receive animation then use them in that order. The static
 * OrderAddProgress advances a condition's progress in the save data without needing an instance.
 */
using System.Collections.Generic;
using UnityEngine;
using ZDatabase;

public class OrderManager : MonoBehaviour
{
    /// <summary>
    /// Spacing in local units between reward icons. OpenAnimalOrder passes 90 to the first reward
    /// row (index 0) and 120 to every other row.
    /// </summary>
    private const float OffsetReward = 90f;
    private const float OffsetRewardGet = 120f;
    //ボタンチェック時間
    private const float UpdateTime = 0.5f;
    //コインアイテムID
    private const int Coin = 1000;
    //ダイヤアイテムID
    private const int Diamond = 1001;

    //メッセージウィンドウ
    [SerializeField]
    private MessageWindow orderWindow = null;
    /// <summary>
    /// Receives the order's experience in GetRewardAndSave. If it is unassigned, that step is
    /// skipped.
    /// </summary>
    [SerializeField]
    private CityLevelUpManager cityLevelUpManager = null;
    [SerializeField]
    private MessageWindow animalOrderWindow = null;
    [SerializeField]
    private MessageWindow receiveWindow = null;
    [SerializeField]
    private UILabel orderName = null;
    [SerializeField]
    private UISprite animalSprite = null;
    [SerializeField]
    private UILabel animalMessage = null;
    [SerializeField]
    private UISprite receiveButtonSprite = null;
    [SerializeField]
    private BoxCollider receiveButtonCollider = null;

    //OrderItemリスト
    [SerializeField]
    private List<OrderItem> orderItemList = new List<OrderItem>();

    //報酬アイテムのスプライト
    [SerializeField]
    private List<UISprite> expSprite = new List<UISprite>();
    [SerializeField]
    private List<UISprite> rewarditemSprite1 = new List<UISprite>();
    [SerializeField]
    private List<UISprite> rewarditemSprite2 = new List<UISprite>();
    //報酬アイテムの数
    [SerializeField]
    private List<UILabel> expNum = new List<UILabel>();
    [SerializeField]
    private List<UILabel> rewarditemNum1 = new List<UILabel>();
    [SerializeField]
    private List<UILabel> rewarditemNum2 = new List<UILabel>();

    //ネコアイテムリスト
    [SerializeField]
    private List<AnimalOrderItem> animalOrderItemList = new List<AnimalOrderItem>();

    /// <summary>
    /// Set by ClickGo and used by ChargeComplete and ClickCreateGo. Both of those do nothing while
    /// it is null.
    /// </summary>
    private AnimalOrderItem currentAnimalOrderItem = null;
    /// <summary>
    /// Set by OpenAnimalOrder. UpdateAnimalOrderWindow and GetReward return early while it is null,
    /// and ClickGo reads it without a check, so ClickGo needs an order to be open first.
    /// </summary>
    private Mst_Order currentMstOrder = null;
    /// <summary>
    /// The slot whose order is open. The receive animation plays on it, and it is clicked again
    /// when the animation ends.
    /// </summary>
    private OrderItem currentOrderItem = null;
    /// <summary>
    /// Collects Time.deltaTime between receive-button refreshes and goes back to 0 when it reaches
    /// UpdateTime.
    /// </summary>
    private float updateTimer = 0f;

    /// <summary>
    /// Active only from StartReceiveAnimation until EndReceiveAnimation.
    /// </summary>
    [SerializeField]
    private GameObject animationFillter = null;
    [SerializeField]
    private BuyDiamondWindow buyDiamondWindow = null;
    [SerializeField]
    private MessageWindow goMessageWindow = null;
    [SerializeField]
    private MessageWindow chargeMessageWindow = null;
    [SerializeField]
    private MessageWindow confirmationWindow = null;

    //追加ショートカットボタン
    [SerializeField]
    private GameObject chargeButton = null;
    [SerializeField]
    private UILabel chargeButtonText = null;
    [SerializeField]
    private UILabel chargeButtonText2 = null;
    [SerializeField]
    private UILabel chargeText = null;

    //訪問ネコスライド後
    public UISprite createGoSprite = null;
    public UILabel createGoLabel = null;
    /// <summary>
    /// Shortcut cost worked out in ClickGo and spent in ChargeComplete. It is set to 0 at the start
    /// of each ClickGo.
    /// </summary>
    private int diamondNum = 0;

    /// <summary>
    /// Set by CloseReceiveWindow and checked each frame. The reward animation starts only once the
    /// receive window is no longer active in the hierarchy, so its close tween finishes first.
    /// </summary>
    private bool receiveAnimation = false;

    /// <summary>
    /// The window opens at startup only when NoticeCheck finds an order that is complete but not
    /// yet seen.
    /// </summary>
    private void Start()
    {
        //要新着取得を確認
        if (NoticeCheck())
        {
            Open();
        }
    }

    /// <summary>
    /// Walks the user's order rows and skips null rows and rows with state10 == 1, which GetReward
    /// sets once a reward is taken. It stops at the first row
    /// AnimalOrderItem.CheckCompleteButNotSee accepts. It sets the order badge to 1 if such a row
    /// was found and 0 otherwise, then returns the same answer.
    /// </summary>
    public bool NoticeCheck()
    {
        List<Tbl_User_Item> orderList = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Order);
        bool check = false;
        for (int j = 0, jMax = orderList.Count; j < jMax; j++)
        {
            if (orderList[j] == null)
            {
                continue;
            }
            if (orderList[j].state10 == 1)
            {
                continue;
            }
            if (AnimalOrderItem.CheckCompleteButNotSee(orderList[j]))
            {
                check = true;
                break;
            }
        }
        //オーダーに新着通知設定
        UINotice.SetNotice(UINoticeType.Order, check ? 1 : 0);
        return check;
    }

    /// <summary>
    /// Init(null) rebuilds every slot before the window is flagged open, so AutoOpen sees notice
    /// sprites that are current.
    /// </summary>
    public void Open()
    {
        //建物移動中に閉じた場合はキャンセル
        SelectBuilding.BuindlingMoveCancelCode();

        Init(null);
        orderWindow.openFlag = true;

        //チュートリアルにしていたら解除しておく
        CityTutorial.SetData(CityTutorial.Place.OrderHelp, false);

        //優先されるオーダーを開く
        AutoOpen();
    }

    /// <summary>
    /// Clicks the first slot, in list order, whose notice sprite is active, so at most one order
    /// opens by itself. If no slot has an active notice, nothing opens.
    /// </summary>
    private void AutoOpen()
    {
        for (int j = 0, jMax = orderItemList.Count; j < jMax; j++)
        {
            if (orderItemList[j] == null || orderItemList[j].noticeSprite == null)
            {
                continue;
            }
            if (orderItemList[j].noticeSprite.gameObject.activeSelf)
            {
                orderItemList[j].ClickOrder();
                break;
            }
        }
    }

    /// <summary>
    /// Works in two modes. With change null it hides every slot, links each slot back to this
    /// manager and fills slots from index 0. In this mode CheckOrder never returns true, so Init
    /// returns false even after filling. With a slot passed in, it looks for one order to replace
    /// that slot's order, returns true when it finds one, and hides the slot when it does not. It
    /// returns false at once if the master list, the slot list or the user rows are missing or
    /// empty.
    /// </summary>
    public bool Init(OrderItem change)
    {
        //オーダー情報がない場合は終了
        List<Mst_Order> mstOrderList = SaveData.instance.mstOrderList;
        if (mstOrderList == null || mstOrderList.Count <= 0 || orderItemList == null || orderItemList.Count <= 0)
        {
            return false;
        }
        List<Tbl_User_Item> orderList = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Order);
        if (orderList == null)
        {
            return false;
        }

        if (change == null)
        {
            for (int j = 0, jMax = orderItemList.Count; j < jMax; j++)
            {
                if (orderItemList[j] == null)
                {
                    continue;
                }
                orderItemList[j].gameObject.SetActive(false);
                orderItemList[j].orderManager = this;
            }
        }

        for (int j = 0, jMax = mstOrderList.Count; j < jMax; j++)
        {
            if (mstOrderList[j] == null)
            {
                continue;
            }
            // Clears the visited flag so that each master order is looked at no more than once
            // during this call, including through release chains.
            mstOrderList[j].check = false;
        }

        int itemCount = 0;
        for (int j = 0, jMax = mstOrderList.Count; j < jMax; j++)
        {
            // Master orders are tried in list order. itemCount is the next free slot in full mode.
            if (CheckOrder(orderList, mstOrderList, mstOrderList[j], change, ref itemCount))
            {
                return true;
            }
        }

        if (change != null)
        {
            change.gameObject.SetActive(false);
        }
        return false;
    }

    /// <summary>
    /// Marks the order as visited, then decides whether it is finished. An order is finished if it
    /// is the order being replaced, or if its user row has state10 == 1. A finished order hands off
    /// to its release_id successor by recursion. For example, if A is rewarded and its release_id
    /// points to B, and B is not rewarded, B takes the slot. When the outer loop later reaches B it
    /// is already marked, so it is not shown twice, and a release chain that loops back stops.
    /// </summary>
    private bool CheckOrder(List<Tbl_User_Item> orderList, List<Mst_Order> mstOrderList, Mst_Order mstOrder, OrderItem change, ref int itemCount)
    {
        if (mstOrder == null || mstOrder.check)
        {
            return false;
        }

        mstOrder.check = true;
        bool foundComplate = false;
        Tbl_User_Item tblOrder = null;

        // The order leaving the slot counts as finished, so its successor is the one picked to
        // replace it.
        if (change != null && change.mstOrder != null && mstOrder.id == change.mstOrder.id)
        {
            foundComplate = true;
        }
        if (!foundComplate)
        {
            //完了オーダーか判定する
            for (int j = 0, jMax = orderList.Count; j < jMax; j++)
            {
                if (orderList[j] == null)
                {
                    continue;
                }
                // tblOrder holds the matching row even when that row is not finished. Init
                // receives only whether such a row exists.
                if (mstOrder.id == orderList[j].item_id)
                {
                    tblOrder = orderList[j];
                    if (tblOrder != null && tblOrder.state10 == 1)
                    {
                        foundComplate = true;
                        break;
                    }
                }
            }
        }

        if (foundComplate)
        {
            //完了済み
            if (mstOrder.release_id > 0)
            {
                //開放フラグのオーダーがある
                for (int j = 0, jMax = mstOrderList.Count; j < jMax; j++)
                {
                    if (mstOrderList[j] == null)
                    {
                        continue;
                    }
                    if (mstOrderList[j].id == mstOrder.release_id)
                    {
                        //再帰処理
                        return CheckOrder(orderList, mstOrderList, mstOrderList[j], change, ref itemCount);
                    }
                }
            }
            // A finished order whose release_id matches no master order also drops out.
            return false;
        }

        if (change == null)
        {
            //通常更新
            if (orderItemList.Count > itemCount && orderItemList[itemCount] != null)
            {
                orderItemList[itemCount].gameObject.SetActive(true);
                orderItemList[itemCount].mstOrder = mstOrder;
                orderItemList[itemCount].Init(tblOrder != null);
                itemCount++;
            }
        }
        else
        {
            //単体更新
            bool find = false;
            // Looks for the candidate in the other slots, so a single-slot refill never shows an
            // order that is already on screen.
            for (int j = 0, jMax = orderItemList.Count; j < jMax; j++)
            {
                if (orderItemList[j] == null || orderItemList[j].mstOrder == null)
                {
                    continue;
                }
                if (orderItemList[j].mstOrder.id == mstOrder.id)
                {
                    find = true;
                    break;
                }
            }
            if (change.mstOrder.id == mstOrder.id || find)
            {
                // Returning false lets Init's loop move on to the next master order.
                return false;
            }

            change.gameObject.SetActive(true);
            change.mstOrder = mstOrder;
            change.Init(tblOrder != null);

            // True ends Init's loop, because only one slot is being refilled.
            return true;
        }

        return false;
    }


    /// <summary>
    /// Refreshes the receive button first, then checks whether the deferred reward animation can
    /// start.
    /// </summary>
    private void Update()
    {
        UpdateAnimalOrderWindow(false);
        UpdateReceiveAnimation();
    }

    /// <summary>
    /// For every slot that has an order, calls SaveData.GetTutorialOrder with the order's id and
    /// then redraws that slot's button.
    /// </summary>
    public void SetAllOrderItemTutorial()
    {
        for (int j = 0, jMax = orderItemList.Count; j < jMax; j++)
        {
            if (orderItemList[j] == null || orderItemList[j].mstOrder == null)
            {
                continue;
            }
            SaveData.instance.GetTutorialOrder(ORMAccess.CategoryType.Order, orderItemList[j].mstOrder.id);
            orderItemList[j].UpdateButton(true);
        }
    }

    //ネコの依頼画面を開いた時の処理
    public void OpenAnimalOrder(Mst_Order mstOrder, OrderItem orderItem)
    {
        // Stored for the receive-button polling, for GetReward, and for the animation that
        // follows.
        currentMstOrder = mstOrder;
        currentOrderItem = orderItem;

        //ネコの名前を設定
        Mst_Cat mstCat = SaveData.instance.SearchCat(mstOrder.from_animal_id);
        if (mstCat != null)
        {
            orderName.text = LocalizationCustom.Get(mstCat.name) + LocalizationCustom.Get("672");
        }
        else
        {
            orderName.text = LocalizationCustom.Get("681");
        }

        //ネコの画像を設定
        animalSprite.spriteName = "chara_" + mstOrder.from_animal_id + "_1";

        //メッセージを設定
        animalMessage.text = LocalizationCustom.Get(mstOrder.hope_text);

        //報酬リストを設定
        for (int j = 0, jMax = expSprite.Count; j < jMax; j++)
        {
            // The loop runs over expSprite's count, so the other five reward lists must be at
            // least as long. Row 0 uses the 90 spacing and every other row uses 120.
            SetReward(mstOrder, expSprite[j], expNum[j], rewarditemSprite1[j], rewarditemNum1[j], rewarditemSprite2[j], rewarditemNum2[j], (j == 0 ? OffsetReward : OffsetRewardGet));
        }

        // Puts every slot's cat sprite back to sortingOrder 0.
        SetAnimalSortingOrder(false);
        animalOrderWindow.closeTweenType = MessageWindow.TweenType.Slide_Down;
        animalOrderWindow.openFlag = true;

        // If the user has no row for this order, all three conditions start at progress 0 with the
        // Normal situation.
        Tbl_User_Item tblUserItem = SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Order, mstOrder.id);
        for (int j = 0, jMax = animalOrderItemList.Count; j < jMax; j++)
        {
            if (animalOrderItemList[j] == null)
            {
                continue;
            }
            int progress = 0;
            int situation = (int)AnimalOrderItem.SituationType.Normal;
            if (tblUserItem != null)
            {
                // Each condition index maps to its own pair of columns: 0 to state01/use_flag, 1
                // to state02/state08, and 2 to state07/state09. OrderAddProgress and
                // UpdateAnimalOrderWindow use the same mapping.
                switch (j)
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
                    default:
                        break;
                }
            }
            animalOrderItemList[j].orderManager = this;
            animalOrderItemList[j].Init(j, mstOrder, progress, situation);
        }

        // Forcing the refresh sets the button right away instead of waiting up to half a second
        // for the timer.
        UpdateAnimalOrderWindow(true);
    }

    //ネコの依頼の報酬リストを設定
    private void SetReward(Mst_Order mstOrder, UISprite expSprite, UILabel expNum, UISprite rewarditemSprite1, UILabel rewarditemNum1, UISprite rewarditemSprite2, UILabel rewarditemNum2, float offset)
    {
        // Hides each reward that has no value (no experience, or an item id or count of 0 or
        // less). It then counts the rewards that remain and places them centered, in the order
        // experience, item 1, item 2.
        bool exp = mstOrder.get_user_exp > 0;
        bool rewarditem1 = mstOrder.reward_item_id_1 > 0 && mstOrder.reward_item_num_1 > 0;
        bool rewarditem2 = mstOrder.reward_item_id_2 > 0 && mstOrder.reward_item_num_2 > 0;
        expSprite.gameObject.SetActive(exp);
        rewarditemSprite1.gameObject.SetActive(rewarditem1);
        rewarditemSprite2.gameObject.SetActive(rewarditem2);

        int rewardCount = 0;
        int rewardTypeNum = 0;
        if (exp)
        {
            rewardTypeNum++;
        }
        if (rewarditem1)
        {
            rewardTypeNum++;
        }
        if (rewarditem2)
        {
            rewardTypeNum++;
        }

        // rewardCount goes up only for rewards that are shown, so the shown icons sit next to each
        // other with no gaps.
        if (exp)
        {
            expNum.text = "x" + mstOrder.get_user_exp;
            expSprite.transform.localPosition = GetRewardPos(rewardTypeNum, rewardCount, offset);
            rewardCount++;
        }
        if (rewarditem1)
        {
            rewarditemSprite1.spriteName = GetRewardSprite(mstOrder.reward_item_id_1);
            rewarditemNum1.text = "x" + mstOrder.reward_item_num_1;
            rewarditemSprite1.transform.localPosition = GetRewardPos(rewardTypeNum, rewardCount, offset);
            rewardCount++;
        }
        if (rewarditem2)
        {
            rewarditemSprite2.spriteName = GetRewardSprite(mstOrder.reward_item_id_2);
            rewarditemNum2.text = "x" + mstOrder.reward_item_num_2;
            rewarditemSprite2.transform.localPosition = GetRewardPos(rewardTypeNum, rewardCount, offset);
            rewardCount++;
        }
    }

    /// <summary>
    /// The result's x is index*offset - (n-1)*offset/2, because Vector3.left points along negative
    /// x. With n=3 and offset 90, the indices give x = -90, 0 and 90. With n=1 the single icon sits
    /// at 0.
    /// </summary>
    private Vector3 GetRewardPos(int rewardTypeNum, int index, float offset)
    {
        return ((rewardTypeNum - 1) * (offset * 0.5f) - index * offset) * Vector3.left;
    }

    //報酬受け取りボタンの更新
    private void UpdateAnimalOrderWindow(bool force)
    {
        // Does nothing unless the order window is active and an order has been opened.
        if (animalOrderWindow == null || !animalOrderWindow.gameObject.activeSelf || currentMstOrder == null)
        {
            return;
        }

        if (receiveButtonSprite != null && receiveButtonCollider != null)
        {
            updateTimer += Time.deltaTime;
            // Reads the database no more than once every UpdateTime seconds unless the refresh is
            // forced.
            if (updateTimer >= UpdateTime || force)
            {
                updateTimer = 0f;

                Tbl_User_Item tblUserItem = SaveData.instance.oRMAccess.GetDataItemOne(ORMAccess.CategoryType.Order, currentMstOrder.id);
                bool check = true;
                for (int j = 0, jMax = animalOrderItemList.Count; j < jMax; j++)
                {
                    if (animalOrderItemList[j] == null)
                    {
                        continue;
                    }
                    int progress = 0;
                    int situation = (int)AnimalOrderItem.SituationType.Normal;
                    if (tblUserItem != null)
                    {
                        switch (j)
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
                            default:
                                break;
                        }
                    }
                    else
                    {
                        // With no user row, the receive button stays disabled.
                        check = false;
                    }
                    // Every condition item has to pass UpdateCondition. Each one is still called
                    // after an earlier one has failed, so each item refreshes its own state.
                    if (!animalOrderItemList[j].UpdateCondition(j, currentMstOrder, progress))
                    {
                        check = false;
                    }
                }

                // When every condition passes, the button shows "bt_1" and its collider is
                // enabled. Otherwise it shows "bt_3" and cannot be clicked.
                receiveButtonSprite.spriteName = (!check) ? "bt_3" : "bt_1";
                receiveButtonCollider.enabled = check;
            }
        }
    }

    //オーダー報酬受け取りと保存
    private void GetRewardAndSave(Mst_Order mstOrder)
    {
        if (mstOrder == null)
        {
            return;
        }

        if (mstOrder.get_user_exp > 0 && cityLevelUpManager != null)
        {
            cityLevelUpManager.AddExp(mstOrder.get_user_exp, 0.4f);
        }

        GetRewardItem(mstOrder.reward_item_id_1, mstOrder.reward_item_num_1);
        GetRewardItem(mstOrder.reward_item_id_2, mstOrder.reward_item_num_2);

        //最後に保存
        SaveData.instance.Save();
    }

    //報酬アイテムスプライト変更条件
    private string GetRewardSprite(int itemId)
    {
        // Item id 1000 shows "coin". Every other id, 1001 included, shows "diamond".
        switch (itemId)
        {
            case Coin:
                return "coin"; //コイン
            case Diamond:
                return "diamond"; //ダイヤ
            default:
                return "diamond"; //ダイヤ
        }
    }

    //報酬アイテムゲット
    private void GetRewardItem(int itemId, int itemNum)
    {
        // A count of 0 or less grants nothing. Only ids 1000 and 1001 change a balance, and any
        // other id is ignored.
        if (itemNum <= 0)
        {
            return;
        }
        switch (itemId)
        {
            case Coin:
                SaveData.instance.data.coinNum += itemNum;
                break;
            case Diamond:
                SaveData.instance.data.diamondPoint += itemNum;
                break;
            default:
                break;
        }
    }

    //別ネコ表示にするように命令
    public void SetAnimalSortingOrder()
    {
        SetAnimalSortingOrder(true);
    }

    //別ネコ表示命令
    public void SetAnimalSortingOrder(bool on)
    {
        for (int j = 0, jMax = orderItemList.Count; j < jMax; j++)
        {
            if (orderItemList[j] == null)
            {
                continue;
            }
            // Uses 1000 when on and 0 when off. Each slot needs its catManager and catSprite to be
            // assigned.
            orderItemList[j].catManager.catSprite.sortingOrder = (on ? 1000 : 0);
        }
    }

    //報酬受け取りボタンを押した時
    public void GetReward()
    {
        // Opens the receive window, then grants and saves the reward, then sets state10 to 1 for
        // this order. From then on NoticeCheck skips the order and CheckOrder treats it as
        // finished.
        if (receiveWindow == null || currentMstOrder == null)
        {
            return;
        }

        receiveWindow.openFlag = true;

        //保存
        GetRewardAndSave(currentMstOrder);

        //完了状態に変更
        SaveData.instance.oRMAccess.UpdateDataState10(ORMAccess.CategoryType.Order, currentMstOrder.id, 0, 1);

        MainManager.instance.PlaySound(MainManager.SoundType.OrderRewardReceive);
    }

    //コインダイヤ受け取りを閉じた時
    public void CloseReceiveWindow()
    {
        if (receiveWindow == null)
        {
            return;
        }

        animalOrderWindow.openFlag = false;
        receiveWindow.openFlag = false;

        receiveAnimation = true;
    }

    /// <summary>
    /// The flag is cleared before the animation starts, so the animation runs only once per close.
    /// </summary>
    private void UpdateReceiveAnimation()
    {
        if (receiveAnimation)
        {
            if (!receiveWindow.gameObject.activeInHierarchy)
            {
                receiveAnimation = false;
                StartReceiveAnimation();
            }
        }
    }

    //オーダーから完成までのアニメーション開始
    public void StartReceiveAnimation()
    {
        //フィルタオン
        animationFillter.SetActive(true);

        currentOrderItem.StartAnimation();
    }

    //オーダー完成のアニメーションが終了した
    public void EndReceiveAnimation()
    {
        //フィルタオフ
        animationFillter.SetActive(false);

        //オーダーから完成へ
        if (currentOrderItem != null)
        {
            currentOrderItem.ClickOrder();
        }
    }

    public void TutorialAnimalOrderEnd()
    {
        CityTutorial.SetData(CityTutorial.Place.OrderEnd, false);
    }

    public void TutorialOrderEnd()
    {
        CityTutorial.SetData(CityTutorial.Place.Puzzle, false);
    }

    /// <summary>
    /// The integer values match order_type_1..3 in the master data, and -1 means the condition slot
    /// is unused. ClickGo adds 1 to the value to build an icon name.
    /// </summary>
    public enum OrderType
    {
        None = -1,//無し
        ItemGet = 0,//商品●●を〇個つくろう
        AddAnimal = 1,//ネコの数を○○匹にしよう
        AddSpace = 2,//パズルの陣形を○番目に進化させよう
        AddDeco = 3,//おみせをオシャレにしよう　指定の装飾品を購入させる
        StageClear = 4,//指定のパズルを、同じグレードのステージをすべてクリアさせる
        CoinGet = 5,//おみせでコインを						匹 稼ごう 稼いだ合計数で判定する
        AddRecipe = 6,//新しい商品を●●レシピを○個解禁させる　指定のレシピを解禁させる
    }

    //オーダー進行
    public static void OrderAddProgress(OrderType orderType, int itemId, int add, bool max, int mstId = -1)
    {
        //マスターデータを取得
        List<Mst_Order> mstOrderList = SaveData.instance.mstOrderList;

        //ユーザーオーダーを取得
        List<Tbl_User_Item> orderList = SaveData.instance.oRMAccess.GetDataItemList(ORMAccess.CategoryType.Order);

        for (int j = 0, jMax = orderList.Count; j < jMax; j++)
        {
            if (orderList[j] == null)
            {
                continue;
            }

            Tbl_User_Item tblUserItem = orderList[j];

            // With mstId at -1 every row is considered. Otherwise only the row whose item_id
            // matches is.
            if(mstId != -1 && mstId != tblUserItem.item_id)
            {
                //マスターIDを指定されていて合うか判定する
                continue;
            }

            //マスターデータを取得する
            Mst_Order mstOrder = null;
            for (int k = 0, kMax = mstOrderList.Count; k < kMax; k++)
            {
                if (mstOrderList[k] == null)
                {
                    continue;
                }
                if (mstOrderList[k].id == tblUserItem.item_id)
                {
                    mstOrder = mstOrderList[k];
                    break;
                }
            }
            if (mstOrder == null)
            {
                continue;
            }

            //タイプが一致した依頼を増加させる
            bool progressed = false;
            // progress is passed by ref and written back to its column only when CheckAddProgress
            // reports a change.
            int progress = tblUserItem.state01;
            if (CheckAddProgress(orderType, (OrderType)mstOrder.order_type_1, mstOrder, mstOrder.need_item_id_1, mstOrder.need_item_num_1, itemId, (AnimalOrderItem.SituationType)tblUserItem.use_flag, add, max, ref progress))
            {
                tblUserItem.state01 = progress;
                progressed = true;
            }
            progress = tblUserItem.state02;
            if (CheckAddProgress(orderType, (OrderType)mstOrder.order_type_2, mstOrder, mstOrder.need_item_id_2, mstOrder.need_item_num_2, itemId, (AnimalOrderItem.SituationType)tblUserItem.state08, add, max, ref progress))
            {
                tblUserItem.state02 = progress;
                progressed = true;
            }
            progress = tblUserItem.state07;
            if (CheckAddProgress(orderType, (OrderType)mstOrder.order_type_3, mstOrder, mstOrder.need_item_id_3, mstOrder.need_item_num_3, itemId, (AnimalOrderItem.SituationType)tblUserItem.state09, add, max, ref progress))
            {
                tblUserItem.state07 = progress;
                progressed = true;
            }

            if (progressed)
            {
                //完了依頼はパズルからできないようにする(除外)
                const int Complete = 1;
                const int Exclusion = -1;
                // A condition that reached its target is marked Exclusion, unless its slot is
                // unused (-1) or it is already Complete. For example, with need 5, state01 going
                // from 4 to 5 sets use_flag to -1.
                if (tblUserItem.state01 >= mstOrder.need_item_num_1 && mstOrder.order_type_1 != -1 && tblUserItem.use_flag != Complete)
                {
                    tblUserItem.use_flag = Exclusion;
                }
                if (tblUserItem.state02 >= mstOrder.need_item_num_2 && mstOrder.order_type_2 != -1 && tblUserItem.state08 != Complete)
                {
                    tblUserItem.state08 = Exclusion;
                }
                if (tblUserItem.state07 >= mstOrder.need_item_num_3 && mstOrder.order_type_3 != -1 && tblUserItem.state09 != Complete)
                {
                    tblUserItem.state09 = Exclusion;
                }

                //保存
                SaveData.instance.oRMAccess.UpdateDataItemOrder(tblUserItem);

                //完全完成判定
                if (AnimalOrderItem.Check(mstOrder.order_type_1, tblUserItem.use_flag) && AnimalOrderItem.Check(mstOrder.order_type_2, tblUserItem.state08) && AnimalOrderItem.Check(mstOrder.order_type_3, tblUserItem.state09))
                {
                    // This only ever sets the badge. NoticeCheck is what clears it.
                    UINotice.SetNotice(UINoticeType.Order, 1);
                }
            }
        }
    }

    //オーダー進行状態判定用
    private static bool CheckAddProgress(OrderType orderType, OrderType orderTypeData, Mst_Order mstOrder, int needItemId, int needItemNum, int itemId, AnimalOrderItem.SituationType situationType, int add, bool max, ref int progress)
    {
        // Because && binds tighter than ||, the last test is (needItemId != -1 && needItemId !=
        // itemId), so a needItemId of -1 accepts any item. The condition is skipped when its type
        // is different or its situation is not Normal.
        if (mstOrder == null || orderType != orderTypeData || situationType != AnimalOrderItem.SituationType.Normal || needItemId != -1 && needItemId != itemId)
        {
            //状態が合っていないのでスルー
            return false;
        }

        int oldProgress = progress;
        // With max set, progress jumps straight to the target. If it was already there, nothing
        // changed and the method returns false.
        if (max)
        {
            //一気に目標数値にさせる(パズルレベルアップや、ストーリーイベントをクリアした報酬)
            progress = needItemNum;
        }
        else
        {
            //一つずつ進行
            progress += add;

            //進行数が目標数値以上にしない
            if (progress > needItemNum)
            {
                progress = needItemNum;
            }
        }

        if (oldProgress != progress)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Asks each condition item to check itself, refreshes the open slot's notice, and then
    /// recalculates the badge.
    /// </summary>
    public void CheckComplete()
    {
        for (int j = 0, jMax = animalOrderItemList.Count; j < jMax; j++)
        {
            if (animalOrderItemList[j] == null)
            {
                continue;
            }
            animalOrderItemList[j].CheckComplete();
        }
        if (currentOrderItem != null)
        {
            currentOrderItem.SetNoticeSprite();
        }

        //新着判定更新
        NoticeCheck();
    }

    //オーダー日の詳細からショートカットのGOを選んだ場合
    public void ClickGo(int index, AnimalOrderItem animalOrderItem)
    {
        OrderType mstOrderType = OrderType.None;
        int mstItemId = 0;

        goMessageWindow.closeTweenType = MessageWindow.TweenType.Scale;
        goMessageWindow.openFlag = true;
        currentAnimalOrderItem = animalOrderItem;
        diamondNum = 0;
        switch (index)
        {
            case 0:
                diamondNum = currentMstOrder.shortcut_diamond_1 * currentMstOrder.need_item_num_1;
                mstOrderType = (OrderType)currentMstOrder.order_type_1;
                mstItemId = currentMstOrder.need_item_id_1;
                break;
            case 1:
                diamondNum = currentMstOrder.shortcut_diamond_2 * currentMstOrder.need_item_num_2;
                mstOrderType = (OrderType)currentMstOrder.order_type_2;
                mstItemId = currentMstOrder.need_item_id_2;
                break;
            case 2:
                diamondNum = currentMstOrder.shortcut_diamond_3 * currentMstOrder.need_item_num_3;
                mstOrderType = (OrderType)currentMstOrder.order_type_3;
                mstItemId = currentMstOrder.need_item_id_3;
                break;
        }

        string text = string.Empty;
        switch (mstOrderType)
        {
            case OrderType.ItemGet://商品●●を〇個つくろう
                string itemName = SaveData.instance.GetMstItemName(mstItemId);
                text = itemName + LocalizationCustom.Get("or1");
                break;
            case OrderType.AddAnimal://ネコの数を○○匹にしよう
                text = LocalizationCustom.Get("or2");
                break;
            case OrderType.AddSpace://パズルの陣形を○番目に進化させよう
                text = LocalizationCustom.Get("or3");
                break;
            case OrderType.AddDeco://おみせをオシャレにしよう　指定の装飾品を購入させる
                text = LocalizationCustom.Get("or4");
                break;
            case OrderType.StageClear://指定のパズルを、同じグレードのステージをすべてクリアさせる
                text = LocalizationCustom.Get("or5");
                break;
            case OrderType.CoinGet://おみせでコインを						匹 稼ごう 稼いだ合計数で判定する
                text = LocalizationCustom.Get("or6");
                break;
            case OrderType.AddRecipe://新しい商品を●●レシピを○個解禁させる　指定のレシピを解禁させる
                text = LocalizationCustom.Get("or7");
                break;
        }
        createGoLabel.text = text;
        // For example, ItemGet (0) gives "pict_order_1". None gives "pict_order_0".
        createGoSprite.spriteName = "pict_order_" + ((int)mstOrderType + 1);

        // The paid shortcut button is hidden when the cost is 0.
        if (diamondNum > 0)
        {
            chargeButtonText.text = diamondNum.ToString();
            chargeButtonText2.text = diamondNum.ToString();
            chargeButton.SetActive(true);
        }
        else
        {
            chargeButton.SetActive(false);
        }
    }

    //追加料金が払えて、残りの生産時間が消された時
    public void ChargeComplete()
    {
        if (currentAnimalOrderItem == null || buyDiamondWindow == null)
        {
            return;
        }
        if (buyDiamondWindow.CheckCurrency(true, BuyDiamondButton.CurrencyType.Diamond, diamondNum))
        {
            SaveData.instance.data.diamondPoint -= diamondNum;//ダイヤを消費
            currentAnimalOrderItem.Complete();//生産終了
            SaveData.instance.Save();

            goMessageWindow.openFlag = false;
            chargeMessageWindow.openFlag = false;
            confirmationWindow.openFlag = false;

            MainManager.instance.PlaySound(MainManager.SoundType.UseDiamond);
            MainManager.instance.PlaySound(MainManager.SoundType.OrderStamp2, true);

            //課金した履歴を送る
            ShorterWorkingWindow.SendHistory(ShorterWorkingWindow.Place.Order, (currentAnimalOrderItem.index + 1), currentAnimalOrderItem.mstItemId, diamondNum, -1, -1, currentAnimalOrderItem.mstId);
        }
    }

    //訪問ネコスライド後にGoボタン(くつろぐ)をクリックした時
    public void ClickCreateGo()
    {
        if (currentAnimalOrderItem == null)
        {
            return;
        }
        currentAnimalOrderItem.ClickCreateGo();
    }

    //報酬受け取りボタンを押した時に戻るボタンを押した際の処理
    public void CloseAllWindow()
    {
        if (orderWindow != null)
        {
            orderWindow.openFlag = false;
        }
        if (animalOrderWindow != null)
        {
            animalOrderWindow.closeTweenType = MessageWindow.TweenType.None;
            animalOrderWindow.openFlag = false;
        }
        if(goMessageWindow != null)
        {
            goMessageWindow.closeTweenType = MessageWindow.TweenType.None;
            goMessageWindow.openFlag = false;
        }
    }
}
