/// <summary>
/// use_flag values of crafted items as plain ints.
/// </summary>
public static class CraftItemInfo
{
	public static class ItemUseFlag
	{
		//建設中
		public const int Building = (int)ORMAccess.UseFlagType.Cage;
	}
}
