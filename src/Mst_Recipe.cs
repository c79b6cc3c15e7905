// Master recipe row (mst_recipe); id is also the dish's food item_id.
public class Mst_Recipe
{
	public int id { get; set; }
	// localization key
	public string name { get; set; }
	// seconds to cook
	public int time { get; set; }
	// coins to cook
	public int money { get; set; }
	// mst_item key of the dish
	public int item_id { get; set; }
	// 2 = sold in the shop
	public int condition_id { get; set; }
	// shop price
	public int condition_num { get; set; }
	public int need_item_id_1 { get; set; }
	public int need_item_id_2 { get; set; }
	public int need_item_id_3 { get; set; }
	public int need_item_id_4 { get; set; }
	public int need_item_num_1 { get; set; }
	public int need_item_num_2 { get; set; }
	public int need_item_num_3 { get; set; }
	public int need_item_num_4 { get; set; }
}
