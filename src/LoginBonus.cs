/*
 * Shows the daily login bonus panel. Once the tutorial is finished, it asks the server whether a
 * bonus is due. If bonus_flg is 1, it resets daily counters, advances the saved streak and total
 * login days, lays out a grid of reward cells from DiamondShop.LoginBonusItemList, grants today's
 * reward and fades the logo in. A cat-bonus instance skips the request and opens only when the
 * static isBonus was set earlier in the same run; it then clears that flag, so it opens once.
 * Update drives the fade, and when the logo alpha reaches 1 the message window opens and the
 * particle appears on today's cell.
 */
using UnityEngine;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

//ログインボーナスを管理
public class LoginBonus : MonoBehaviour
{
    [SerializeField]
    public GameObject loginBonusPanel;
	[SerializeField]
	public UISprite loginBonusLogo;
    [SerializeField]
    public bool loginBonusLogoFade;
    [SerializeField]
    public MessageWindow messageWindow;
    [SerializeField]
    public GameObject dispFilter;
    [SerializeField]
    public GameObject bonusParticle;
    [SerializeField]
    public bool catBonusFlag = false;
    /// <summary>
    /// Static, so a grant made by the daily instance is visible to a cat-bonus instance; only
    /// LoginBonusFlagSuccess sets or clears it.
    /// </summary>
    [SerializeField]
    public static bool isBonus = false;

    [SerializeField]
    public UILabel totalLabel;
    [SerializeField]
    public UILabel continueLabel;
    [SerializeField]
    public UILabel itemLabel;
    [SerializeField]
    public UISprite getItemSprite;
    [SerializeField]
    public UILabel getItemNumLabel;

    /// <summary>
    /// Holds the server response; it stays null for the cat bonus, so the roulette settings are
    /// left untouched on that path.
    /// </summary>
    LoginBonusFlag loginBonusFlag = null;
    /// <summary>
    /// Static copy of is_renzoku, shared with the cat instance: 1 extends the saved streak in
    /// InitLoginBonus, and any other value restarts it at 1.
    /// </summary>
    static int continueFlag = 0;

    [System.Serializable]
    public class LoginBonusFlag
    {
        public int bonus_flg = 0;
        public int is_renzoku;
        public bool eof = false;
        public List<RouletteManager.RouletteList> roulette_list = new List<RouletteManager.RouletteList>();
        /// <summary>
        /// A value of 1 sets RouletteManager.DispPercentageEqualFlag; any other value clears it.
        /// </summary>
        public int roulette_haba_type = 1;
    }


	// Use this for initialization
	void Start ()
    {
        InitOpenAnimation();
	}

	// Update is called once per frame
	void Update () 
    {
        UpdateOpenAnimation();
	}

    /// <summary>
    /// アニメーションを初期化
    /// </summary>
    public void InitOpenAnimation()
    {
        //初期化
        loginBonusPanel.SetActive(false);
        dispFilter.gameObject.SetActive(false);

        //猫ボーナスだったら猫ボーナス画像に
        if(catBonusFlag)
        {
            // Only the cat instance changes the logo; the daily instance keeps the sprite set in
            // the scene.
            loginBonusLogo.spriteName = "cat_bonus_tx";
        }

        //ロゴのアルファ値を初期化
        loginBonusLogo.alpha = 0;
        loginBonusLogoFade = false;

        //最初だけボーナスをもらったかどうか判別
        if (SaveData.instance.data.tutorial != (int)CityTutorial.Place.End) return;

        // The request is asynchronous, so the panel opens later from the success callback; the
        // failure callback does nothing, so the panel stays hidden.
        if (!catBonusFlag)
        {
            //ログインボーナスを通信で取得する
            JsonManager.Create(URL.UtilFlags,
            LoginBonusFlagSuccess,
            LoginBonusFlaggFailure,
            null, 
            new string[]{
                "device_id", Global.deviceId,
                "app_ver", 30.ToString(),
                "country_code", Global.country.ToLower()}).Start();
        }
        else
        {
            // Passing null leaves bonusFlag at 0, so the cat bonus depends only on isBonus.
            LoginBonusFlagSuccess(null);
        }
    }

