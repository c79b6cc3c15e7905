/*
 * Builds and shows the stage's mission summary. Open returns early during the endless event and on
 * listed tutorial stages the player has not yet passed. Otherwise it appends one localized line
 * for each goal type that BlockManager and StageModeManager report for the stage, joined by
 * newlines, and opens the window only if some text resulted. Update adds up time since the
 * component started and clears the window's openFlag once two seconds have passed.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ミッションウィンドウ
/// </summary>
public class MissionWindow : MonoBehaviour
{
    const float closeTime = 2.0f;

	public MessageWindow window;

	public BlockManager blockManager;

	public StageModeManager stageModeManager;

	public UILabel bossLabel;

	/// <summary>
	/// if this windows active time.
	/// </summary>
	private float timer = 0;

	/// <summary>
	/// Stage numbers treated as tutorials; on them the window stays hidden until stageStars has at
	/// least that many entries. For example, on stage 5 with four entries, Open returns without
	/// text.
	/// </summary>
	private readonly List<int> TutorialStageList = new List<int>(){ 1,2,3,4,5,6,7,8,10,34,314 };
	/// <summary>
	/// The same check against the difficult-mode star list.
	/// </summary>
	private readonly List<int> TutorialDifficultStageList = new List<int>(){ 1 };
	
	void Start()
	{

	}

	public void Open()
	{
		if (StageData.EndlessEventFlag)
		{
			return;
		}

		int stageNo = WorldManager.GetStageNumber();

		// チュートリアルクリアしていない場合は、表示させない
		for (int i = 0, n = TutorialStageList.Count; i < n; i++)
		{
			if (TutorialStageList[i] == stageNo)
			{
				// ステージを進めていない 
				if (TutorialStageList[i] > SaveData.instance.data.stageStars.Count)
				{
					return;
				}
			}
		}

		// チュートリアルクリアしていない場合は、表示させない (アドベンチャーモード)
		int stageNoAdventure = WorldManager.GetStageNumber();

		for (int i = 0, n = TutorialDifficultStageList.Count; i < n; i++)
		{
			if (TutorialDifficultStageList[i] == stageNoAdventure)
			{
				// ステージを進めていない 
				if (TutorialDifficultStageList[i] > SaveData.instance.stageStarsData.difficult.Count)
				{
					return;
				}
			}
		}

		// Each goal adds its text only when its count is above zero; a newline goes first whenever
		// window.text already has content, so the result never starts with a blank line.
		if (blockManager.plateTotal > 0)
		{
			window.text += LocalizationCustom.Get("366", LocalizationCustom.LocalizeType.Normal);
		}
		if (blockManager.clearBlockExist > 0)
		{
			if (!string.IsNullOrEmpty(window.text))
			{
				window.text += "\n";
			}
			window.text += LocalizationCustom.Get("367", LocalizationCustom.LocalizeType.Normal);
		}
		if (blockManager.enemyTotal > 0)
		{
			if (!string.IsNullOrEmpty(window.text))
			{
				window.text += "\n";
			}
			window.text += LocalizationCustom.Get("368", LocalizationCustom.LocalizeType.Normal);
		}
		if (blockManager.flowerNeed > 0)
		{
			if (!string.IsNullOrEmpty(window.text))
			{
				window.text += "\n";
			}
			// The flower goal text depends on whether the stage uses colored flowers.
			if (stageModeManager.ColorFlower)
			{
				window.text += LocalizationCustom.Get("670", LocalizationCustom.LocalizeType.Normal);
			}
			else
			{
				window.text += LocalizationCustom.Get("369", LocalizationCustom.LocalizeType.Normal);
			}
		}
		if (blockManager.ribbonTotal > 0)
		{
			if (!string.IsNullOrEmpty(window.text))
			{
				window.text += "\n";
			}
			window.text += LocalizationCustom.Get("370", LocalizationCustom.LocalizeType.Normal);
		}
		if (blockManager.loopPlateTotal > 0)
		{
			if (!string.IsNullOrEmpty(window.text))
			{
				window.text += "\n";
			}
			window.text += LocalizationCustom.Get("371", LocalizationCustom.LocalizeType.Normal);
		}
		if (blockManager.cloverNeed > 0)
		{
			if (!string.IsNullOrEmpty(window.text))
			{
				window.text += "\n";
			}
			window.text += LocalizationCustom.Get("667", LocalizationCustom.LocalizeType.Normal);
		}

		// Color goals are summed across all colors, and any remainder adds a single line.
		int colorRestTotal = 0;
		for (int i = 0; i < stageModeManager.colorRestTotals.Count; i++)
		{
			colorRestTotal += stageModeManager.colorRestTotals[i];
		}
		if (colorRestTotal > 0)
		{
			if (!string.IsNullOrEmpty(window.text))
			{
				window.text += "\n";
			}
			window.text += LocalizationCustom.Get("372", LocalizationCustom.LocalizeType.Normal);
		}
		if (stageModeManager.scoreStar1 > 0) {
			if (!string.IsNullOrEmpty(window.text))
			{
				window.text += "\n";
			}
			window.text += LocalizationCustom.Get("373", LocalizationCustom.LocalizeType.Normal);
		}
		if (stageModeManager.timeGauge.maxTime > 0.0f)
		{
			if (!string.IsNullOrEmpty(window.text))
			{
				window.text += "\n";
			}
			// The time-limit line is prefixed with an NGUI color tag that makes it red.
			window.text += "[FF0000]" + LocalizationCustom.Get("374", LocalizationCustom.LocalizeType.Normal);
		}

		if (!string.IsNullOrEmpty(window.text))
		{
			window.Open();
		}
	}

	void Update()
	{
        // Open does not touch timer, so the two-second limit is measured from when this component
        // began updating.
        timer += Time.deltaTime;

        if (window.openFlag && timer >= closeTime)
        {
            window.openFlag = false;
        }
	}
}
