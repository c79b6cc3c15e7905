/*
 * Extends the library send-message button. It hides itself for non-Japanese localization and shows
 * an error when the app is missing. After a send it reports to the server and may award a chance
 * point.
 */
using UnityEngine;

using Cross;

public class LineSendMessageButtonCustom : Cross.Android.LineSendMessageButton
{
	[SerializeField]
	private int limit;

	[SerializeField]
	private int type;

	public UILabel buttonLabel;

	public JALNEDOR.ui.MessageWindow errorWindow;
	public UILabel errorLabel;

	void Start()
	{
		if(!Application.isPlaying)
		{
			return;
		}

		//日本語じゃなかったら非表示
		if(!LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Normal))
		{
			gameObject.SetActive(false);
		}
	}

	void Update()
	{
		if(!Application.isPlaying)
		{
			return;
		}

		buttonLabel.text = (LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Normal)) ? "トーク" : "Talk";
	}

	void OnClick()
	{
		if(!Application.isPlaying)
		{
			return;
		}

		// When the app is absent, the error window is asked to open through openFlag, and
		// base.OnClick is skipped.
		if(Cross.Android.LineManager.IsExistApplication == false)
		{
			errorLabel.text = (LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Normal)) ? "インストールしてないよ！" : "Not installed!";
			errorWindow.openFlag = true;
			return;
		}

		base.OnClick();
	}
	
	void LineResult(string result)
	{
		Cross.LineService.SendMessage(Global.deviceId, type, LineSuccess, null, null);
	}

	void LineSuccess(Cross.JsonOperation jo)
	{
		if(jo == null)
		{
			return;
		}
		
		Cross.UtilityJsonObject json = jo.GetJson<Cross.UtilityJsonObject>();

		if(json == null)
		{
			return;
		}

		// Rewards only when the server count is between 1 and limit inclusive. With limit 3,
		// counts 1 to 3 award, and 0 or 4 don't.
		if(json.count <= limit && json.count >= 1)
		{
			PresentIncentive();
		}
	}

	private void PresentIncentive()
	{
		// Only type 0 has a reward, which adds one chancePoint and saves; other types award
		// nothing.
		switch(type)
		{
			case 0:
				// ポイントを配布
				SaveData.instance.data.chancePoint++;
				SaveData.instance.Save();
				break;
		}
	}
}
