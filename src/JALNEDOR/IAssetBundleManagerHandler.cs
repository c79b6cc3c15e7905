using System.Collections.Generic;

namespace JALNEDOR {
	/// <summary>
	/// アセットバンドル管理のコールバックインターフェイス.
	/// </summary>
	public interface IAssetBundleManagerHandler {
		#region メソッド(public)
		/// <summary>
		/// アセットバンドル読み込み中.
		/// </summary>
		/// <param name="assetBundleController">アセットバンドルコントローラー</param>
		/// <param name="current">読み込み済み数</param>
		/// <param name="all">全体数</param>
		void OnLoadProgress(AssetBundleController assetBundleController, int current, int all);

		/// <summary>
		/// アセットバンドル1つの読み込み終了.
		/// </summary>
		/// <param name="assetBundleController">アセットバンドルコントローラー</param>
		/// <param name="current">読み込み済み数</param>
		/// <param name="all">全体数</param>
		void OnLoadResult(AssetBundleController assetBundleController, int current, int all);

		/// <summary>
		/// 全アセットバンドルの読み込み終了.
		/// </summary>
		/// <param name="assetBundleControllerList">アセットバンドルコントローラーリスト</param>
		/// <param name="current">読み込み済み数</param>
		/// <param name="all">全体数</param>
		void OnLoadResultAll(List<AssetBundleController> assetBundleControllerList, int current, int all);
		#endregion
	}
}
