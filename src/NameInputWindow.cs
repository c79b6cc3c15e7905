/*
 * Runs a name-entry window for the player's name, a cat's name or a guild name, chosen by the
 * flags and by which Open method is called. Each Open method stores the starting text in nameWork,
 * sets the prompt and title through InitText, then opens the window. SaveUserName compares the
 * input with nameWork and persists only changed names, through GuildManager, SaveData or the ORM
 * layer. AlreadyNameInputFlag reads the PlayerPrefs flag and first copies the SaveData user name's
 * presence into it.
 */
using UnityEngine;

public class NameInputWindow : MonoBehaviour {
	private const string AlreadyNameInputFlag_SaveKey = "AlreadyNameInputFlag";		//フラグ用のセーブキー名

	public UIInput inputName;
	public MessageWindow window;
	public UILabel titleText;

	public bool catNameFlag;
	public bool babyCatNameFlag;

	[SerializeField]
	private bool guildNameFlag;
	[SerializeField]
	private GuildManager guildManager;

	private string nameWork;

	/// <summary>
	/// Both stay -1 until OpenCatName sets them; UpdateName uses them.
	/// </summary>
	private int catNo = -1;
	private int identityNo = -1;

	public HelpManager catHelpManager;
	
	/// <summary>
	///	一度でも名前を入力したことがあるか
	/// </summary>
	public static bool AlreadyNameInputFlag {
		get {
			//PlayerPrefsではなくSaveData側に保存されている事があるからそっちチェック
			if(SaveData.instance != null && SaveData.instance.data != null && !string.IsNullOrEmpty(SaveData.instance.data.userName)) {
				//PlayerPrefsに書き込みなおしておく
				if(PlayerPrefs.GetInt(AlreadyNameInputFlag_SaveKey, 0) == 0) {
					PlayerPrefs.SetInt(AlreadyNameInputFlag_SaveKey, 1);
				}
			}
			// Only a stored value of exactly 1 counts as true.
			return (PlayerPrefs.GetInt(AlreadyNameInputFlag_SaveKey, 0) == 1);
		}
		private set {}
	}

	// Use this for initialization
	public void Start () {
		nameWork = string.Empty;
		inputName.text = nameWork;

		InitText();	
	}

	// Update is called once per frame
	void Update () {
	}

	private void SaveUserName() {
		// Empty player or guild names are rejected and the window stays open; cat names may be
		// empty.
		if(!catNameFlag && inputName.text == string.Empty) {
			return;
		}
		window.Close();

		// Unchanged text saves nothing, but baby-cat naming still reloads the current scene with
		// the cat select window flagged to open.
		if( nameWork == inputName.text ){
			if(babyCatNameFlag) {
				CatSelectWindow.CatSelectOpenFlag = true;
				SceneManager2.instance.Load(Application.loadedLevelName);
			}
			return;
		}

		// The guild branch does not call SaveData.Save.
		if ( guildNameFlag ) {
			if ( guildManager != null ) {
				guildManager.GuildGen(inputName.text);
			}
		} else {
			if(!catNameFlag) {
				SaveData.instance.data.userName = inputName.text;
				MainManager.instance.InitUserStatus();

				//SaveData.instance.data側だけじゃなくPlayerPrefsにもフラグを保存しておく
				PlayerPrefs.SetInt(AlreadyNameInputFlag_SaveKey, 1);
			}
			else {
				SaveData.instance.oRMAccess.UpdateName(ORMAccess.CategoryType.Cat, catNo, identityNo, inputName.text);
				
			}
			// Runs for both player and cat names.
			SaveData.instance.Save();

			if(babyCatNameFlag) {
				CatSelectWindow.CatSelectOpenFlag = true;
				SceneManager2.instance.Load(Application.loadedLevelName);
			}
		}
	}

	private void InitText() {
		if(!catNameFlag) {
			inputName.defaultText = LocalizationCustom.Get("472", LocalizationCustom.LocalizeType.Normal);
			if ( MainManager.instance.catFlag && !guildNameFlag ) {
				titleText.text = LocalizationCustom.Get("473", LocalizationCustom.LocalizeType.Normal);
			} else {
				titleText.text = LocalizationCustom.Get("474", LocalizationCustom.LocalizeType.Normal);
			}
		}
		else {
			inputName.defaultText = LocalizationCustom.Get("475", LocalizationCustom.LocalizeType.Normal);
			if (babyCatNameFlag) {
				titleText.text = LocalizationCustom.Get("476", LocalizationCustom.LocalizeType.Normal);
			}
			else {
				titleText.text = LocalizationCustom.Get("477", LocalizationCustom.LocalizeType.Normal);
			}
		}
	}

	public void Open() {
		nameWork = SaveData.instance.data.userName;
		inputName.text = nameWork;

		InitText();

		window.Open();
		// Clearing first keeps a single Tutorial callback however often Open runs.
		window.closeFinishMethodList.Clear();
		// Tutorial is looked up by its name string, so renaming the method breaks this callback.
		window.closeFinishMethodList.Add(new Cross.CallMethod(gameObject, "Tutorial"));
	}

	public void OpenCatName(string name, int catNo, int identityNo) {
		this.catNo = catNo;
		this.identityNo = identityNo;

		nameWork = name;
		inputName.text = nameWork;

		InitText();

		window.Open();
	}

	public void OpenGuildName() {
		nameWork = string.Empty;
		inputName.text = nameWork;
		
		InitText();
		
		window.Open();
	}

	private void Tutorial() {
		CityTutorial.SetData(CityTutorial.Place.First,false);
		// Keeps the callback from firing on later closes, such as after OpenCatName, which leaves
		// the list as it is.
		window.closeFinishMethodList.Clear();
	}
}
