namespace Cross.Android
{
	/// <summary>
	/// The device's LINE app.
	/// </summary>
	public static class LineManager
	{
		public static bool IsExistApplication
		{
			get { return LineApp.installed; }
		}
	}
}
