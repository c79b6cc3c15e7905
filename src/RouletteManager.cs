using System.Collections.Generic;

/// <summary>
/// Login-bonus roulette: set from the login-bonus reply (whether a roulette is due, its prize
/// rows, and whether the prizes are shown with equal odds).
/// </summary>
public class RouletteManager
{
	// The prize row the server sends, as for the other roulettes.
	public class RouletteList : GachaTest.RouletteList
	{
	}

	public static bool RouletteBonusFlag = false;
	public static bool DispPercentageEqualFlag = false;
	public static List<RouletteList> roulette_list = new List<RouletteList>();
}