    /// <summary>
    /// アニメーションを更新
    /// </summary>
    void UpdateOpenAnimation()
    {
        //ログインボーナスが有効になってからだんだんロゴを明るくしていく
        if (loginBonusLogoFade)
        {
            // Alpha grows by elapsed seconds, so the fade takes about one second at normal time
            // scale.
            loginBonusLogo.alpha += Time.deltaTime;

            //ロゴのアルファが1になったらフェード終了
            if (loginBonusLogo.color.a >= 1)
            {
                // Cleared before ResultFadeFinish, so the finishing step runs once per Open.
                loginBonusLogoFade = false;

                //リザルトパネルのフェードが終わった後の処理
                ResultFadeFinish();
            }
        }
    }

    // ログインボーナスのフラグを取得に成功
    void LoginBonusFlagSuccess(JsonOperation jo)
    {
        int bonusFlag = 0;
        // Runs on every callback, including those where no bonus is granted.
        DiamondShop.SetLoginBonusList();

        if (jo != null)
        {
            loginBonusFlag = jo.GetJson<LoginBonusFlag>();

            bonusFlag = loginBonusFlag.bonus_flg;
            continueFlag = loginBonusFlag.is_renzoku;
        }

        //0:ボーナスを取っていない　1:ボーナスを取っている
        if (bonusFlag == 1)
        {
            // Lets a cat-bonus instance open once after this daily bonus.
            isBonus = true;
            SaveData.instance.data.friendStrokeGetNum = 0;
            DiamondShop.InitUnityAdsDailyAll();
            SaveData.instance.data.facebookInviteNum = 0;
            SaveData.instance.data.raceDaily = 0;
            SaveData.instance.data.dailySupportNum = 0;

            MainManager.NewsLaterDay--;

            // InitLoginBonus runs before Open, so the labels, grid and reward are in place when
            // the panel becomes visible.
            InitLoginBonus();
            Open();

            // サーバーでルーレットの情報を取得
            if (loginBonusFlag != null)
            {
                RouletteManager.RouletteBonusFlag = true;
                RouletteManager.roulette_list = loginBonusFlag.roulette_list;
                RouletteManager.DispPercentageEqualFlag = loginBonusFlag.roulette_haba_type == 1;
            }

        }
        else if (catBonusFlag && isBonus)
        {
            // Cleared first, so a later call in the same run cannot grant the cat bonus again.
            isBonus = false;
            InitLoginBonus();
            Open();
        }
    }

    // ログインボーナスのフラグを取得に失敗
    void LoginBonusFlaggFailure(JsonOperation jo)
    {
    }

    /// <summary>
    /// Returns early while a fade is running, so repeated calls neither replay the sound nor
    /// restart the fade.
    /// </summary>
    public void Open()
    {
        //ログインボーナスが有効になってからだんだんロゴを明るくしていく
        if (loginBonusLogoFade) return;

        loginBonusLogoFade = true;
        loginBonusPanel.SetActive(true);
        dispFilter.gameObject.SetActive(true);

        // サウンド再生
        MainManager.instance.PlaySound(MainManager.SoundType.LoginBonus);
    }

    /// <summary>
    /// リザルトパネルのフェードが終わった後の処理
    /// </summary>
    void ResultFadeFinish()
    {
        messageWindow.Open();

        // particleFlag is true only when InitLoginBonus found today's cell, and that method has
        // already moved the particle there.
        if (!bonusParticle.activeSelf && particleFlag)
        {
            bonusParticle.SetActive(true);
        }


    }

    public LoginBonusBase bonusBase;
    public Vector3 offsetPos;

    public int bonusTotalY;

    public int continueDay;
    public int totalDay;

    /// <summary>
    /// Cells created by InitLoginBonus, addressed by the row-major index j + i * itemHl.
    /// </summary>
    List<LoginBonusBase> bonusList = new List<LoginBonusBase>();

