/// <summary>
/// Dress-up slots of the hamster (item categories of the dress-up gacha).
/// </summary>
public static class DressUp
{
	public enum Type
	{
		Hat,
		Clothes,
		Accessory,
		Max,
	}
}
