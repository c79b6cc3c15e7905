/// <summary>
/// Gacha state: whether a limited-time ticket pays for the current collection or dress-up
/// gacha, and the prize row type the server sends for roulettes and the wheel game.
/// </summary>
public class GachaTest
{
	// 期間限定ガチャ券を使用中
	public static bool TicketUseCollection = false;
	public static bool TicketUseDress = false;

	/// <summary>
	/// One prize row. piece_id 0 is the price row (weight is the price); e_cat is a
	/// BuyDiamondWindow.Category, e_id the item and e_vol the count.
	/// </summary>
	public class RouletteList
	{
		public int id;
		public int gacca_id;
		public int piece_id;
		public int weight;
		public int e_cat;
		public int e_id;
		public int e_vol;
	}
}
