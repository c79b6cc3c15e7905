using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puzzle stage mode: starts the chosen stage (its number and the item blocks picked in the ready
/// window) and holds its goals and time limit for the mission window.
/// </summary>
public class StageModeManager : MonoBehaviour
{
	[System.Serializable]
	public class TimeGauge
	{
		//制限時間 (0なら制限なし)
		public float maxTime;
	}

	public BlockManager blockManager;
	public TimeGauge timeGauge = new TimeGauge();

	//前のステージを遊んでいる
	public bool oldStagePlay = false;
	//色の花が目標
	public bool ColorFlower = false;
	//色ごとの残り数
	public List<int> colorRestTotals = new List<int>();
	//星1つのスコア
	public int scoreStar1;

	//遊んでいるステージ
	public int stageNo;
	public bool play = false;

	/// <summary>
	/// Starts the stage chosen in the ready window: its number and the item blocks picked there.
	/// </summary>
	public void Create()
	{
		stageNo = WorldManager.GetStageNumber();
		if (blockManager != null)
		{
			blockManager.stageBlocks = new List<BlockManager.Type>(BlockManager.startCreateBlocks);
		}
		play = true;
	}
}
