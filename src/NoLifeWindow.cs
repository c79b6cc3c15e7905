/*
 * Shows a one-time window when the player runs out of lives. Unless the persisted NoLifeFlag is
 * already set, Start rolls against the No_Life_2 ad setting to decide whether to open the window,
 * records the flag so it stays closed afterwards, and localizes its labels. Update hides the ad
 * icon while the Tapjoy message window is open and shows it again once that window closes.
 */
using UnityEngine;

/// <summary>
/// ライフがないときに出すウィンドウのクラス
/// </summary>
public class NoLifeWindow : MonoBehaviour {

    /// <summary>
    /// プレイヤ保存値のキー
    /// </summary>
    private const string NoLifeFlagKey = "NoLifeFlagKey";

    /// <summary>
    /// ウィンドウが開かれたかどうかのプレイヤ保存値
    /// </summary>
    public static bool NoLifeFlag
    {
        get
        {
            // Stored as 1 or 0 in PlayerPrefs, which keeps it across sessions; a missing key reads
            // as false.
            return PlayerPrefs.GetInt(NoLifeFlagKey,0) == 1;
        }
        set
        {
            if(value)
            {
                PlayerPrefs.SetInt(NoLifeFlagKey, 1);
            }
            else
            {
                PlayerPrefs.SetInt(NoLifeFlagKey, 0);
            }
        }
    }   

	public BuyDiamondButton lifePointBuyButton;

    public MessageWindow noLifeWindow;

    public UILabel titleLabel;
	public UILabel facebookButtonLabel;
	public UILabel tweetButtonLabel;

    public GameObject moreObject;

    public GameObject tapJoyObject;

    public GameObject appButton;

	/// <summary>
	/// tapjoyが開かれてるか
	/// </summary>
	private bool tapJoyFlag = false;

	/// <summary>
	/// 広告フラグ
	/// </summary>
	private MainManager.AdList.Ad adFlag;

	public GameObject adIcon;
	
    void Start ()
    {
		// 一度開いたウィンドウは再度開かせない
        if (NoLifeFlag)
        {
            return;
        }

        // Whether the Tapjoy object shows follows the first entry of
        // DiamondShop.TapjoyAndCARewardList.
        tapJoyObject.SetActive(DiamondShop.TapjoyAndCARewardList[0].show);

		adFlag = MainManager.instance.GetAdFlag((int)WallType.No_Life_2);

        // ライフが0になったかつ広告表示する広告が存在かつ一定確率を満たしているなら
        if (
            SaveData.instance.data.chancePoint <= 0 &&
            adFlag != null &&
            Random.Range(0, 100) < adFlag.percentage)
        {
            noLifeWindow.openFlag = true;
            NoLifeFlag = true;

            if (LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Normal))
            {
                titleLabel.text = "ライフが回復するまでの\nひまつぶしに";
            }
            else
            {
                titleLabel.text = "No Life!!";
            }

            // The extra object is shown only when button text is localized as Japanese.
            if (LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Button))
            {
                moreObject.SetActive(true);
            }
            else
            {
                moreObject.SetActive(false);
            }
            
			tweetButtonLabel.text = MainManager.instance.GetTweetButtonLabel();

		}

        if (appButton != null)
        {
            appButton.SetActive(true);
        }
    }
    void Update()
    {
		if (MainManager.instance.tapJoyMessageWindow != null)
		{
			// tapJoyFlag records that the icon was hidden because of Tapjoy, so only that case
			// brings it back.
			if (adIcon.activeSelf && MainManager.instance.tapJoyMessageWindow.openFlag)
			{
				FinishAdIcon();
				tapJoyFlag = true;
			}

			if (tapJoyFlag && !adIcon.activeSelf && !MainManager.instance.tapJoyMessageWindow.openFlag)
			{
				InitAdIcon();
				tapJoyFlag = false;
			}
		}
    }

	/// <summary>
	/// Hides the ad icon before opening the life purchase window.
	/// </summary>
	private void Life()
	{
		FinishAdIcon();

		lifePointBuyButton.OpenBuyWindow();
	}

	private void InitAdIcon()
	{
		adIcon.SetActive(true);
	}

	private void FinishAdIcon()
	{
		adIcon.SetActive(false);
	}

}
