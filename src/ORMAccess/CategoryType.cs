namespace ORMAccess
{
	// Kind of a user item row (tbl_user_item.category_type).
	// 1..14 line up with BuyDiamondWindow.Category 41..54 (value - 41 + 1).
	public enum CategoryType
	{
		Cat = 1,
		Building = 2,
		Restaurant = 3,
		Tree = 4,
		Post = 5,
		Crop = 6,
		Food = 7,
		Shop = 8,
		Order = 9,
		Decoration = 11,
		Sale = 15,
		// not assigned yet
		Max = 16,
	}
}
