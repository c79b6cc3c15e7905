/*
 * Runs a paged help viewer with several help sets, each a tab that keeps its own current page.
 * OpenHelp shows the paper and has resourcesBytesLoader load the image named by a localized prefix
 * plus the page number. Page steps clamp that number to 1..paperMax and refresh the counter and
 * arrows. EndPaper hides the paper and saves a PlayerPrefs flag that flagEndObject shows on the
 * next open.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelpManager : MonoBehaviour {

	[System.Serializable]
	public class HelpStatus{
		public List<UISprite> tabSpriteList;
		public List<UILabel> tabLabelList;
		public string tabText;
		public string spriteName = "help_jp_";
		public int paperMax = 8;
		public int paperNo = -1;
	}

	public int statusIndex = 0;
	public List<HelpStatus> helpStatusList = new List<HelpStatus>();
	public ResourcesBytesLoader resourcesBytesLoader;

	public GameObject helpPaper;
	public UISprite prevPaperButton;
	public UISprite nextPaperButton;
	public UILabel pageIndexLabel;
	public UILabel endLabel;
	public GameObject endObject;
	public GameObject flagEndObject;

	public UIPanel endPanel;

	[SerializeField]
	private Color tabColorOn = Color.white;
	[SerializeField]
	private Color tabColorOff = Color.white;

	private string paperName;

	private HelpStatus HelpStatusNow{
		get{
			// Null when the list is null, empty or too short for statusIndex, so the wrappers
			// below fall back to an empty name, a max of 0 and a page of 0.
			if(helpStatusList == null || !(0 < helpStatusList.Count) || !(helpStatusList.Count > statusIndex))	return null;
			return helpStatusList[statusIndex];
		}	
	}

	private string SpriteName{
		get{
			return HelpStatusNow != null ? HelpStatusNow.spriteName : string.Empty;
		}
	}

	private int PaperMax{
		get{
			return HelpStatusNow != null ? HelpStatusNow.paperMax : 0;
		}
	}

	/// <summary>
	/// paperNo starts at -1, and InitPaper raises anything at or below 0 to 1, so a tab first opens
	/// at page 1 and later resumes where it was left.
	/// </summary>
	private int PaperNo{
		get{ 
			return HelpStatusNow != null ? HelpStatusNow.paperNo : 0;
		}
		set{
			if(HelpStatusNow != null)	HelpStatusNow.paperNo = value;	
		}
	}

	public string HelpFlagKey = "HelpFlagKey";

    public bool HelpFlag{
		get{ return 1 == PlayerPrefs.GetInt(HelpFlagKey, 0); }
		set{
			// Only true is written; assigning false leaves a saved flag in place.
			if(value)	PlayerPrefs.SetInt(HelpFlagKey, 1);
		}
	} 

	public void OpenHelp(){
		resourcesBytesLoader.uiPanel = endPanel;
		InitPaper();
		if(endLabel){
			endLabel.text = LocalizationCustom.Get("15", LocalizationCustom.LocalizeType.Normal);
		}
		if(flagEndObject){
			flagEndObject.SetActive(HelpFlag);
		}
	}

	private void InitPaper(){
		helpPaper.SetActive(true);
		paperName = "Sprite/Help/" + LocalizationCustom.Get(SpriteName, LocalizationCustom.LocalizeType.Normal);
		if(PaperNo <= 0)	PaperNo = 1;
		resourcesBytesLoader.Set(paperName + PaperNo);
		SetPageIndex();

		SetTabColor(statusIndex);
	}

	private void NextPaper(){
		PaperNo ++;
		// With paperMax 8, page 8 steps to 9 and is clamped back to 8, so the same image is
		// reloaded.
		if(PaperNo >= PaperMax)	PaperNo = PaperMax;
		SetPageIndex();
		resourcesBytesLoader.Set(paperName + PaperNo);
	}

	private void PrevPaper(){
		PaperNo --;
		if(PaperNo <= 1)	PaperNo = 1;
		SetPageIndex();
		resourcesBytesLoader.Set(paperName + PaperNo);
	}

	public void EndPaper(){
		HelpFlag = true;
		helpPaper.SetActive(false);
	}

	private void SetPageIndex(){
		// Gives text such as "3/8". The end object shows only on the last page, the previous arrow
		// only after page 1, and the next arrow only before the last page.
		pageIndexLabel.text = PaperNo + "/" + PaperMax;

		if(endObject)	endObject.gameObject.SetActive(PaperNo == PaperMax);
		prevPaperButton.gameObject.SetActive(PaperNo > 1);
		nextPaperButton.gameObject.SetActive(PaperNo < PaperMax);

	}

	private void ChangeHelp (string stringIndex) {
		int changeIndex = int.Parse(stringIndex);
		if(changeIndex == statusIndex)	return;
		int lastIndex = statusIndex; 
		statusIndex = changeIndex;
		if(HelpStatusNow == null){
			// An index with no help set is rolled back, keeping the current tab and page; a
			// non-numeric string makes int.Parse throw.
			statusIndex = lastIndex;
		}
		else{
			InitPaper();
		}
	}

	private void SetTabColor(int onIndex){

		int idx;
		int max;

		Color color;

		max = helpStatusList.Count;

		for(int i = 0; i < max; i++){

			if(helpStatusList[i] == null)	continue;

			color = tabColorOff;
			if(i == onIndex)	color = tabColorOn;

			for(idx = 0; idx < helpStatusList[i].tabSpriteList.Count; idx++){
				if(helpStatusList[i].tabSpriteList[idx] == null)	continue;
				helpStatusList[i].tabSpriteList[idx].color = color;
			}

			for(idx = 0; idx < helpStatusList[i].tabLabelList.Count; idx++){
				if(helpStatusList[i].tabLabelList[idx] == null)	continue;
				helpStatusList[i].tabLabelList[idx].color = color;
				helpStatusList[i].tabLabelList[idx].text = LocalizationCustom.Get( helpStatusList[i].tabText, LocalizationCustom.LocalizeType.Button);
			}
		}


	}
}
