using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Blocks of a puzzle stage: the goal counts the stage sets, the kinds of block, and the item
/// blocks chosen in the ready window to be placed when the stage starts.
/// </summary>
public class BlockManager : MonoBehaviour
{
	// ReadyWindow matches item names against these names and treats 0 as "no item".
	public enum Type
	{
		Normal,
		SameColorRelease,
		Bomb,
		CrossRelease,
		Total,
	}

	//開始時に置くアイテムブロック (準備画面で選んだもの)
	public static List<Type> startCreateBlocks = new List<Type>();

	//ステージの目標
	public int plateTotal;
	public int clearBlockExist;
	public int enemyTotal;
	public int flowerNeed;
	public int ribbonTotal;
	public int loopPlateTotal;
	public int cloverNeed;

	//このステージで置いたアイテムブロック
	public List<Type> stageBlocks = new List<Type>();
}
