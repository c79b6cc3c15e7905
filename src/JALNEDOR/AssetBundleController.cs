/*
 * Downloads one asset bundle per instance and exposes its first asset. Start runs a coroutine on a
 * host component shared by every controller and kept across scene loads. The coroutine makes up to
 * three attempts, reports progress every frame through OnLoadProgress, and calls OnLoadResult once
 * it succeeds or runs out of attempts, unless Dispose stopped it first. MainAsset then loads the
 * asset on first read and unloads the bundle.
 */
using System;
using System.Collections;
using UnityEngine;

namespace JALNEDOR {
	public sealed class AssetBundleController : IDisposable {
		#region 変数(private)
		/// <summary>
		/// Host component that runs every controller's coroutine; the Thread property creates it on
		/// first use.
		/// </summary>
		private static AssetBundleThread thread;

		private AssetBundle _assetBundle;
		private UnityEngine.Object _mainAsset;
		#endregion

		#region コンストラクタ
		public AssetBundleController(Type type, string url, int version) {
			this.Type = type;
			this.Url = url;
			this.Version = version;
		}
		#endregion

		#region プロパティ(public)
		public Type Type { get; private set; }
		public string Url { get; private set; }
		public int Version { get; private set; }
		public bool IsDispose { get; private set; }
		public bool IsComplete { get; private set; }
		public bool IsLoading { get; private set; }
		public string Error { get; private set; }
		public float Progress { get; private set; }
		public Action<AssetBundleController> OnLoadResult { get; set; }
		public Action<AssetBundleController> OnLoadProgress { get; set; }

		public UnityEngine.Object MainAsset {
			get {
				if (this._mainAsset == null && this._assetBundle != null) {
					// Reads the first asset the bundle lists, as Type, then unloads the bundle
					// with false so the loaded object stays valid, and later reads return the kept
					// object. Before a successful load, after a failed one or after Dispose, this
					// returns null.
					this._mainAsset = this._assetBundle.LoadAsset(this._assetBundle.GetAllAssetNames()[0], this.Type);
					this._assetBundle.Unload(false);
					this._assetBundle = null;
				}
				return this._mainAsset;
			}
		}
		#endregion

		#region プロパティ(private)
		/// <summary>
		/// スレッド.
		/// </summary>
		/// <value>スレッド</value>
		private MonoBehaviour Thread {
			get {
				if (thread == null) {
					GameObject threadObject = new GameObject("AssetBundle Thread");
					thread = threadObject.AddComponent<AssetBundleThread>();
					UnityEngine.Object.DontDestroyOnLoad(threadObject);
				}
				return thread;
			}
		}
		#endregion

		#region メソッド(public)

		/// <summary>
		/// アセットバンドルのロード開始.
		/// </summary>
		public void Start() {
			// A running load is not started a second time.
			if (this.IsLoading) {
				return;
			}
			this.IsLoading = true;
			this.Load(this.Type, this.Url, this.Version);
		}

		/// <summary>
		/// 破棄.
		/// </summary>
		public void Dispose() {
			if (this.IsDispose) {
				return;
			}
			this.IsDispose = true;
			if (this._mainAsset != null) {
				this._mainAsset = null;
			}
			if (this._assetBundle != null) {
				// Unload(false) drops the bundle but leaves objects already loaded from it in
				// memory.
				this._assetBundle.Unload(false);
				this._assetBundle = null;
			}
		}

		/// <summary>
		/// ロード.
		/// </summary>
		/// <param name="type">タイプ</param>
		/// <param name="url">URL</param>
		/// <param name="version">バージョン</param>
		private void Load(Type type, string url, int version) {
			this.Thread.StartCoroutine(this.LoadThread(type, url, version));
		}

		/// <summary>
		/// ロードのスレッド.
		/// </summary>
		/// <param name="type">タイプ</param>
		/// <param name="url">URL</param>
		/// <param name="version">バージョン</param>
		private IEnumerator LoadThread(Type type, string url, int version) {
			this.IsComplete = false;
			// Clearing the flag lets a disposed controller load again. This runs inside Start,
			// because a coroutine executes up to its first yield when it is started.
			this.IsDispose = false;
			this.Error = string.Empty;
			int i = 0;
			int iMax = 3;
			// Up to three attempts. A failed attempt logs its error and retries, and Error keeps
			// the message of the last failed attempt.
			while (i < iMax) {
				WWW www = WWW.LoadFromCacheOrDownload(url, version);
				while (true) {
					this.Progress = www.progress;
					if (this.OnLoadProgress != null) {
						try {
							this.OnLoadProgress(this);
						} catch {}
					}
					// Checked every frame, so Dispose aborts the download. In that case
					// OnLoadResult is never called, and a later Start loads again.
					if (this.IsDispose) {
						www.Dispose();
						www = null;
						this.IsLoading = false;
						yield break;
					}
					if (www.isDone) {
						break;
					}
					yield return null;
				}
				if (string.IsNullOrEmpty(www.error)) {
					Debug.Log(
						 "Url : " + url +
						"\nType : " + type +
						"\nVersion : " + version
					);
					this._assetBundle = www.assetBundle;
					www.Dispose();
					break;
				} else {
					this.Error = www.error;
					Debug.LogError(
						 "Error : " + this.Error +
						"\nUrl : " + url +
						"\nType : " + type +
						"\nVersion : " + version
					);
					www.Dispose();
					www = null;
					++i;
				}
			}
			// Reached after a success or after three failures; on failure no bundle is stored, so
			// MainAsset returns null. Exceptions from OnLoadResult are swallowed.
			this.IsLoading = false;
			this.IsComplete = true;
			try {
				if (this.OnLoadResult != null) {
					this.OnLoadResult(this);
				}
			} catch {}
		}
		#endregion
	}
}
