/*
 * Shows the player's life hearts and animates spending and buying them. Start clones heartBase and
 * heartFrame five times, and Update shows one clone per point of SaveData chancePoint, keeping
 * heart 1 and the heartFree marker visible during a free or stage-free period. PlayAnimation
 * copies the rightmost lit heart and tweens it to a target. iTween then calls PlayParticle, whose
 * spin tween calls the caller's targetFunc on targetObject. Setting the static BuyHeartAnimeFlag
 * queues a purchase animation that the next Update plays once.
 */
using UnityEngine;
using System.Collections.Generic;

public class Heart : MonoBehaviour
{
    public GameObject animeFilter;
    public UISprite heartBase;
    public UISprite heartFrame;
    public UISprite heartFree;

    List<UISprite> heartList = new List<UISprite>();

    private GameObject fallTarget;

    public ParticleSystem heartParticle;
    public ParticleSystem heartLoopParticle;

    Vector3 pos;

    UISprite heartFrameTemp;
    UISprite moveHeart;

    public bool free;

    public bool stageFree;

     GameObject targetObject;
     string targetFunc;

    [SerializeField]
    ParticleSystem buyHeartParticle;

    [SerializeField]
    List<UISprite> buyHeartList = new List<UISprite>();

    /// <summary>
    /// Counts purchase hearts still in flight: BuyHeartAnime sets it to the item's addNum, and each
    /// PlaySound callback lowers it, never below zero.
    /// </summary>
    public static int HeartAnimeNum;

    static bool buyHeartAnimeFlag = false;
    public static bool BuyHeartAnimeFlag
    {
        get
        {
            return buyHeartAnimeFlag;
        }
        // A true value is stored only while the loaded scene is Cage or StageSelect000, and is
        // dropped elsewhere; false always clears the flag.
        set
        {
            if (value)
            {
                if (Application.loadedLevelName == "Cage" ||
                    Application.loadedLevelName == "StageSelect000")
                {
                    buyHeartAnimeFlag = true;
                }                
            }
            else
            {
                buyHeartAnimeFlag = false;
            }
        }
    }

	void Start ()
    {
        // Five slots, matching the indexes that Update and PlayAnimation use; heartList[i] stands
        // for chance point i+1.
        for (int i = 0; i < 5; ++i)
        {
            heartList.Add(Instantiate(heartBase));

            heartFrameTemp = Instantiate(heartFrame);
            pos = heartBase.transform.localPosition;

            heartList[i].transform.parent = heartBase.transform.parent;
            heartList[i].transform.localScale = heartBase.transform.localScale;
            heartList[i].transform.localRotation = heartBase.transform.localRotation;
            heartList[i].transform.localPosition = pos;
            heartList[i].name = "heart_" + (i + 1);

            heartFrameTemp.transform.parent = heartBase.transform.parent;
            heartFrameTemp.transform.localScale = heartBase.transform.localScale;
            heartFrameTemp.transform.localRotation = heartBase.transform.localRotation;
            heartFrameTemp.transform.localPosition = pos;
            heartFrameTemp.name = "heart_frame_" + (i + 1);
            
            // Hearts above the current chance point start hidden; for example, with chancePoint 3,
            // heart_4 and heart_5 are turned off.
            if (SaveData.instance.data.chancePoint < i + 1)
            {
                heartList[i].gameObject.SetActive(false);
            }
        }

        // The templates are hidden so that only the clones show.
        heartBase.gameObject.SetActive(false);
        heartFrame.gameObject.SetActive(false);

        InitBuyHeart();
	}

    public void Free()
    {
        free = true;
    }

	void Update ()
    {
        if(SaveData.instance != null && SaveData.instance.data != null)
        {
            // A positive stageFreeTimer counts as a free period, the same as calling Free.
            stageFree = SaveData.instance.data.stageFreeTimer > 0.0f;
        }
        
        for (int i = 0; i < 5; ++i)
        {
            if (SaveData.instance.data.chancePoint < i + 1)
            {
                heartList[i].gameObject.SetActive(false);
            }
            else
            {
                heartList[i].gameObject.SetActive(true);
                // heartFree is moved to the x of each lit heart in turn, so it ends over the last
                // lit one; with chancePoint 3 it sits over heart_3.
                if (heartFree != null)
                {
                    pos = heartFree.transform.localPosition;
                    pos.x = heartList[i].transform.localPosition.x;
                    heartFree.transform.localPosition = pos;
                }
            }
        }

        // During a free period heart 1 is shown even at zero chance points.
        if (free || stageFree)
        {
            heartList[0].gameObject.SetActive(true);
        }

        if (heartFree != null)
        {
            heartFree.gameObject.SetActive(free || stageFree);
        }

        UpdateBuyHeart();
    }

    public void PlayAnimation(GameObject targetObject, string targetFunc, GameObject fallTarget, bool free)
    {
        this.targetObject = targetObject;
        this.targetFunc = targetFunc;

        this.fallTarget = fallTarget;

        if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }
        
        // Turns chancePoint into a heart index: 0 or less uses index 0, more than five uses index
        // 4, and otherwise chancePoint 3 gives index 2.
        int heartIndex = SaveData.instance.data.chancePoint - 1;
        if (heartIndex < 0)
        {
            heartIndex = 0;
        }
        else if (heartIndex >= heartList.Count)
        {
            heartIndex = heartList.Count - 1;
        }
        
