using System.Collections.Generic;

namespace JALNEDOR
{
	/// <summary>
	/// Receives AssetBundleManager's load reports: progress of one bundle, one bundle done, all done.
	/// </summary>
	public interface IAssetBundleManagerHandler
	{
		void OnLoadProgress(AssetBundleController assetBundleController, int current, int all);
		void OnLoadResult(AssetBundleController assetBundleController, int current, int all);
		void OnLoadResultAll(List<AssetBundleController> assetBundleControllerList, int current, int all);
	}
}
