// Master item row (mst_item): vegetables, fruit, food.
public class Mst_Item
{
	// master key
	public int id { get; set; }
	// ORMAccessMst.MstItemCategory
	public int category { get; set; }
	// id within the category
	public int item_id { get; set; }
	// localization key
	public string name { get; set; }
	// seconds to grow or make
	public int time { get; set; }
}