    Vector3 pos;

    //itemの文字列とスプライト
    readonly List<string> spriteItemNames = new List<string>() { "diamond", "coin" };
    readonly List<Vector2> spriteScls = new List<Vector2>() { new Vector2(50, 50), new Vector2(50, 50) };
    bool particleFlag = false;
    /// <summary>
    /// ログインボーナスを設置
    /// </summary>
    public void InitLoginBonus()
    {
        int index = 0;
        int itemHl;

        // Cells per row, using integer division: 14 items over 2 rows gives 7, and 15 items also
        // gives 7. bonusTotalY must not be 0, since integer division by zero throws.
        itemHl = DiamondShop.LoginBonusItemList.Count / bonusTotalY;
        particleFlag = false;

        #region 猫ボーナスとデイリーボーナスで連続ログイン日数と通算ログイン日数を別に数える
        if (catBonusFlag)
        {
            // The cat streak and the daily streak are saved separately, but both read the same
            // static continueFlag.
            if (continueFlag == 1)
            {
                SaveData.instance.data.continueLoginTotalCat++;
            }
            else
            {
                SaveData.instance.data.continueLoginTotalCat = 1;
            }

            continueDay = SaveData.instance.data.continueLoginTotalCat;

            SaveData.instance.data.totalLoginDayCat++;

            totalDay = SaveData.instance.data.totalLoginDayCat;
        }
        else
        {
            if (continueFlag == 1)
            {
                SaveData.instance.data.continueLoginTotal++;
            }
            else
            {
                SaveData.instance.data.continueLoginTotal = 1;
            }

            continueDay = SaveData.instance.data.continueLoginTotal;

            SaveData.instance.data.totalLoginDay++;

            totalDay = SaveData.instance.data.totalLoginDay;
        }
        #endregion

        // Each label places the day count between two localized fragments.
        continueLabel.text = LocalizationCustom.Get("351") + continueDay + LocalizationCustom.Get("352");
        totalLabel.text = LocalizationCustom.Get("353") + totalDay + LocalizationCustom.Get("354");

        for (int i = 0; i < bonusTotalY; ++i)
        {
            for (int j = 0; j < itemHl; ++j)
            {
                bonusList.Add(Instantiate(bonusBase));
                index = j + i * itemHl;
                pos = Vector3.zero;
                // Centers each row on bonusBase. Because itemHl / 2 is integer division, with 7
                // cells per row column j sits at (j - 3) offsets, which runs from -3 to 3.
                pos.x = offsetPos.x * (j - (int)(System.Math.Floor((float)(itemHl / 2)))) + bonusBase.transform.localPosition.x;
                // Rows go downward: with 3 rows, row i is placed at -(i - 1) offsets, so the rows
                // sit at +1, 0 and -1.
                pos.y = offsetPos.y * -(i - (int)(System.Math.Floor((float)(bonusTotalY / 2)))) + bonusBase.transform.localPosition.y;
                pos.z = offsetPos.z;

                // Copies the template's parent and local transform, so each clone appears in the
                // same UI hierarchy.
                bonusList[index].transform.parent = bonusBase.transform.parent;
                bonusList[index].transform.localScale = bonusBase.transform.localScale;
                bonusList[index].transform.localRotation = bonusBase.transform.localRotation;
                bonusList[index].transform.localPosition = pos;
                bonusList[index].name = "bonus_" + j + "_" + i;


                // Today's cell is (continueDay - 1) mod item count, so the streak wraps around the
                // grid. With 7 items and day 9, index 1 is today, index 0 is past and indexes 2 to
                // 6 are upcoming. Upcoming cells hide both the filter and the check.
                if (index > (continueDay - 1) % DiamondShop.LoginBonusItemList.Count)
                {
                    bonusList[index].filter.gameObject.SetActive(false);

                    bonusList[index].check.gameObject.SetActive(false);

                    //Breathが残っていたらBreathを破棄
                    Destroy(bonusList[index].icon.gameObject.GetComponent<BreathMove>());
                }
                else if (index == (continueDay - 1) % DiamondShop.LoginBonusItemList.Count)
                {
                    // Today's cell shows the check and switches to the second frame sprite, and
                    // the particle is moved onto it at z -100.
                    bonusList[index].filter.gameObject.SetActive(false);

                    bonusList[index].check.gameObject.SetActive(true);

                    bonusList[index].frame.spriteName = "login_bonus_frame_2";

                    pos = bonusList[index].transform.localPosition;
                    pos.z = -100;
                    bonusParticle.transform.localPosition = pos;

                    // The reward is granted and saved here, during layout, before the panel is
                    // shown.
                    presentBonus(DiamondShop.LoginBonusItemList[index]);

                    particleFlag = true;
                }
                else
                {
                    // Past cells keep their filter and only hide the check. Like upcoming cells,
                    // they lose any BreathMove, so only today's icon keeps it.
                    bonusList[index].check.gameObject.SetActive(false);

                    //Breathが残っていたらBreathを破棄
                    Destroy(bonusList[index].icon.gameObject.GetComponent<BreathMove>());
                }

                if (index < DiamondShop.LoginBonusItemList.Count)
                {
                    // A diamond reward selects index 0; anything else selects the coin at index 1.
                    int spriteIndex = DiamondShop.LoginBonusItemList[index].diamond ? 0 : 1;

                    bonusList[index].icon.gameObject.SetActive(true);

                    bonusList[index].icon.spriteName = spriteItemNames[spriteIndex];
                    bonusList[index].icon.SetDimensions((int)spriteScls[spriteIndex].x, (int)spriteScls[spriteIndex].y);

                    if (bonusList[index].desLabel != null)
                    {
                        bonusList[index].desLabel.text = string.Empty;

                        // Japanese reads des; every other language reads desEn.
                        if (LocalizationCustom.Japanese())
                        {
                            bonusList[index].desLabel.text = DiamondShop.LoginBonusItemList[index].des;
                        }
                        else
                        {
                            bonusList[index].desLabel.text = DiamondShop.LoginBonusItemList[index].desEn;
                        }
                    }
                }
            }
        }

        // The template is hidden after cloning, so only the generated cells stay visible.
        bonusBase.gameObject.SetActive(false);
    }


