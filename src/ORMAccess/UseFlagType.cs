namespace ORMAccess
{
	// State of a user item row (tbl_user_item.use_flag).
	public enum UseFlagType
	{
		// under construction
		Cage = -6,
		// placed and working
		Cage1 = 0,
		// owned, not placed
		Get = 1,
		Storage = 2,
		Sell = 3,
		// in the item box
		ItemBox = 4,
	}
}
