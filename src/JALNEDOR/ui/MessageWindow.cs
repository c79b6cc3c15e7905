namespace JALNEDOR.ui {
	/// <summary>
	/// メッセージウィンドウ(グローバルの MessageWindow と同じもの、一部の画面が使う名前).
	/// </summary>
	public class MessageWindow : global::MessageWindow {
	}
}
