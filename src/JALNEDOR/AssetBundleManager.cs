/*
 * Keeps a shared list of AssetBundleController objects and starts loads with a limit on how many
 * run at once. LoadRefresh replaces the cached set with the requested one, while LoadAdd only adds
 * urls not yet cached and can freeze Time.timeScale until its loads finish. In both, each finished
 * load starts the next pending one, and a counter must reach the total before the handler's
 * OnLoadResultAll is called. GetAsset and GetAssetBundleController look entries up by exact Url,
 * and the CleanCache methods dispose entries and drop them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace JALNEDOR {
	/// <summary>
	/// アセットバンドルの管理クラス.
	/// </summary>
	public static class AssetBundleManager {
		#region 変数(privete)
		/// <summary>
		/// Created by the first load call; lookups and cleanups return early while it is null.
		/// </summary>
		private static List<AssetBundleController> cacheList;
		/// <summary>
		/// Pause count of synchro LoadAdd calls still running; 345 holds the timeScale saved when
		/// the count left zero.
		/// </summary>
		private static int timeScaleCount;
		private static float timeScale;
		#endregion

		#region メソッド(public)
		
		/// <summary>
		/// アセットバンドルの読み込み更新.
		/// </summary>
		/// <param name="iAssetBundleManagerHandler">CallBackインターフェイス</param>
		/// <param name="max">同時ロード数</param>
		/// <param name="assetBundleLoadParameter">ロード情報</param>
		public static void LoadRefresh(IAssetBundleManagerHandler iAssetBundleManagerHandler, int max, params AssetBundleLoadParameter[] assetBundleLoadParameter) {
			if (cacheList == null) {
				cacheList = new List<AssetBundleController>();
			}
			List<AssetBundleLoadParameter> assetBundleLoadParameterList = new List<AssetBundleLoadParameter>(assetBundleLoadParameter);
			// Walks the cache backwards so that removals don't shift entries not yet visited. A
			// controller whose Url is requested keeps running and its requests leave the list, so
			// it is not loaded again. A controller that matches no request is disposed and
			// removed.
			for (int i = cacheList.Count -1; i >= 0; --i) {
				if (cacheList[i] == null || cacheList[i].IsDispose) {
					cacheList.RemoveAt(i);
				} else {
					int before = assetBundleLoadParameterList.Count;
					for (int j = before - 1; j >= 0; --j) {
						if (cacheList[i].Url == assetBundleLoadParameterList[j].Url) {
							assetBundleLoadParameterList.RemoveAt(j);
						}
					}
					if (before == assetBundleLoadParameterList.Count) {
						cacheList[i].Dispose();
						if (cacheList.Count > 0) {
							cacheList.RemoveAt(i);
						}
					}
				}
			}
			// Disposal unloads bundles with false, so objects loaded from them stay in memory
			// until this call frees those that nothing references.
			Resources.UnloadUnusedAssets();
			// Caps the number of loads started at once by what is left. When nothing is left, max
			// becomes 0 and OnLoadResultAll fires at once.
			if (assetBundleLoadParameterList.Count < max) {
				max = assetBundleLoadParameterList.Count;
			}
			// Declared before they are assigned so that create and loadResult can refer to each
			// other; create is called only after all three are assigned.
			Action create = null;
			Action<AssetBundleController> loadProgress = null;
			Action<AssetBundleController> loadResult = null;
			create = delegate {
				AssetBundleController instance;
				// Takes the head of the list and removes it after starting, so pending requests
				// start in the order given.
				instance = new AssetBundleController(assetBundleLoadParameterList[0].Type, assetBundleLoadParameterList[0].Url, assetBundleLoadParameterList[0].Version);
				instance.OnLoadProgress = loadProgress;
				// Remove followed by Combine puts the caller's callback after the manager's, here
				// and in LoadAdd. The counters update, and the next load may start, before the
				// caller's own callback runs for this bundle.
				instance.OnLoadProgress = (Action<AssetBundleController>)Delegate.Remove(instance.OnLoadProgress, assetBundleLoadParameterList[0].OnLoadProgress);
				instance.OnLoadProgress = (Action<AssetBundleController>)Delegate.Combine(instance.OnLoadProgress, assetBundleLoadParameterList[0].OnLoadProgress);
				instance.OnLoadResult = loadResult;
				instance.OnLoadResult = (Action<AssetBundleController>)Delegate.Remove(instance.OnLoadResult, assetBundleLoadParameterList[0].OnLoadResult);
				instance.OnLoadResult = (Action<AssetBundleController>)Delegate.Combine(instance.OnLoadResult, assetBundleLoadParameterList[0].OnLoadResult);
				cacheList.Add(instance);
				instance.Start();
				assetBundleLoadParameterList.RemoveAt(0);
			};
			// Example: five requests with max 2 start two loads, each result starts another, and
			// the fifth result makes current equal all.
			int all = assetBundleLoadParameterList.Count;
			int current = 0;
			loadProgress = delegate(AssetBundleController assetBundleController) {
				try {
					if (iAssetBundleManagerHandler != null) {
						iAssetBundleManagerHandler.OnLoadProgress(assetBundleController, current, all);
					}
				} catch {
				}
			};
			loadResult = delegate(AssetBundleController assetBundleController) {
				// A failed load still reports here after its retries, so failures count toward
				// all.
				current += 1;
				try {
					if (iAssetBundleManagerHandler != null) {
						iAssetBundleManagerHandler.OnLoadResult(assetBundleController, current, all);
					}
				} catch {
				}
				try {
					if (current == all) {
						if (iAssetBundleManagerHandler != null) {
							iAssetBundleManagerHandler.OnLoadResultAll(cacheList, current, all);
							// Cleared so that the handler gets no further callbacks from this
							// call.
							iAssetBundleManagerHandler = null;
						}
					} else {
						create();
					}
				} catch {
				}
			};
			if (max == 0) {
				if (iAssetBundleManagerHandler != null) {
					iAssetBundleManagerHandler.OnLoadResultAll(cacheList, current, all);
				}
			} else {
				for (int i = 0; i < max; i++) {
					create();
				}
			}
		}

		/// <summary>
		/// アセットバンドルの読み込み追加.
		/// </summary>
		/// <param name="iAssetBundleManagerHandler">CallBackインターフェイス</param>
		/// <param name="max">同時ロード数</param>
		/// <param name="synchro">ロード中は処理を止めるかどうか</param>
		/// <param name="assetBundleLoadParameter">ロード情報</param>
		public static void LoadAdd(IAssetBundleManagerHandler iAssetBundleManagerHandler, int max, bool synchro, params AssetBundleLoadParameter[] assetBundleLoadParameter) {
			if (cacheList == null) {
				cacheList = new List<AssetBundleController>();
			}
			List<AssetBundleLoadParameter> assetBundleLoadParameterList = new List<AssetBundleLoadParameter>(assetBundleLoadParameter);
			int all = 0;
			int current = 0;
			Action create = null;
			Action<AssetBundleController> loadProgress = null;
			Action<AssetBundleController> loadResult = null;
			// Requests for urls already cached are dropped before counting, so all counts only new
			// loads.
			RemoveExist(assetBundleLoadParameterList);
			all = assetBundleLoadParameterList.Count;
			if (assetBundleLoadParameterList.Count < max) {
				max = assetBundleLoadParameterList.Count;
			}
			create = delegate {
				// Checks the cache again before each start: a url cached in the meantime, by
				// another call or by a duplicate in this list, is dropped and counted as done.
				// Example: requests [A, A] with max 2 give all 2. The first create starts A, the
				// second finds A cached and adds 1 to current, and A's result in a later frame
				// brings current to 2.
				current += RemoveExist(assetBundleLoadParameterList);
				// Lets later results call create after every request has started, without starting
				// anything.
				if (assetBundleLoadParameterList.Count > 0) {
					AssetBundleLoadParameter assetBundleLoad = assetBundleLoadParameterList[0];
					AssetBundleController instance;
					instance = new AssetBundleController(assetBundleLoad.Type, assetBundleLoad.Url, assetBundleLoad.Version);
					instance.OnLoadProgress = loadProgress;
					instance.OnLoadProgress = (Action<AssetBundleController>)Delegate.Remove(instance.OnLoadProgress, assetBundleLoad.OnLoadProgress);
					instance.OnLoadProgress = (Action<AssetBundleController>)Delegate.Combine(instance.OnLoadProgress, assetBundleLoad.OnLoadProgress);
					instance.OnLoadResult = loadResult;
					instance.OnLoadResult = (Action<AssetBundleController>)Delegate.Remove(instance.OnLoadResult, assetBundleLoad.OnLoadResult);
					instance.OnLoadResult = (Action<AssetBundleController>)Delegate.Combine(instance.OnLoadResult, assetBundleLoad.OnLoadResult);
					cacheList.Add(instance);
					instance.Start();
					assetBundleLoadParameterList.RemoveAt(0);
				}
			};
			loadProgress = delegate(AssetBundleController assetBundleController) {
				try {
					if (iAssetBundleManagerHandler != null) {
						iAssetBundleManagerHandler.OnLoadProgress(assetBundleController, current, all);
					}
				} catch {
				}
			};
			loadResult = delegate(AssetBundleController assetBundleController) {
				current += 1;
				try {
					if (iAssetBundleManagerHandler != null) {
						iAssetBundleManagerHandler.OnLoadResult(assetBundleController, current, all);
					}
				} catch {
				}
				// Urls left that another load cached meanwhile count as done here too.
				current += RemoveExist(assetBundleLoadParameterList);
				try {
					if (all == current) {
						if (synchro) {
							PauseTimeScale(false);
						}
						if (iAssetBundleManagerHandler != null) {
							iAssetBundleManagerHandler.OnLoadResultAll(cacheList, current, all);
							iAssetBundleManagerHandler = null;
						}
					} else {
						create();
					}
				} catch {
				}
			};
			if (max == 0) {
				if (iAssetBundleManagerHandler != null) {
					iAssetBundleManagerHandler.OnLoadResultAll(cacheList, current, all);
				}
			} else {
				if (synchro) {
					// Taken only when loads start, so the release in loadResult has a matching
					// pause.
					PauseTimeScale(true);
				}
				for (int i = 0; i < max; i++) {
					create();
				}
			}
		}

		/// <summary>
		/// アセットバンドルの取得.
		/// </summary>
		/// <param name="url">アドレス</param>
		/// <returns>アセットバンドル</returns>
		public static T GetAsset<T>(string url) where T : class {
			if (cacheList == null || string.IsNullOrEmpty(url)) {
				return null;
			}
			for (int i = 0, iMax = cacheList.Count; i < iMax; i++) {
				// The first controller with exactly this Url wins. Reading MainAsset loads the
				// asset and unloads the bundle on first access, and the as cast gives null for a
				// wrong type or a load still running.
				if (cacheList[i].Url == url) {
					return cacheList[i].MainAsset as T;
				}
			}
			return null;
		}

		/// <summary>
		/// アセットバンドルコントローラーを取得.
		/// </summary>
		/// <param name="url">アドレス</param>
		/// <returns>アセットバンドルコントローラー</returns>
		public static AssetBundleController GetAssetBundleController(string url) {
			if (cacheList == null || string.IsNullOrEmpty(url)) {
				return null;
			}
			for (int i = 0, iMax = cacheList.Count; i < iMax; i++) {
				if (cacheList[i].Url == url) {
					return cacheList[i];
				}
			}
			return null;
		}
		
		/// <summary>
		/// 不要になったキャッシュをクリーン.
		/// </summary>
		/// <param name="url">アドレス</param>
		public static void CleanCache(params string[] url) {
			if (cacheList == null || url == null || url.Length == 0) {
				return;
			}
			List<string> list = new List<string>(url);
			for (int i = cacheList.Count - 1; i >= 0; --i) {
				if (cacheList[i] == null) {
					continue;
				}
				// Each url leaves the list once it is matched, so it disposes at most one
				// controller. Example: cache [A, A] with url [A] removes only the later A. Null
				// entries are skipped and stay.
				for (int j = 0; j < list.Count; j++) {
					if (cacheList[i].Url == list[j]) {
						list.RemoveAt(j);
						cacheList[i].Dispose();
						cacheList.RemoveAt(i);
						break;
					}
				}
			}
		}

		/// <summary>
		/// 不要になったキャッシュをクリーン.
		/// </summary>
		/// <param name="assetBundleController">アセットバンドルコントローラー</param>
		public static void CleanCache(AssetBundleController assetBundleController) {
			if (cacheList == null || assetBundleController == null) {
				return;
			}
			// Removes only the first matching entry; the controller is disposed even if it was not
			// in the cache.
			for (int i = 0, iMax = cacheList.Count; i < iMax; i++) {
				if (cacheList[i] == assetBundleController) {
					cacheList.RemoveAt(i);
					break;
				}
			}
			assetBundleController.Dispose();
		}

		/// <summary>
		/// 不要になったキャッシュを全てクリーン.
		/// </summary>
		public static void CleanCacheAll() {
			if (cacheList == null || cacheList.Count == 0) {
				return;
			}
			for (int i = 0, iMax = cacheList.Count; i < iMax; i++) {
				if (cacheList[i] == null) {
					continue;
				}
				cacheList[i].Dispose();
			}
			cacheList.Clear();
		}
		#endregion

		#region メソッド(private)
		/// <summary>
		/// 時間進行を一時停止する.
		/// </summary>
		/// <param name="pause">ポーズ</param>
		private static void PauseTimeScale(bool pause) {
			// Counted freeze: the first pause saves Time.timeScale and sets it to 0, and the scale
			// is restored when the count returns to 0. Example: at scale 1, pause(true) saves 1,
			// sets 0 and makes the count 1; pause(false) drops the count to 0 and restores 1.
			if (timeScaleCount == 0) {
				timeScale = Time.timeScale;
				Time.timeScale = 0;
			}
			if (pause) {
				++timeScaleCount;
			} else {
				--timeScaleCount;
			}
			if (timeScaleCount == 0) {
				Time.timeScale = timeScale;
			}
		}
		
		/// <summary>
		/// アセットバンドルリストに存在する情報を削除.
		/// </summary>
		/// <param name="assetBundleLoadParameterList">アセットバンドルリスト</param>
		/// <returns>削除した数</returns>
		private static int RemoveExist(List<AssetBundleLoadParameter> assetBundleLoadParameterList) {
			if (assetBundleLoadParameterList == null || assetBundleLoadParameterList.Count == 0) {
				return 0;
			}
			int total = 0;
			// Also prunes null and disposed controllers. Every request whose Url matches a live
			// controller, loading or finished, is removed and counted, so each duplicate counts
			// once.
			for (int i = cacheList.Count -1; i >= 0; --i) {
				if (cacheList[i] == null || cacheList[i].IsDispose) {
					cacheList.RemoveAt(i);
				} else {
					for (int j = assetBundleLoadParameterList.Count - 1; j >= 0; --j) {
						if (cacheList[i].Url == assetBundleLoadParameterList[j].Url) {
							assetBundleLoadParameterList.RemoveAt(j);
							++total;
						}
					}
				}
			}
			return total;
		}
		#endregion
	}
}
