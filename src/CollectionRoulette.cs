/// <summary>
/// Collection roulette (coin gacha of the collection).
/// </summary>
public class CollectionRoulette
{
	//1回の価格 (コイン)
	public const int RoulettePrice = 1000;
}
