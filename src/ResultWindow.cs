/*
 * Shows a result panel. Awake hides the panel and resets the logo, and Open activates the panel
 * and filter and starts a logo fade. Update advances that fade, and when the alpha reaches 1 the
 * score is written to the label and the inner window opens.
 */
using UnityEngine;

public class ResultWindow : MonoBehaviour
{
    //以下、リザルトパネル関連
    //リザルトパネルのスコアを表示
    [SerializeField]
    public Score score;
    //リザルトパネルのスコアを表示するラベル
    [SerializeField]
    public UILabel scoreLabel;
    //リザルトパネルのロゴ(フェードインする)
    [SerializeField]
    public UISprite resultLogo;
    //リザルトパネルフェード用フラグ
    [SerializeField]
    public bool resultLogoFade;

    [SerializeField]
    public bool rankingSendFlag = false;
  
    [SerializeField]
    public Window window;
    [SerializeField]
    public GameObject Filter;
    [SerializeField]
    public TouchMessage retryButton;
    [SerializeField]
    public UISprite retryLogo;

    void Awake()
    {
        // Runs in Awake, so the panel is hidden and window.Init has run before this object's first
        // Update.
        InitOpenAnimation();
    }

	// Use this for initialization
	void Start ()
    {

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
        if (this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(false);
            Filter.gameObject.SetActive(false);
        }

        //ロゴのアルファ値を初期化
        resultLogo.alpha = 0;
        resultLogoFade = false;

        window.Init();
    }

    /// <summary>
    /// アニメーションを更新
    /// </summary>
    void UpdateOpenAnimation()
    {
        //リザルトパネルが有効になってからだんだんロゴを明るくしていく
        if (resultLogoFade)
        {
            resultLogo.alpha += Time.deltaTime;

            //ロゴのアルファが1になったらフェード終了
            if (resultLogo.color.a >= 1)
            {
                resultLogoFade = false;

                //リザルトパネルのフェードが終わった後の処理
                ResultFadeFinish();    
            }
        }
    }

    public void Open()
    {
        // Ignores calls while a fade is already running.
        if (resultLogoFade) return;

        resultLogoFade = true;
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }
        if (!Filter.gameObject.activeSelf)
        {
            Filter.gameObject.SetActive(true);
        }

        // Restores normal time so Time.deltaTime advances; at a time scale of 0 the alpha would
        // never grow and the fade would not finish.
        Time.timeScale = 1;
    }

    /// <summary>
    /// リザルトパネルのフェードが終わった後の処理
    /// </summary>
    void ResultFadeFinish()
    {
        // scoreLabel is optional, and the score is read only when the fade ends.
        if (scoreLabel != null)
        {
            scoreLabel.text = score.currentValue.ToString();
        }

        if (rankingSendFlag)
        {
        }

        window.Open();

    }
}
