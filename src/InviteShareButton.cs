/*
 * Shares an invite message that carries the player's registered id, then reports the share to the
 * server as a user action. Without a saved registered id, nothing is shared or reported.
 */
using UnityEngine;

public class InviteShareButton : MonoBehaviour
{
	const string AndroidURL	= "http://app-link.example/s/invite";
	const string iOSURL		= "";
	const string tag		= "#forestcity_game";

	private string Line1	{ get { return LocalizationCustom.Get("273", LocalizationCustom.LocalizeType.Normal); } }
	private string Line2	{ get { return LocalizationCustom.Get("274", LocalizationCustom.LocalizeType.Normal); } }
	private string Line3	{ get { return LocalizationCustom.Get("275", LocalizationCustom.LocalizeType.Normal); } }
	
	/*
	招待IDをシェア
	*/
	void OnClick()
	{
		if(SaveData.instance == null || SaveData.instance.data == null || string.IsNullOrEmpty(SaveData.instance.data.resisteredId))
		{
			return;
		}

		var registeredId = SaveData.instance.data.resisteredId;
		var msg = string.Empty;
		
		// Blocks are split by blank lines, and the id follows the third localized line directly
		// with no separator.
		msg = Line1 + "\n\n" + Line2;
		msg += "\n\n" + Line3 + registeredId;
		msg += "\n\nAndroid" + "\n" + AndroidURL + ((string.IsNullOrEmpty(iOSURL)) ? string.Empty :("\n\niOS" + "\n"));
		msg += "\n\n" + tag;

		SocialConnector.Share(msg, string.Empty);

		// リクエストの送信
		ObveZa.MonoBehaviour.WWW.Json.JsonOperation req = ObveZa.MonoBehaviour.WWW.Json.JsonManager.Create(ObveZa.MonoBehaviour.WWW.Json.URL.InsertUserAction, new string[]{
			"device_id",	Global.deviceId,
			"user_state01",	SaveData.instance.data.diamondPoint.ToString(),
			"user_state02",	SaveData.instance.data.coinNum.ToString(),
			"user_state03",	WorldManager.getStageStarsNum(WorldManager.Mode.Normal).ToString(),
			"action_category",	"200",
			"app_ver",		"1"});
		// The request sends device id, diamond points, coin count and the Normal-mode star total
		// as name/value string pairs. It starts with no result handlers, so its outcome isn't
		// checked here.
		req.Start();
	}
}
