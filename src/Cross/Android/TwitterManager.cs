namespace Cross.Android
{
	/// <summary>
	/// The device's Twitter app.
	/// </summary>
	public static class TwitterManager
	{
		public static bool IsExistApplication
		{
			get { return TwitterApp.installed; }
		}
	}
}
