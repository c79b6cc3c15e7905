namespace Cross.Android
{
	/// <summary>
	/// Store products; the name (ToString) is the store's product id.
	/// </summary>
	public enum BillingProductId
	{
		diamond1,
		diamond2,
		diamond3,
		diamond4,
		diamond5,
		diamond6,
		lifepoint,
		stageunlock,
		continueticket,
		eventcontinueticket,
		itempack,
		cat22,
	}
}
