// Master building row (mst_building).
public class Mst_Building
{
	// ORMAccessMst.BuildingCategory
	public int category { get; set; }
	public int item_id { get; set; }
	// localization key
	public string name { get; set; }
	// 0 = animals cannot enter
	public int entry { get; set; }
	public int bottom { get; set; }
	public float size { get; set; }
	// seconds per production cycle
	public int create_time { get; set; }
	// 1000 = coins, else a mst_item key
	public int create_item_id { get; set; }
	public int create_num { get; set; }
	public int money { get; set; }
	// 0 = coins, else diamonds
	public int money_type { get; set; }
	// seconds to build
	public int time { get; set; }
	// not 0 = can be mirrored
	public int reverce { get; set; }
}
