namespace Cross
{
	/// <summary>
	/// Reply of the share counters: how many times this device has shared with this type.
	/// </summary>
	public class UtilityJsonObject
	{
		public int count;
	}
}