    /// <summary>
    /// Closes only the message window; FinishClose hides the panel and filter separately.
    /// </summary>
    void close()
    {
        messageWindow.Close();
    }
    void FinishClose()
    {
        loginBonusPanel.SetActive(false);
        dispFilter.gameObject.SetActive(false);
    }

    void presentBonus(DiamondShop.LoginBonusItem item)
    {
        string word = string.Empty;
        if (item.diamond)
        {
            // The reward is added to the saved total, and the Save call at the end of this method
            // writes it.
            SaveData.instance.data.diamondPoint += item.itemNum;
            word = GetDiamondText(item.itemNum);

            if (getItemSprite != null)
            {
                getItemSprite.spriteName = spriteItemNames[0];
            }

		}
        else
        {
            SaveData.instance.data.coinNum += item.itemNum;
            word = GetCoinText(item.itemNum);

            if (getItemSprite != null)
            {
                getItemSprite.spriteName = spriteItemNames[1];
            }
        }

        if (getItemNumLabel != null)
	    {
            getItemNumLabel.text = "x" + item.itemNum;
        }

        itemLabel.text = word;

        SaveData.instance.Save();
    }

    string GetDiamondText(int itemNum)
    {
        // Builds the message from localized fragments with the count between them; only the second
        // fragment differs from GetCoinText.
        return LocalizationCustom.Get("355") + LocalizationCustom.Get("49") + LocalizationCustom.Get("356") + itemNum + LocalizationCustom.Get("357");
    }

    string GetCoinText(int itemNum)
    {
        return LocalizationCustom.Get("355") + LocalizationCustom.Get("85") + LocalizationCustom.Get("356") + itemNum + LocalizationCustom.Get("357");
    }
}
