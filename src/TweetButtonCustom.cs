/*
 * Extends a tweet button: it refreshes its label every frame and swaps in English tweet text for
 * non-Japanese users. A missing Twitter app opens an error window instead. On the result string
 * "-1" it reports the tweet to the server, and a returned count from 1 to limit grants a reward.
 */
using UnityEngine;
using Cross;

public class TweetButtonCustom : Cross.Android.TweetButton
{
	[SerializeField]
	private int limit;

	[SerializeField]
	private int type;

	[SerializeField]
	private string textEn = "Enjoy Forest City!!\nhttp://download.example/app\n\n#forestcity_game";

	public UILabel buttonLabel;
	public MessageWindow errorWindow;
	public UILabel errorLabel;

	// Update is called once per frame
	void Update ()
	{
		if (!Application.isPlaying)
		{
			return;
		}

		buttonLabel.text = LocalizationCustom.Get( "460" , LocalizationCustom.LocalizeType.Normal );
	}

	void OnClick ()
	{
		if (!Application.isPlaying)
		{
			return;
		}

		if ( !Cross.Android.TwitterManager.IsExistApplication )
		{
			errorLabel.text = LocalizationCustom.Get( "461" , LocalizationCustom.LocalizeType.Normal );

			errorWindow.openFlag = true;

			return;
		}

		if ( !LocalizationCustom.Japanese( LocalizationCustom.LocalizeType.Normal ) )
		{
			text = textEn;
		}

		base.OnClick();
	}

	void TweetResult( string result )
	{
		if ( result == "-1" )
		{
			TwitterService.Tweet ( Global.deviceId , type , TweetSuccess , null , null );
		}
	}

	void TweetSuccess( JsonOperation jo )
	{
		if (jo == null)
		{
			return;
		}

		UtilityJsonObject json = jo.GetJson<UtilityJsonObject>();
		if( json == null ){
			return;
		}
				
		// With limit 3, counts 1 to 3 grant the reward and count 4 does not, while limit 0 never
		// grants it.
		if ( ( json.count <= limit ) && ( json.count >= 1 ) )
		{
			PresentIncentive();
		}
	}

	void PresentIncentive()
	{
		// Only type 0 grants anything: one chance point, which is saved at once.
		switch ( type )
		{
			//●チャンスポイントの獲得
			case 0:
			{
				++SaveData.instance.data.chancePoint;

				SaveData.instance.Save();

				break;
			}
		}
	}
}
