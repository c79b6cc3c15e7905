namespace ORMAccessMst
{
	// Item categories of the master items (mst_item.category, tbl_user_item.category_id).
	// The names are lower case because they build sprite names ("vegetables_3").
	// PostManager looks recipe dishes up under food (2).
	public enum MstItemCategory
	{
		None = 0,
		vegetables = 1,
		food = 2,
		fruit = 3,
		recipe = 4,
	}
}
