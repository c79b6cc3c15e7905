/// <summary>
/// Ranking screen state: set when the ranking was opened from the stage select.
/// </summary>
public class RankingManager
{
	public static bool stageSelectToRankingFlag = false;
}
