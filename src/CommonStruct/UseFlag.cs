namespace CommonStruct
{
	/// <summary>
	/// use_flag values shared by the building screens.
	/// </summary>
	public enum UseFlag
	{
		//アイテムボックスから出した建物
		OrderBox = (int)ORMAccess.UseFlagType.ItemBox,
	}
}
