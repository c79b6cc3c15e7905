/*
 * Carries one requested bundle's type, url, version and optional callbacks into
 * AssetBundleManager. The manager matches requests to cached controllers by Url and runs these
 * callbacks after its own.
 */
using System;

namespace JALNEDOR {
	/// <summary>
	/// Asset bundle load parameter.
	/// </summary>
	public struct AssetBundleLoadParameter {
		#region コンストラクタ
		/// <summary>
		/// The this() call assigns the struct's auto-property backing fields before the setters
		/// run.
		/// </summary>
		public AssetBundleLoadParameter(Type type, string url, int version) : this() {
			this.Type = type;
			this.Url = url;
			this.Version = version;
		}

		public AssetBundleLoadParameter(Type type, string url, int version, Action<AssetBundleController> onLoadProgress, Action<AssetBundleController> onLoadResult) : this() {
			this.Type = type;
			this.Url = url;
			this.Version = version;
			this.OnLoadProgress = onLoadProgress;
			this.OnLoadResult = onLoadResult;
		}
		#endregion

		#region プロパティ(public)
		public Type Type { get; private set; }
		public string Url { get; private set; }
		public int Version { get; private set; }
		public Action<AssetBundleController> OnLoadProgress { get; set; }
		public Action<AssetBundleController> OnLoadResult { get; set; }
		#endregion
	}
}
