namespace ORMAccess
{
	// Placement state kept in tbl_user_item.state05.
	public enum State05Type
	{
		Use = 1,
	}
}
