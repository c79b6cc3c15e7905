// Master order row (mst_order): an animal's request of up to three steps.
public class Mst_Order
{
	public int id { get; set; }
	// scratch flag of OrderManager, not stored
	public bool check;
	// the order that follows this one
	public int release_id { get; set; }
	public int from_animal_id { get; set; }
	// localization key
	public string hope_text { get; set; }
	// OrderManager.OrderType, -1 = no step
	public int order_type_1 { get; set; }
	public int order_type_2 { get; set; }
	public int order_type_3 { get; set; }
	public int need_item_id_1 { get; set; }
	public int need_item_id_2 { get; set; }
	public int need_item_id_3 { get; set; }
	public int need_item_num_1 { get; set; }
	public int need_item_num_2 { get; set; }
	public int need_item_num_3 { get; set; }
	public int shortcut_diamond_1 { get; set; }
	public int shortcut_diamond_2 { get; set; }
	public int shortcut_diamond_3 { get; set; }
	public int get_user_exp { get; set; }
	// 1000 coins, 1001 diamonds
	public int reward_item_id_1 { get; set; }
	public int reward_item_id_2 { get; set; }
	public int reward_item_num_1 { get; set; }
	public int reward_item_num_2 { get; set; }
}
