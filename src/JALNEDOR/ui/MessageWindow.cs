namespace JALNEDOR.ui
{
	/// <summary>
	/// The same popup window as the global MessageWindow, under the name some screens use.
	/// </summary>
	public class MessageWindow : global::MessageWindow
	{
	}
}
