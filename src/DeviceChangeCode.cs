/*
 * Drives the device-transfer screen in two flows. Fetching a code first saves user status through
 * MainManager, then asks Service for a change code, and shows it with the saved registered id and
 * expiry in codeWindow, or shows an error. Executing a transfer sends the device id and the two
 * typed codes, and on success forces a data reload. The load and execute flags each block a second
 * request in their own flow until that flow's result handlers clear them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using JsonFx.Json;
using LitJson;
using Cross;

public class DeviceChangeCode : MonoBehaviour
{
	public UIInput uiInputChangeCode;
	public UIInput uiInputInvitationCode;
	public JALNEDOR.ui.MessageWindow changeWindow;
	public JALNEDOR.ui.MessageWindow codeWindow;
	public JALNEDOR.ui.MessageWindow errorWindow;

	public UILabel changeCodeLabel;
	public UILabel invitationCodeLabel;
	public UILabel expirationDateLabel;
	public UILabel errorLabel;

	public List<UILabel> changeDesLabelList;
	public List<UILabel> invitaionDesLabelList;
	public UILabel exampleChangeLabel;
	public UILabel exampleInvitationLabel;
	public UILabel expirationDateDesLabel;

	//リクエスト送信フラグ
	private bool load;
	private bool execute;

	//初期化
	private void Init()
	{		
		// Fills the explanatory labels from localization keys. Every label in each description
		// list gets the same text, and both example labels add fixed sample digits after a shared
		// prefix.
		expirationDateDesLabel.text = LocalizationCustom.Get("454", LocalizationCustom.LocalizeType.Normal);

		//字幕テキスト
		for(int i = 0, max = changeDesLabelList.Count; i < max; i++)
		{
			changeDesLabelList[i].text = LocalizationCustom.Get("455", LocalizationCustom.LocalizeType.Normal);
		}

		//字幕テキスト
		for(int i = 0, max = invitaionDesLabelList.Count; i < max; i++)
		{
			invitaionDesLabelList[i].text = LocalizationCustom.Get("456", LocalizationCustom.LocalizeType.Normal);
		}

		//Ex　テキスト
		exampleChangeLabel.text      = LocalizationCustom.Get("627", LocalizationCustom.LocalizeType.Normal) + "123456789";
		exampleInvitationLabel.text  = LocalizationCustom.Get("627", LocalizationCustom.LocalizeType.Normal) + "987654321";
	}

	private void OpenChangeWindow()
	{
		Init();
		changeWindow.Open();
	}
	
	private void OpenCodeWindow()
	{
		codeWindow.Open();
	}

	/// <summary>
	/// Guarded by load so repeated taps send one request; load is cleared in the code-fetch
	/// success or failure handlers, or when the save fails.
	/// </summary>
	public void DeviceLoadChangeCode()
	{
		if(load)
		{
			return;
		}
		load = true;

		Init();
		MainManager.instance.SaveUserStatus(SaveUserStatusSuccess, SaveUserStatusFailure);
	}

	private void SaveUserStatusSuccess(ObveZa.MonoBehaviour.WWW.Json.JsonOperation jo)
	{
		MainManager.instance.SaveUserStatusFinish(jo);
		// The code request is chained in the save's success callback, so it only follows a
		// completed save.
		Service.DeviceLoadChangeCode(DeviceLoadChangeCodeSuccess, DeviceLoadChangeCodeFailure, null, Global.deviceId);
	}

	/// <summary>
	/// When the save fails, load is reset, so the change code can be asked for again.
	/// </summary>
	private void SaveUserStatusFailure(ObveZa.MonoBehaviour.WWW.Json.JsonOperation jo)
	{
		MainManager.instance.SaveUserStatusFailure(jo);
		Debug.Log("セーブ失敗");
		load = false;
	}

	private void DeviceLoadChangeCodeSuccess(ObveZa.MonoBehaviour.WWW.Json.JsonOperation jo)
	{
		// A null reply, or one missing either the code or the expiry, goes to the failure handler,
		// so codeWindow opens only when both values are present.
		ChangeCode cc = jo.GetJson<ChangeCode>();

		if(cc != null && !string.IsNullOrEmpty(cc.newDeviceChangeCode) && !string.IsNullOrEmpty(cc.expirationDatetime))
		{
			Debug.Log("引き継ぎコード取得成功 = ");
			
			Debug.Log("引き継ぎコード = " + cc.newDeviceChangeCode);
			Debug.Log("有効期限 = " + cc.expirationDatetime);

			changeCodeLabel.text = cc.newDeviceChangeCode;
			// The invitation label shows the locally saved registered id, not a value from this
			// reply.
			invitationCodeLabel.text = SaveData.instance.data.resisteredId;
			expirationDateLabel.text = cc.expirationDatetime;

			codeWindow.Open();
		}
		else
		{
			DeviceLoadChangeCodeFailure(jo);
		}
		load = false;
	}

	private void DeviceLoadChangeCodeFailure(ObveZa.MonoBehaviour.WWW.Json.JsonOperation jo)
	{
		Debug.Log("引き継ぎコード取得失敗");
		errorLabel.text = LocalizationCustom.Get("457", LocalizationCustom.LocalizeType.Normal);
		errorWindow.Open();
		load = false;
	}

	public void DeviceExecuteDeviceChange()
	{
		// 二重処理抑止
		if(execute)
		{
			return;
		}

		//入力チェック
		if(uiInputInvitationCode == null || string.IsNullOrEmpty(uiInputInvitationCode.text)
		|| uiInputChangeCode == null || string.IsNullOrEmpty(uiInputChangeCode.text))
		{
			return;
		}

		// Set only after the input check passes, so empty input returns without blocking a later
		// tap.
		execute = true;

		Service.DeviceExecuteDeviceChange(DeviceExecuteDeviceChangeSuccess, DeviceExecuteDeviceChangeFailure, null, Global.deviceId, uiInputInvitationCode.text, uiInputChangeCode.text);
	}

	private void DeviceExecuteDeviceChangeSuccess(ObveZa.MonoBehaviour.WWW.Json.JsonOperation jo)
	{
		// Success needs isComplete true and errorCode at or below 0. For example, isComplete true
		// with errorCode 2 still takes the error branch.
		IsComplete ic = jo.GetJson<IsComplete>();

		// 引き継ぎ成功はリロードして反映を確認
		if(ic != null && ic.isComplete && ic.errorCode <= 0)
		{
			Debug.Log("き引継ぎ成功");
			MainManager.instance.LoadDataForcing();
		}
		else
		{
			Debug.Log("引き継ぎ失敗");
			// A null reply counts as code 0 and gets the generic message; only code 2 has its own
			// text.
			switch(ic != null ? ic.errorCode : 0)
			{
				case 2:
					errorLabel.text = LocalizationCustom.Get("458", LocalizationCustom.LocalizeType.Normal);
					break;
					
				default:
					errorLabel.text = LocalizationCustom.Get("459", LocalizationCustom.LocalizeType.Normal);
					break;
			}
			errorWindow.Open();
		}

		execute = false;
	}

	private void DeviceExecuteDeviceChangeFailure(ObveZa.MonoBehaviour.WWW.Json.JsonOperation jo)
	{
		Debug.Log("引き継ぎ失敗");
		// A request failure only clears execute; no error window is opened here.
		execute = false;
	}

	/// <summary>
	/// Reply shapes read by GetJson: ChangeCode for the code fetch and IsComplete for the transfer.
	/// </summary>
	public class ChangeCode
	{
	    public string newDeviceChangeCode;
		public string expirationDatetime;
		public bool eof;
	}

	public class IsComplete
	{
		public bool isComplete;
		public int errorCode;
		public bool eof;
	}
}
