// One row of the user's item table (tbl_user_item in the local database).
// Properties, because SimpleSQL (sqlite-net) maps columns onto public properties.
public class Tbl_User_Item
{
	public int id { get; set; }
	// ORMAccess.CategoryType of the row
	public int category_type { get; set; }
	// ORMAccessMst.MstItemCategory of the row's item (food for placed food, else None)
	public int category_id { get; set; }
	public int item_id { get; set; }
	public int state01 { get; set; }
	public int state02 { get; set; }
	public int state03 { get; set; }
	public int state04 { get; set; }
	public int state05 { get; set; }
	public int state06 { get; set; }
	public int state07 { get; set; }
	public int state08 { get; set; }
	public int state09 { get; set; }
	public int state10 { get; set; }
	public int use_flag { get; set; }
	public string name { get; set; }
}
