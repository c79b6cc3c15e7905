using System.Collections.Generic;

/// <summary>
/// Stage selection of the puzzle part: the world mode being played, the chosen stage and the
/// star counts saved per mode.
/// </summary>
public class WorldManager
{
	public enum Mode
	{
		Normal,
		Difficult,
		Event1,
	}

	public static Mode worldMode = Mode.Normal;

	// 選択中のステージ（1始まり）
	private static int stageNumber = 1;

	public static int GetStageNumber()
	{
		return stageNumber;
	}

	public static void SetStageNumber(int stageNo)
	{
		stageNumber = stageNo;
	}

	/// <summary> 遊べるステージ数（解放済みステージ数） </summary>
	public static int GetStageTotal()
	{
		return SaveData.instance.data.playLockStage;
	}

	/// <summary> 星を取ったステージ数 </summary>
	public static int GetStageStarsCount()
	{
		List<int> stars = GetStageStars();
		return stars != null ? stars.Count : 0;
	}

	/// <summary> 今のモードのステージ毎の星（index = ステージ番号 - 1）。記録の無いモードは null </summary>
	public static List<int> GetStageStars()
	{
		return GetStageStars(worldMode);
	}

	private static List<int> GetStageStars(Mode mode)
	{
		switch (mode)
		{
			case Mode.Normal:
				return SaveData.instance.data.stageStars;
			case Mode.Difficult:
				return SaveData.instance.stageStarsData.difficult;
		}
		return null;
	}

	/// <summary> モードの星の合計 </summary>
	public static int getStageStarsNum(Mode mode)
	{
		List<int> stars = GetStageStars(mode);
		int total = 0;
		if (stars != null)
		{
			for (int i = 0, iMax = stars.Count; i < iMax; i++)
			{
				total += stars[i];
			}
		}
		return total;
	}

	/// <summary> 全モードの星の合計 </summary>
	public static int getStageStarsNumAll()
	{
		return getStageStarsNum(Mode.Normal) + getStageStarsNum(Mode.Difficult);
	}
}
