/*
 * Hides the message window at start. After a 0.2 second countdown in Update, it sets the window's
 * openFlag. The remaining methods load the StageSelect000 scene or clear the ranking flag.
 */
using UnityEngine;

public class ModeSelectManager : MonoBehaviour {

    [SerializeField]
    public TouchMessage stageButton;

    [SerializeField]
    public GameObject defaultButtons;
    [SerializeField]
    public GameObject loginButtons;

    [SerializeField]
    public MessageWindow window;

    /// <summary>
    /// Counts down only while openFlag is false and is never reset, so the delay applies once.
    /// </summary>
    float openTimer = 0.2f;
	// Use this for initialization
	void Start ()
    {
        InitStageButton();
        window.gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (!window.openFlag)
        {
            openTimer -= Time.deltaTime;
            if (openTimer <= 0)
            {
                window.openFlag = true;
            }
        }

	}

    void InitStageButton()
    {
    }


    void FacebookLoginFinish()
    {
        SceneManager2.instance.Load("StageSelect000");
    }

    void SetRankingToTitle()
    {
        RankingManager.stageSelectToRankingFlag = false;
    }
}
