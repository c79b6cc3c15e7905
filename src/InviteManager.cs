/*
 * Runs an invite screen with two server calls. On start it requests the reward list, clones a
 * template row under a scrolling panel for each tier, and fills the rows, a progress meter and a
 * count label from that data. The player can also submit an invite code, and the server's
 * error_code chooses the message shown. Any code other than 1 to 4 marks the invite code as used
 * in save data, which starts a two-second timer that Update uses to close the input window. Update
 * also shows the invite button only while the contact conditions hold and no code has been used,
 * and resizes the layout to match.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;
using System.Collections.Generic;
using System;



public class InviteManager : MonoBehaviour
{
    /// <summary>
    /// One reward tier from the reward-list response: the invite count needed, the present given
    /// (category, id, volume) and Japanese and English text.
    /// </summary>
    [Serializable]
    public class RewardList
    {
        public int id;
        public int invite_needed_num;
        public int present_cat_id;
        public int present_id;
        public int present_volume;
        public string description;
        public string description_en;
    }

    /// <summary>
    /// Result of an invite-code submission, where values 1 to 4 select error messages and any other
    /// value counts as success.
    /// </summary>
    [Serializable]
    public class ErrorCode
    {
        public int error_code;
    }

    /// <summary>
    /// Whole reward-list response: the player's current invite count plus every reward tier.
    /// </summary>
    [Serializable]
    public class LoadRewardList
    {
        public int invite_num;
        public List<RewardList> reward_list = new List<RewardList>();
    }

    /// <summary>
    /// Stays null until a load succeeds, and every display method checks it before use.
    /// </summary>
    private LoadRewardList loadRewardList;
    public UIInput input;
    public MessageWindow messageWindow;
    public UILabel titleText;
    public UILabel defaultText;
    public UILabel errorLabel;

    [SerializeField] GameObject inviteButton;
    [SerializeField] UISprite backGround;
    [SerializeField] GameObject offsetPosY; 

    /// <summary>
    /// When the invite button is hidden, Update uses the shorter height of 540 and moves the window
    /// to y = -40, which is 40 units higher.
    /// </summary>
    private const int BackgroundHeightOriginal = 620;
    private const int BackgroundHeight = 540;
    private const int MessageWindowPosYOriginal = 0;
    private const int MessageWindowPosY = -40;
    /// <summary>
    /// Seconds since a successful submit, counted only while inputOkFlag is set.
    /// </summary>
    private float closeCount = 0;
    private const float CloseTime = 2;

    /// <summary>
    /// Set on a successful submit to start the auto-close countdown in Update.
    /// </summary>
    private bool inputOkFlag;
    /// <summary>
    /// Set while a submit request is pending, so that a second tap does not send a duplicate.
    /// </summary>
    private bool access;

    [SerializeField] UILabel inviteNumLabel;
    [SerializeField] InviteRewardIndex rewardIndexBase;
    [SerializeField] GameObject draggablePanel;
    /// <summary>
    /// Row i is placed at the template's y plus i * -80, so row 2 sits 160 units below the
    /// template.
    /// </summary>
    private const float IndexOffsetY = -80;

    [SerializeField] UISprite inviteMeter;
    [SerializeField] UILabel inviteDescriptionLabel;

    /// <summary>
    /// Filled by InitRewardWindow in the order of loadRewardList.reward_list, and SetRewardIndex
    /// pairs each row with the reward entry at the same index.
    /// </summary>
    [SerializeField] List<InviteRewardIndex> rewardList = new List<InviteRewardIndex>();

    [SerializeField] MessageWindow inviteRewardWindow;

    /// <summary>
    /// Raised to the largest invite_needed_num found, so the inspector value works as a floor; it
    /// is also the meter's denominator.
    /// </summary>
    [SerializeField] int maxInviteNum;

    void Start()
    {
        LoadInviteReward();
    }

	// Update is called once per frame
	void Update ()
    {
        if (inviteButton != null)
        {
            // フレンド登録に失敗している場合はボタンを表示しない;
            inviteButton.SetActive(ContactManager.ContactFlag && !string.IsNullOrEmpty(ContactManager.MAIL_ADRESS) && !SaveData.instance.data.inviteCodeFlag);

            // バナーの大きさをボタンで調整
            if (backGround != null)
            {
                backGround.SetDimensions(backGround.width, !inviteButton.activeInHierarchy ? BackgroundHeight : BackgroundHeightOriginal);
            }

            // ボタンが表示されていない場合は少し上にする
            if (offsetPosY != null)
            {
                Vector3 pos = offsetPosY.transform.localPosition;
                pos.y = !inviteButton.activeInHierarchy ? MessageWindowPosY : MessageWindowPosYOriginal;
                offsetPosY.transform.localPosition = pos;
            }
        }

        // closeCount is compared before it is incremented, so the window closes on the first frame
        // after two seconds have built up.
        if (this.inputOkFlag && this.messageWindow != null)
        {
            if (this.closeCount >= CloseTime)
            {
                if (MainManager.instance != null)
                {
                    MainManager.instance.DisplayFillter = false;
                }
                this.messageWindow.Close();
                // Clearing the flag stops the countdown, so Close is not called again on later
                // frames.
                this.inputOkFlag = false;
            }
            closeCount += Time.deltaTime;
        }
    }

    private void LoadInviteReward()
    {
        // 送信するための設定値
        var str = new List<string>();
        // The parameter list alternates keys and values.
        str.Add("device_id");
        str.Add(Global.deviceId);

        // json送信設定
        var json = JsonManager.Create(URL.LoadInviteRewardList,
                                        this.LoadInviteRewardSuccess,
                                        this.LoadInviteRewardFailure,
                                        null,
                                        str.ToArray());
        // リクエストを送信
        json.Start();
    }

    private void LoadInviteRewardSuccess(JsonOperation jo)
    {
        this.loadRewardList = jo.GetJson<LoadRewardList>();
        // A missing response or list goes to the failure handler, which does nothing, so no rows
        // are built.
        if (loadRewardList == null || loadRewardList.reward_list == null)
        {
            LoadInviteRewardFailure(jo);
        }
        else
        {
            InitRewardWindow();
        }
    }

    private void LoadInviteRewardFailure(JsonOperation jo)
    { 

    }

    public void SubmitInviteCode(string inviteCode)
    {
        // A pending request blocks new submits; the flag is cleared in both the success and
        // failure callbacks.
        if (access == true)
        {
            return;
        }

        access = true;

        // 送信するための設定値
        var str = new List<string>();
        str.Add("device_id");
        str.Add(Global.deviceId);
        str.Add("invite_code");
        str.Add(inviteCode);

        // json送信設定
        var json = JsonManager.Create(URL.SubmitInviteCode,
                                        this.SubmitInviteCodeSuccess,
                                        this.SubmitInviteCodeFailure,
                                        null,
                                        str.ToArray());
        // リクエストを送信
        json.Start();
    }

    private void SubmitInviteCodeSuccess(JsonOperation jo)
    {
        access = false;

        // All outcome handling, including saving a success, runs only when errorLabel is assigned.
        var errorCode = jo.GetJson<ErrorCode>();

        if (errorLabel)
        {
            errorLabel.gameObject.SetActive(true);
            // Codes 2 and 4 show the same message, 260.
            switch (errorCode.error_code)
            {
                case 1:
                    errorLabel.text = LocalizationCustom.Get("259", LocalizationCustom.LocalizeType.Normal);    
                    break;
                case 2:
                    errorLabel.text = LocalizationCustom.Get("260", LocalizationCustom.LocalizeType.Normal);    
                    break;
                case 3:
                    errorLabel.text = LocalizationCustom.Get("261", LocalizationCustom.LocalizeType.Normal);    
                    break;
                case 4:
                    errorLabel.text = LocalizationCustom.Get("260", LocalizationCustom.LocalizeType.Normal);    
                    break;
                // Any other code, including 0, is treated as accepted.
                default:
                    errorLabel.text = LocalizationCustom.Get("262", LocalizationCustom.LocalizeType.Normal);    
                    
                    // Once this flag is saved, Update hides the invite button and
                    // OpenInviteCodeWindow no longer opens the window.
                    SaveData.instance.data.inviteCodeFlag = true;
                    SaveData.instance.Save();

                    if (MainManager.instance != null)
                    {
                        MainManager.instance.DisplayFillter = true;
                    }

                    // Resets the timer so the window closes two seconds from now.
                    this.closeCount = 0;
                    this.inputOkFlag = true;
                    break;
            }
        }
    }

    private void SubmitInviteCodeFailure(JsonOperation jo)
    {
        access = false;

    }

    // フレンド招待ボタン押下
    void SubmitInviteOkButton()
    {
        // Empty input is ignored, but the text is sent without trimming.
        if (input.value.Length > 0)
        {
            this.SubmitInviteCode(input.value);
        }
    }

    void OpenInviteCodeWindow()
    {
        // After a code has been accepted the window never opens again.
        if (!SaveData.instance.data.inviteCodeFlag)
        {
            if (titleText)
            {
                titleText.text = LocalizationCustom.Get("263", LocalizationCustom.LocalizeType.Normal);
            }

            if (defaultText)
            {
                defaultText.text = LocalizationCustom.Get("264", LocalizationCustom.LocalizeType.Normal);
            }

            if (input)
            {
                input.value = string.Empty;
            }

            if (errorLabel)
            {
                errorLabel.gameObject.SetActive(false);
            }

            // Cancels any auto-close left over from an earlier submit.
            this.inputOkFlag = false;

            this.messageWindow.openFlag = true;
        }
    }

    public void InitRewardWindow()
    {
        // Building needs both loaded data and a template row.
        if (loadRewardList == null || loadRewardList.reward_list == null || loadRewardList.reward_list.Count <= 0)
        {
            return;
        }

        if (rewardIndexBase == null)
        {
            return;
        }

        for (int i = 0, max = loadRewardList.reward_list.Count; i < max; ++i)
        {
            if (loadRewardList.reward_list[i] == null)
            {
                continue;
            }

            // Each clone keeps the template's scale and x/z position and is parented to the
            // draggable panel.
            var newInviteRewardIndex = Instantiate<InviteRewardIndex>(rewardIndexBase);
            newInviteRewardIndex.transform.parent = draggablePanel.transform;
            newInviteRewardIndex.transform.localScale = rewardIndexBase.transform.localScale;
            newInviteRewardIndex.transform.localPosition = new Vector3(rewardIndexBase.transform.localPosition.x, rewardIndexBase.transform.localPosition.y + (i * IndexOffsetY) , rewardIndexBase.transform.localPosition.z);
            this.rewardList.Add(newInviteRewardIndex);

            if (maxInviteNum < loadRewardList.reward_list[i].invite_needed_num)
            {
                maxInviteNum = loadRewardList.reward_list[i].invite_needed_num;
            }
        }

        // The template is hidden after cloning, so only the clones show.
        rewardIndexBase.gameObject.SetActive(false);

        SetRewardIndex();
    }

    void SetRewardIndex()
    {
        if (loadRewardList == null || loadRewardList.reward_list == null || loadRewardList.reward_list.Count <= 0)
        {
            return;
        }

        for (int i = 0, max = rewardList.Count; i < max; ++i)
        {
            if (rewardList[i] == null)
            {
                continue;
            }

            // Uses the Japanese description when the localization is Japanese, and the English one
            // otherwise.
            rewardList[i].itemNameLabel.text = LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Normal) ? loadRewardList.reward_list[i].description : loadRewardList.reward_list[i].description_en;
            rewardList[i].getCountLabel.text = loadRewardList.reward_list[i].present_volume.ToString();
            // The count label shows only for volumes above 1, so a single item has no number.
            rewardList[i].getCountLabel.gameObject.SetActive(1 < loadRewardList.reward_list[i].present_volume);
            rewardList[i].getRankLabel.text = LocalizationCustom.Get("265", LocalizationCustom.LocalizeType.Normal) + loadRewardList.reward_list[i].invite_needed_num;

            // A tier is reached when invite_num is at least the tier's need; with 3 invites, tiers
            // needing 1 to 3 are cleared, and the icon call gets true for tiers not yet reached.
            var inviteFlag = loadRewardList.invite_num >= loadRewardList.reward_list[i].invite_needed_num;
            BuyDiamondWindow.SetSpriteName(rewardList[i].icon, (BuyDiamondWindow.Category)loadRewardList.reward_list[i].present_cat_id, loadRewardList.reward_list[i].present_id, !inviteFlag);
            rewardList[i].clearLabel.gameObject.SetActive(inviteFlag);
        }

        if (inviteMeter != null)
        {
            // For example, 3 invites with a maximum of 10 gives a fill of 0.3.
            inviteMeter.fillAmount = (float)loadRewardList.invite_num / (float)maxInviteNum;
        }

        if (inviteNumLabel != null)
        {
            // Shown in the form "3 / 10".
            inviteNumLabel.text = loadRewardList.invite_num + " / " + maxInviteNum;
        }

        if (inviteDescriptionLabel != null)
        {
            inviteDescriptionLabel.text = LocalizationCustom.Get("266", LocalizationCustom.LocalizeType.Normal);
        }
    }

    /// <summary>
    /// Reopening refreshes the rows from the cached data without a new request.
    /// </summary>
    void OpenRewardWindow()
    {
        if (inviteRewardWindow != null && loadRewardList != null && loadRewardList.reward_list != null && loadRewardList.reward_list.Count > 0)
        {
            inviteRewardWindow.openFlag = true;
            SetRewardIndex();
        }
    }
}
