/// <summary>
/// Menu badges that UINotice keeps counts for.
/// </summary>
public enum UINoticeType
{
	Order,
}
