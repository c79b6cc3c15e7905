/*
 * Keeps one persistent instance that fades a panel across scene loads. Load switches the per-frame
 * delegate to a fade-out and starts a coroutine that loads the next scene but holds its
 * activation. When the fade-out reaches full alpha it sets a flag, the coroutine activates the
 * scene, then it switches to a fade-in that hides the loading object and MainManager's filter.
 */
using UnityEngine;
using System.Collections;
using System;

public class SceneManager2 : MonoBehaviour
{
    public static SceneManager2 instance
    {
        get; private set;
    }

    public GameObject loading;
    public UIPanel fadeSprite;
    public float fadeTime;
    public UIPanel tutorial;

    float fadeTimer;
    Action updateFunc;
    string nextSceneName;
    AsyncOperation asyncOperation;
    bool sceneChangeTiming;

    void Awake()
    {
        if (instance != null)
        {
            // A duplicate goes with its object, so its loading indicator and fade panel go too.
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this.gameObject);

        this.updateFunc = this.UpdateFadein;
        // Starting the timer at fadeTime gives alpha 1, so the first scene fades in from fully
        // covered.
        this.fadeTimer = this.fadeTime;
        if (!this.fadeSprite)
        {
            Debug.LogError("fadeSprite");
        }
    }

    void Start()
    {
    }

    void Update()
    {
        UpdateTutorial();
        updateFunc();
    }

    void UpdateDummy()
    {
    }

    void UpdateFadeout()
    {
        this.fadeTimer += Time.deltaTime;
        // Alpha is the elapsed share of fadeTime, e.g. fadeTime 0.5 and timer 0.25 give alpha 0.5.
        this.fadeSprite.alpha = this.fadeTimer / this.fadeTime;
        if( this.tutorial != null )
        {
            this.tutorial.alpha = this.fadeTimer / this.fadeTime;
        }

        if (fadeTimer < this.fadeTime)
        {
            return;
        }
        fadeTimer = this.fadeTime;
        this.updateFunc = this.UpdateDummy;
        this.sceneChangeTiming = true;
    }

    void UpdateFadein()
    {
        this.fadeTimer -= Time.deltaTime;
        this.fadeSprite.alpha = this.fadeTimer / this.fadeTime;
        if (this.tutorial != null)
        {
            this.tutorial.alpha = this.fadeTimer / this.fadeTime;
        }

        if (fadeTimer > 0f)
        {
            return;
        }
        fadeTimer = 0f;
        this.updateFunc = this.UpdateDummy;

        this.loading.SetActive(false);
        MainManager.instance.DisplayFillter = false;
    }

    public void Load(string sceneName)
    {
        // A non-empty nextSceneName means a load is in progress, so further requests are dropped
        // until the coroutine clears it.
        if (!string.IsNullOrEmpty(nextSceneName))
        {
            return;
        }
        // Fades step by Time.deltaTime, which timeScale scales, so a paused game would otherwise
        // never finish fading out.
        Time.timeScale = 1;
        nextSceneName = sceneName;
        StartCoroutine(this.LoadCoroutine());
        this.updateFunc = this.UpdateFadeout;
        this.loading.SetActive(true);
        MainManager.instance.DisplayFillter = true;
    }

    public IEnumerator LoadCoroutine()
    {
        asyncOperation = Application.LoadLevelAsync(nextSceneName);
        asyncOperation.allowSceneActivation = false;
        // Activation waits for UpdateFadeout to set this flag, so the new scene appears only under
        // a fully opaque panel.
        while (!this.sceneChangeTiming)
        {
            yield return null;
        }
        this.sceneChangeTiming = false;
        asyncOperation.allowSceneActivation = true;
        while (!asyncOperation.isDone)
        {
            yield return null;
        }
        nextSceneName = null;
        this.updateFunc = this.UpdateFadein;
    }

    void UpdateTutorial()
    {
        if( this.tutorial == null )
        {
            return;
        }
        // During the name-input tutorial step the tutorial panel replaces the fade panel.
        bool isActive = SaveData.instance != null && SaveData.instance.data != null && 
            SaveData.instance.data.tutorial == (int)CityTutorial.Place.NameInput;
        this.tutorial.gameObject.SetActive(isActive);
        this.fadeSprite.gameObject.SetActive(!isActive);
    }
}
