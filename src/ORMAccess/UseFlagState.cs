namespace ORMAccess
{
	// State of a placed food row (tbl_user_item.use_flag).
	public enum UseFlagState
	{
		// placed in the town
		OnDeposit = 0,
	}
}
