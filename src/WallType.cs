/// <summary>
/// Places where an ad (wall) may be shown; the value is what MainManager.GetAdFlag is asked for.
/// </summary>
public enum WallType
{
	No_Life_2,
}