        moveHeart = Instantiate(heartList[heartIndex]);

        moveHeart.transform.parent = heartList[heartIndex].transform.parent;
        moveHeart.transform.localScale = heartList[heartIndex].transform.localScale;
        moveHeart.transform.localRotation = heartList[heartIndex].transform.localRotation;
        moveHeart.transform.localPosition = heartList[heartIndex].transform.localPosition;
        moveHeart.name = "heart_" + (heartIndex + 1) + "_copy";
        moveHeart.gameObject.SetActive(true);

        // When free, the copy flies with the life_0 sprite and the original heart stays visible;
        // otherwise the original fades to alpha 0, so the heart seems to leave its slot.
        if (free || stageFree)
        {
            moveHeart.spriteName = "life_0";
        }
        else
        {
            heartList[heartIndex].alpha = 0.0f;
        }

        // The loop particle is placed at z -500 and parented to the copy, so it travels with it.
        pos = moveHeart.transform.localPosition;
        pos.z = -500;
        heartLoopParticle.transform.localPosition = pos;
        heartLoopParticle.transform.parent = moveHeart.transform;
        heartLoopParticle.Play();

        moveHeart.depth = 30;

        // Both tweens last 1.25 s: the copy moves to fallTarget's world position while growing to
        // three times its scale, and only the move calls back PlayParticle.
        iTween.MoveTo(moveHeart.gameObject, iTween.Hash("x", fallTarget.transform.position.x, "y", fallTarget.transform.position.y, "time", 1.25f, "oncomplete", "PlayParticle", "oncompletetarget", gameObject, "easetype", iTween.EaseType.easeInOutCubic));
        iTween.ScaleTo(moveHeart.gameObject, iTween.Hash(
           "x", moveHeart.transform.localScale.x * 3.0f,
           "y", moveHeart.transform.localScale.y * 3.0f,
           "z", moveHeart.transform.localScale.z * 3.0f,
           "time", 1.25f, "easetype", iTween.EaseType.easeInCubic));
    }

    public void PlayParticle()
    {
        StartParticle(moveHeart.gameObject);
        
        MainManager.instance.PlaySound(MainManager.SoundType.HeatSound);
        
        // The 0.3 s spin ends by calling targetFunc on targetObject, while the 1.5 s shrink to
        // zero keeps running after it.
        iTween.RotateTo(moveHeart.gameObject, iTween.Hash("z", 720, "time", 0.3f, "oncomplete", targetFunc, "oncompletetarget", targetObject));
        iTween.ScaleTo(moveHeart.gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "time", 1.5f));
    }

    void StartParticle(GameObject target)
    {
        // Puts the burst under the target's parent, at the target's local position with z -500.
        heartParticle.transform.parent = target.transform.parent;
        pos = target.transform.localPosition;
        pos.z = -500;
        heartParticle.transform.localPosition = pos;
        
        heartParticle.Play();
    }
    
    private void InitBuyHeart()
    {
        HeartAnimeNum = 0;
        for (var i = 0; i < buyHeartList.Count; i++)
        {
            // Null entries in the serialized list are skipped here and in BuyHeartAnime.
            if (buyHeartList[i] == null)
            {
                continue;
            }
            buyHeartList[i].gameObject.SetActive(false);
        }
    }

    private void UpdateBuyHeart()
    {
        if (BuyHeartAnimeFlag)
        {
            // The flag is cleared before playing, so each request runs the animation once.
            BuyHeartAnimeFlag = false;
            BuyHeartAnime();
        }
    }

    private void BuyHeartAnime()
    {
        // The number of hearts comes from the LifeUp item's addNum; only indexes that exist in
        // buyHeartList and are not null are animated.
        var addNum = BuyDiamondButton.itemList[(int)BuyDiamondButton.ItemType.LifeUp].addNum;
        HeartAnimeNum = addNum;
        for (var i = 0; i < addNum; i++)
        {
            if (buyHeartList.Count > i && buyHeartList[i] != null)
            {
                buyHeartList[i].gameObject.SetActive(true);
                // Each heart starts (i+1) heights below heartBase and rises to local y 0, delayed
                // 0.2 s per index; with height 50, the second heart starts 100 below heartBase's y
                // and leaves 0.2 s after the first.
                pos = heartBase.transform.localPosition;
                pos.y -= heartBase.height * (i + 1);
                buyHeartList[i].gameObject.transform.localPosition = pos;
                iTween.MoveTo(buyHeartList[i].gameObject, iTween.Hash("y", 0f, "islocal", true, "time", 0.5f, "delay", i * 0.2f, "easetype", iTween.EaseType.easeInCirc, "oncomplete", "PlaySound", "oncompletetarget", gameObject));
            }
        }
    }

    /// <summary>
    /// Called by iTween as each purchase heart lands: plays the heart sound, restarts the burst
    /// from a cleared state and counts down HeartAnimeNum.
    /// </summary>
    private void PlaySound()
    {
        MainManager.instance.PlaySound(MainManager.SoundType.HeatSound);
        buyHeartParticle.Clear();
        buyHeartParticle.Play();

        HeartAnimeNum--;
        if (HeartAnimeNum <= 0)
        {
            HeartAnimeNum = 0;
        }
    }
}
