/// <summary>
/// Cat selection window state: set when the cat choice should open on the next town load.
/// </summary>
public class CatSelectWindow
{
	public static bool CatSelectOpenFlag = false;
}
