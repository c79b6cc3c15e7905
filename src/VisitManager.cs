/// <summary>
/// State of a visit to another player's town: while VisitMode is on nothing is moved or saved,
/// and the town is laid out from userOuchiInfo.
/// </summary>
public static class VisitManager
{
	// 他人のおうちを訪問中
	public static bool VisitMode = false;

	// 訪問先のおうちの情報
	public static UserOuchiInfo userOuchiInfo = null;

	public class UserOuchiInfo
	{
		public Decoration[] decoration;
	}

	public class Decoration
	{
		public int id;
		public float x;
		public float y;
	}
}
