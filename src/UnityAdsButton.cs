/*
 * Drives a rewarded-video button and its heart gauge. Each frame it sets button visibility from ad
 * availability, scene, shop window and a cooldown timer. It also animates the gauge toward the
 * share of watched videos out of the maximum. A click registers GetMediationReward with the
 * mediation manager and shows a video. That callback only sets a flag, and the next Update logs
 * the view to the server and increments the count. A full gauge makes GetItem grant items and
 * restart the cooldown. Only the instance whose heartType matches the static CurrentHeartType, set
 * by OpenInfo, runs the gauge and load window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using ObveZa.MonoBehaviour.WWW.Json;

public class UnityAdsButton : MonoBehaviour
{
	/// <summary>
	/// The gauge moves 1/30 per frame, so empty to full takes 30 frames.
	/// </summary>
	private const float HeartSpeed = 1.0f / 30.0f;

	/// <summary>
	/// The loading text shows 1 to 3 dots, each stage lasting 20 frames, in a 60-frame cycle.
	/// </summary>
	private const int LoadPointMax = 3;
	private const int LoadPointFrame = 20;

	[SerializeField] private BoxCollider boxCollider = null;

	[SerializeField] private GameObject timeObject = null;
	[SerializeField] private UILabel timeLabel = null;

	[SerializeField] private GameObject buttonObject = null;
	[SerializeField] private MessageWindow loadWindow = null;
	[SerializeField] private MessageWindow getItemWindow = null;
	[SerializeField] private UISprite getItemSprite = null;
	[SerializeField] private BuyDiamondWindow buyDiamondWindow = null;

	[SerializeField] private DiamondShop.HeartType heartType;
	[SerializeField] private UISprite heartSpriteNameSprite = null;
	[SerializeField] private UISprite heartFrameSpriteNameSprite = null;
	[SerializeField] private bool frameTransparent = false;

	[SerializeField] private MessageWindow infoWindow = null;
	[SerializeField] private UISprite heartSprite = null;
	[SerializeField] private UISprite heartFrameSprite = null;
	[SerializeField] private UILabel titleLabel = null;
	[SerializeField] private UILabel infoLabel = null;
	[SerializeField] private UILabel restNumLabel = null;
	/// <summary>
	/// heartPercent is the target fill and heartDispPercent the fill currently drawn, which eases
	/// toward it.
	/// </summary>
	private float heartPercent = 0.0f;
	private float heartDispPercent = 0.0f;
	public static bool AnimationFlag = false;
	[SerializeField] private GameObject animationFilter = null;

	private int loadCount = 0;
	private float loadWindowTime = 0;

	[SerializeField] private bool resultTouchMessageOnly = false;
	[SerializeField] private bool resultTouchMessageGetItemOnly = false;
	[SerializeField] private TouchMessage resultTouchMessage = null;

	[SerializeField] private bool rouletteFlag = false;

	[SerializeField] private List<UISprite> halfAlphaSpriteList = new List<UISprite>();
	private Color halfAlpha = new Color( 1.0f , 1.0f , 1.0f , 0.5f );

	[SerializeField] private bool cageHideButton = true;

	/// <summary>
	/// Max means no shop-item filter is applied.
	/// </summary>
	[SerializeField] private BuyDiamondButton.ItemType dispItemType = BuyDiamondButton.ItemType.Max;

	[SerializeField] private BuyDiamondWindow.Category category = BuyDiamondWindow.Category.LifeUp;
	[SerializeField] private int itemNum = 1;

	[SerializeField] private string titleLabelKey = "655";
	[SerializeField] private string infoLabelKey = "276";
	[SerializeField] private string restFrontLabelKey = "277";
	[SerializeField] private string restBackLabelKey = "278";
	[SerializeField] private string restBack2LabelKey = string.Empty;
	[SerializeField] private string restBack3Label = string.Empty;
	
	public static bool VideoPlaying = false;

	/// <summary>
	/// Starts at Max, so no gauge runs until OpenInfo picks a heart type.
	/// </summary>
	private static DiamondShop.HeartType CurrentHeartType = DiamondShop.HeartType.Max;

	/// <summary>
	/// Set when a Chartboost reward arrives and cleared once it is granted, so one reward is logged
	/// only once.
	/// </summary>
	private bool chartReward = false;

	private bool getMediationReward = false;
	
	// Use this for initialization
	void Start ()
	{
		AnimationFlag = false;
	}

	// Update is called once per frame
	void Update ()
	{
		// Rewards flagged by the mediation callback are handled here, inside the frame loop.
		UpdateGetMediationReward();

		if ( buttonObject != null )
		{
			buttonObject.SetActive( DiamondShop.GetUnityAdsActive( heartType ) );

			// The checks after the first line can only turn the button off.
			if ( cageHideButton && ( Application.loadedLevelName == "Cage" ) )
			{
				buttonObject.SetActive( false );
			}

			if ( ( dispItemType != BuyDiamondButton.ItemType.Max ) &&
			     ( buyDiamondWindow != null ) &&
			     buyDiamondWindow.gameObject.activeInHierarchy &&
			     ( buyDiamondWindow.itemType != dispItemType ) )
			{
				buttonObject.SetActive( false );
			}

			if ( buttonObject.activeSelf && ( halfAlphaSpriteList != null ) )
			{
				float videoTimer = SaveData.instance.data.lifeVideoTimer;

				// A timer at or below zero means the video is available: sprites turn white and
				// clicks work; otherwise they are half transparent and the collider is off.
				bool timeLimitFlag = ( videoTimer <= 0.0f );

				if ( timeObject != null )
				{
					timeObject.SetActive( !timeLimitFlag );
				}

				if ( !timeLimitFlag && ( timeLabel != null ) )
				{
					// Seconds become hh:mm:ss, so 3725 shows as 01:02:05; the hours also wrap at
					// 60.
					timeLabel.text = ( (int)( videoTimer / 60.0f / 60.0f ) % 60 ).ToString( "00" ) + ":" + 
						( (int)( videoTimer / 60.0f ) % 60 ).ToString( "00" ) + ":" + ( (int)videoTimer % 60 ).ToString( "00" );
				}
				
				for (int i = 0 , j = halfAlphaSpriteList.Count ; i < j ; i ++ )
				{
					if ( halfAlphaSpriteList[i] == null )
					{
						continue;
					}

					halfAlphaSpriteList[ i ].color = timeLimitFlag ? UnityEngine.Color.white : halfAlpha;
				}

				if ( boxCollider != null )
				{
					boxCollider.enabled = timeLimitFlag;
				}
			}
		}

		// The rest of Update runs only on the instance whose heart type was chosen by OpenInfo.
		if ( CurrentHeartType != heartType )
		{
			return;
		}

		if ( ( loadWindow != null ) && loadWindow.gameObject.activeSelf )
		{
			loadWindow.text = "Loading";

			// loadCount 0–19 gives one dot, 20–39 two and 40–59 three, then the count resets.
			for (int i = 0 , j = ( loadCount / LoadPointFrame ) + 1 ; i < j ; i ++ )
			{
				loadWindow.text += ".";
			}

			++ loadCount;

			if ( loadCount >= ( LoadPointMax * LoadPointFrame ) )
			{
				loadCount = 0;
			}

			loadWindowTime -= Time.deltaTime;

			// The load window is hidden when its time runs out, even if the ad callback has not
			// arrived.
			if ( loadWindowTime <= 0.0f )
			{
				loadWindowTime = 0.0f;

				loadWindow.gameObject.SetActive( false );
			}
		}

		if ( ( heartSprite != null ) && heartSprite.gameObject.activeInHierarchy )
		{
			//現在のハートゲージのパーセンテージを算出
			int heartNum = DiamondShop.GetHeartNum( CurrentHeartType );
			int maxNum = DiamondShop.GetUnityAdsHeartMaxNum( CurrentHeartType );

			// Example: 2 of 5 videos gives 0.4, reached from empty in 12 frames of 1/30, then held
			// exactly.
			heartPercent = (float)heartNum / (float)maxNum;

			bool animationFlag = false;

			//パーセンテージが異なる
			if ( heartDispPercent < heartPercent )
			{
				animationFlag = true;

				heartDispPercent += HeartSpeed;

				if ( heartDispPercent >= heartPercent )
				{
					heartDispPercent = heartPercent;
				}
			}
			else if ( heartDispPercent > heartPercent )
			{
				animationFlag = true;

				heartDispPercent -= HeartSpeed;

				if ( heartDispPercent <= heartPercent )
				{
					heartDispPercent = heartPercent;
				}
			}

			// Only a full count lets the drawn fill reach 1. Both values then reset and GetItem
			// zeroes the count, so the next target is 0.
			if ( heartDispPercent >= 1.0f )
			{
				animationFlag = false;

				heartDispPercent = 0.0f;
				heartPercent = 0.0f;
				
				GetItem();
			}

			heartSprite.fillAmount = heartDispPercent;

			if ( titleLabel != null )
			{
				titleLabel.text = LocalizationCustom.Get( titleLabelKey , LocalizationCustom.LocalizeType.Normal );
			}

			if ( infoLabel != null )
			{
				infoLabel.text = LocalizationCustom.Get( infoLabelKey , LocalizationCustom.LocalizeType.Normal );
			}

			if ( restNumLabel != null )
			{
				// Example: maximum 5 with 2 watched shows 3 between the front and back texts;
				// restBack3Label is passed as a key.
				int restNum = maxNum - heartNum;

				if ( restNum > 0 )
				{
					restNumLabel.text = LocalizationCustom.Get( restFrontLabelKey , LocalizationCustom.LocalizeType.Normal ) + restNum.ToString() + LocalizationCustom.Get( restBackLabelKey , LocalizationCustom.LocalizeType.Normal );

					if ( !string.IsNullOrEmpty( restBack2LabelKey ) )
					{
						restNumLabel.text += LocalizationCustom.Get( restBack2LabelKey , LocalizationCustom.LocalizeType.Normal );
						restNumLabel.text += LocalizationCustom.Get( restBack3Label , LocalizationCustom.LocalizeType.Normal );
						restNumLabel.text += DiamondShop.GetUnityAdsItemNum( CurrentHeartType ).ToString();
					}
				}
				else
				{
					restNumLabel.text = LocalizationCustom.Get( "279" , LocalizationCustom.LocalizeType.Normal );
				}
			}
			
			// True only while the gauge is still moving toward a full count; it is cleared on the
			// frame the gauge fills.
			AnimationFlag = animationFlag && ( heartNum >= maxNum );

			if ( animationFilter != null )
			{
				animationFilter.SetActive( AnimationFlag );
			}
		}

		if ( VideoPlaying )
		{
			MainManager.instance.DisplayFillter = true;
		}

		// The gauge and frame copy atlas and sprite name from the template sprites every frame.
		if ( ( heartSpriteNameSprite != null ) && ( heartSprite != null ) )
		{
			heartSprite.atlas = heartSpriteNameSprite.atlas;
			heartSprite.spriteName = heartSpriteNameSprite.spriteName;
		}

		if ( ( heartFrameSpriteNameSprite != null ) && ( heartFrameSprite != null ) )
		{
			heartFrameSprite.atlas = heartFrameSpriteNameSprite.atlas;
			heartFrameSprite.spriteName = heartFrameSpriteNameSprite.spriteName;
		}

		if ( heartFrameSprite != null )
		{
			heartFrameSprite.alpha = frameTransparent ? 0.2f : 1.0f;
		}
	}

	void OnClick()
	{
		Show();
	}

	private void Show()
	{
		// The reward callback is registered before showing, so it is in place if the video
		// completes.
		MainManager.instance.admobVideoMediationManager.SetAction( GetMediationReward );

		MainManager.instance.admobVideoMediationManager.Show();
	}

	private void UnityAdsPlay()
	{
		UnityAdsManager.Show( r =>
		{
			Debug.Log( "Show : " + r );

			if ( loadWindow != null )
			{
				loadWindow.gameObject.SetActive( false );
			}

			// Every result except Failed is logged as a view.
			if ( r != ShowResult.Failed )
			{
				SendActionCategoryHistory( 106 );
			}
		} );

		if ( loadWindow != null )
		{
			loadWindow.gameObject.SetActive( true );

			// A timeout half a second past the ad time limit hides the load window if no callback
			// arrives.
			loadWindowTime = UnityAdsManager.TimeLimit + 0.5f;
		}
	}

	private void GetItem()
	{
		// The view count is reset and this heart type's ads are turned off before items are
		// granted.
		DiamondShop.SetHeartNum( CurrentHeartType , 0 );
		DiamondShop.SetUnityAdsActive( CurrentHeartType , false );

		if ( ( category != BuyDiamondWindow.Category.None ) && ( itemNum > 0 ) )
		{
			BuyDiamondWindow.GetItem( category , 0 , itemNum , 0 , true );

			if ( ( getItemWindow != null ) && ( getItemSprite != null ) )
			{
				BuyDiamondWindow.SetSpriteName( getItemSprite , category , 0 , false );

				getItemWindow.openFlag = true;
			}

			// Only the Heart type restarts the video cooldown shown by the button timer.
			if ( CurrentHeartType == DiamondShop.HeartType.Heart )
			{
				SaveData.instance.data.lifeVideoTimer = DiamondShop.GetUnityAdsHeartTime( CurrentHeartType );
			}
		}

		AnimationFlag = false;

		infoWindow.openFlag = false;

		DiamondShop.SetHeartTypeItemGetFlag( CurrentHeartType , true );

		if ( resultTouchMessageGetItemOnly )
		{
			ResultTouchMessageAction();
		}
	}
	
	private void SendActionCategoryHistory( string actionCategory )
	{
		SendActionCategoryHistory( int.Parse( actionCategory ) );
	}

	/// <summary>
	/// In message-only mode nothing is counted or logged, so the gauge never fills from views.
	/// </summary>
	private void SendActionCategoryHistory( int actionCategory )
	{
		if ( !resultTouchMessageOnly )
		{
			//視聴回数のインクリメント
			DiamondShop.SetHeartNum( CurrentHeartType , DiamondShop.GetHeartNum( CurrentHeartType ) + 1 );

			//ダイヤ獲得広告の場合にカテゴリを別に
			actionCategory += 1000 * (int)CurrentHeartType;
			
			JsonManager.Create (URL.InsertUserAction,
			                                    "device_id", Global.deviceId , 
			                                    "action_state01", DiamondShop.GetUnityAdsHeartMaxNum( CurrentHeartType ).ToString() , 
			                                    "action_state02", DiamondShop.GetHeartNum( CurrentHeartType ).ToString() , 
			                                    "action_state03", SaveData.instance.data.chancePoint.ToString() , 
			                                    "user_state01", DiamondShop.GetUnityAdsDailyDispNum( CurrentHeartType ).ToString() , 
			                                    "user_state02", ( DiamondShop.GetUnityAdsDaily( CurrentHeartType ) + 1 ).ToString() , 
			                                    "user_state03", SaveData.instance.data.diamondPoint.ToString() , 
			                                    "action_category", actionCategory.ToString() , 
			                                    "app_ver", "1").Start();
		}
		
		// In get-item-only mode the linked messages wait for GetItem instead of running on every
		// view.
		if ( !resultTouchMessageGetItemOnly )
		{
			ResultTouchMessageAction();
		}

		RouletteOperation();
	}

	private void ResultTouchMessageAction()
	{
		if ( resultTouchMessage == null )
		{
			return;
		}
		
		for (int i = 0 ; i < resultTouchMessage.sendObjects.Count ; i++ )
		{
			if ( resultTouchMessage.sendObjects[i].sendObject != null )
			{
				// Targets without the method are ignored because of DontRequireReceiver, and null
				// targets are skipped.
				resultTouchMessage.sendObjects[i].sendObject.SendMessage( resultTouchMessage.sendObjects[i].methodName , resultTouchMessage.sendObjects[i].stringParam , SendMessageOptions.DontRequireReceiver );
			}
		}
	}

	private void RouletteOperation()
	{
		// A separate category-107 record is sent with current chance and diamond points.
		if ( rouletteFlag )
		{
			JsonManager.Create ( URL.InsertUserAction , "device_id" , Global.deviceId , "action_state01" , SaveData.instance.data.chancePoint.ToString() , "action_state02", SaveData.instance.data.diamondPoint.ToString() , "action_category" , "107" , "app_ver" , "1" ).Start();
		}
	}

	//アプリロビン
	public void onAppLovinEventReceived(string ev)
	{
		// Events are matched by substring: an approved reward is logged, and closing a rewarded
		// video loads the next one.
		if( ev.Contains( "REWARDAPPROVEDINFO" ) )
		{
			SendActionCategoryHistory( 108 );
		}
		else if( ev.Contains( "HIDDENREWARDED" ) )
		{
			//アプリロビン:動画再生後に次の動画を読み込む
			AppLovin.LoadRewardedInterstitial();
			
		}
	}

	void OnVideoFinished( bool ad_was_shown )
	{
		// The view is logged only if the ad was actually shown.
		if( ad_was_shown )
		{
			SendActionCategoryHistory( 109 );
		}	
	}

	//チャートブースト(報酬の動画を見ているときに報酬を与えるのを止めないと広告が閉じられない)
	void ChartboostReward()
	{
		chartReward = true;

		// A reward arriving while the video plays is held until ChartboostClose grants it.
		if ( !VideoPlaying )
		{
			GetChartboostReward();
		}
	}
	
	void ChartboostClose()
	{
		// Playback is marked as ended first; a held reward is then granted once.
		VideoPlay( false );

		if ( chartReward )
		{
			GetChartboostReward();
		}
	}

	void GetChartboostReward()
	{
		chartReward = false;

		SendActionCategoryHistory( 110 );
	}

	void VideoPlay( bool play )
	{
		// Playback sets the shared flag and display filter, pauses the BGM and stops all sounds;
		// the flag also keeps the filter on in every Update.
		VideoPlaying = play;
		
		MainManager.instance.DisplayFillter = play;
		
		MainManager.instance.PauseBGM( play );

		if ( play )
		{
			MainManager.instance.StopSoundAll();
		}
	}

	public void OpenInfo()
	{
		// Selects this instance's heart type, so its Update runs the gauge, labels and load
		// window.
		CurrentHeartType = heartType;

		if ( infoWindow != null )
		{
			infoWindow.Open();
		}
	}

	public void GetMediationReward()
	{
		// Clearing chartReward stops a held Chartboost reward from also being logged.
		chartReward = false;

		getMediationReward = true;
	}

	private void UpdateGetMediationReward()
	{
		if ( getMediationReward )
		{
			// The flag is cleared before logging, so each callback logs one view; the category is
			// 700 plus the daily view count.
			getMediationReward = false;

			SendActionCategoryHistory( 700 + SaveData.instance.data.unityAdsDaily );
		}
	}
}
