/*
 * Shows a loading overlay while a font asset bundle is fetched through AssetBundleManager. A
 * nested handler writes progress, counts and the result into static fields. Update reads them each
 * frame to draw the progress bar, digit sprites, failure sprites and retry button. On success the
 * panel fades out and the camera object is deactivated, which stops the drawing; Retry clears the
 * bundle cache and loads again.
 */
using UnityEngine;
using JALNEDOR;
using System.Collections.Generic;

public class LoadingAssetBundle : MonoBehaviour
{
	private const bool UseAssetBundleFlag							= false;

	public enum Status
	{
		None,
		Start,
		Success,
		Failure,
	}

	//カメラオブジェクト
	[SerializeField]
	private GameObject cameraObject;

	//パネルオブジェクト
	[SerializeField]
	private UIPanel panel;

	//通信中のスプライト達
	[SerializeField]
	private GameObject loadSprite;
	[SerializeField]
	private GameObject loadFailureSprite;
	[SerializeField]
	private GameObject retryButton;
	[SerializeField]
	private GameObject failureText;

	[SerializeField]
	private List<UISprite> percentageNumList = new List<UISprite>();
	[SerializeField]
	private List<UISprite> currentNumList = new List<UISprite>();
	[SerializeField]
	private List<UISprite> allNumList = new List<UISprite>();
	[SerializeField]
	private UISprite progressSprite;
	[SerializeField]
	private GameObject progressObject;

	private const float alphaSpeed = 1f;						// α値変更速度
	/// <summary>
	/// Static because the handler instance holds no reference to this component, so every instance
	/// shares these values.
	/// </summary>
	private static Status status								= Status.None;//現在のステータス
	private static float ProgressNum							= 0f;
	private static int CurrentNum								= 0;
	private static int AllNum									= 0;
	private const string NumSpriteName							= "num_2_";

	//フォント
	static string FontURL { get { return ObveZa.MonoBehaviour.WWW.Json.URL.AssetBundleBase + "ForestCity/AssetBundles/Android/assets_notosanscjkjp-black-otf"; } }
	const int FontVersion = 1;

	void Start()
	{
		//すでにキャッシュにあったらキャッシュを削除しておく
		if (Caching.IsVersionCached(LoadingAssetBundle.FontURL, LoadingAssetBundle.FontVersion))
		{
			// Runs when the font is already cached at FontVersion, and clears the whole cache, not
			// only this bundle.
			Caching.CleanCache();
		}
	}

	void Update()
	{
		// Nothing is drawn or faded while the camera object is missing or inactive.
		if(cameraObject != null && cameraObject.activeSelf)
		{
			//成功
			if(status == Status.Success)
			{
				//パネル
				//α値を0にする
				if(panel != null && panel.alpha > 0f)
				{
					// At alphaSpeed 1, a fully opaque panel takes about one second to reach 0.
					panel.alpha -= Time.deltaTime * alphaSpeed;
					if(panel.alpha <= 0f)
					{
						panel.alpha = 0f;

						if(cameraObject != null)
						{
							cameraObject.SetActive(false);
						}
					}
				}
			}
			else if(status == Status.Failure)
			{
				//読み込みスプライトを非表示
				if(loadSprite != null)
				{
					loadSprite.SetActive(false);
				}

				//プログレスを非表示
				if(progressObject != null)
				{
					progressObject.SetActive(false);
				}
			}

			//読み込み失敗スプライト
			if(loadFailureSprite != null)
			{
				loadFailureSprite.SetActive(status == Status.Failure);
			}

			if(retryButton != null)
			{
				retryButton.SetActive(status == Status.Failure);
			}

			//失敗テキスト
			if(failureText != null)
			{
				failureText.SetActive(status == Status.Failure && LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Normal));
			}

			//プログレス
			if(progressSprite != null)
			{
				progressSprite.fillAmount = ProgressNum;
			}

			//進捗度パーセンテージ
			SetSpriteNumber(percentageNumList, (int)(ProgressNum * 100));

			//現在
			SetSpriteNumber(currentNumList, CurrentNum);

			//合計
			SetSpriteNumber(allNumList, AllNum);
		}
	}

	//ロード開始
	private void Load()
	{
		//キャッシュになかったらローディング表示を開始
		if(!Caching.IsVersionCached(FontURL, FontVersion))
		{
			// Set only when the font isn't cached; a cached font skips these visuals and leaves
			// the status unchanged.
			status = Status.Start;
			
			//通信中スプライトを表示
			if(loadSprite != null)
			{
				loadSprite.SetActive(true);
			}

			//カメラオブジェクトをアクティブにする
			if(cameraObject != null)
			{
				cameraObject.SetActive(true);
			}

			//プログレスを表示
			if(progressObject != null)
			{
				progressObject.SetActive(true);
			}
		}

		//アセットバンドルのロード開始
		AssetBundleManager.LoadRefresh(new IAssetBundleManagerHandlerCustom(), 1, new AssetBundleLoadParameter(typeof(Font), FontURL, FontVersion) );
	}

	public void Retry()
	{
		//アセットバンドルのキャッシュを削除する
		AssetBundleManager.CleanCacheAll();

		//ローディングを再試行する
		Load();
	}

	//アセットバンドル読み込みのハンドラ
	public class IAssetBundleManagerHandlerCustom : IAssetBundleManagerHandler
	{
		//成功
		public void OnLoadResult(AssetBundleController assetBundleController, int current, int all)
		{
			return;
		}

		//進行
		public void OnLoadProgress(AssetBundleController assetBundleController, int current, int all)
		{
			if(assetBundleController == null)
			{
				return;
			}

			// Update uses Progress as a fill amount and shows it times 100, truncated, so 0.456
			// reads 45.
			ProgressNum		= assetBundleController.Progress;
			CurrentNum		= current;
			AllNum			= all;
		}

		//全部成功
		public void OnLoadResultAll(List<AssetBundleController> assetBundleControllerList, int current, int all)
		{
			// Only the first controller is checked. Error is tested after MainAsset, so a
			// non-empty Error turns Success into Failure.
			if(assetBundleControllerList != null && assetBundleControllerList.Count > 0 && assetBundleControllerList[0] != null)
			{
				//成功
				if(assetBundleControllerList[0].MainAsset != null)
				{
					status = Status.Success;

					CurrentNum = current;
					AllNum = all;
				}

				//エラー
				if(!string.IsNullOrEmpty(assetBundleControllerList[0].Error))
				{
					status = Status.Failure;
				}
			}
		}
	}

	private void SetSpriteNumber(List<UISprite> spriteList, int num)
	{
		if(spriteList != null)
		{
			// Right-aligns num in a field as wide as the list. With three sprites, 42 becomes "
			// 42": the first sprite is hidden, and the others show 4 and 2. A number wider than
			// the list shows only its leading digits.
			string numStr = string.Format("{0," + spriteList.Count + "}", num);

			for(int i = 0, max = spriteList.Count; i < max; i++)
			{
				if(spriteList[i] == null)
				{
					continue;
				}

				if(numStr.Length > i)
				{
					spriteList[i].spriteName	= NumSpriteName + numStr[i];
					spriteList[i].gameObject.SetActive(!(numStr[i] == ' '));
				}
			}
		}
	}
}
