/*
 * Puts an already loaded bundle asset onto a target. Load looks up MainUrl plus Url in
 * AssetBundleManager's cache, keeps the result and hands it to OnLoad, which subclasses override
 * to assign it. Load reads only the cache and starts no download. OnEnable calls Load when the
 * onEnable field is set, and ExecuteInEditMode makes that happen in the editor too.
 */
using UnityEngine;

namespace JALNEDOR {
	/// <summary>
	/// Asset bundle loader base class.
	/// </summary>
	[ExecuteInEditMode]
	public abstract class AssetBundleLoaderBase<Asset, Target> : MonoBehaviour where Asset : class where Target : class {
		#region 変数(protected)
		[SerializeField]
		protected Target target;
		[SerializeField]
		protected string url;
		protected Asset asset;
		#endregion

		#region 変数(protected)
		[SerializeField]
		protected int version = 1;
		[SerializeField]
		protected bool onEnable = true;
		[SerializeField]
		protected bool loadChangeEnable = true;
		#endregion

		#region プロパティ
		/// <summary>
		/// Mainのアドレス.
		/// </summary>
		/// <value>Mainのアドレス</value>
		protected abstract string MainUrl { get; }

		/// <summary>
		/// アドレス.
		/// </summary>
		/// <value>アドレス</value>
		public virtual string Url {
			get { return this.url; }
		}
		#endregion

		#region メソッド(protected)
		/// <summary>
		/// 有効.
		/// </summary>
		protected virtual void OnEnable() {
			if (this.onEnable) {
				this.Load();
			}
		}
		#endregion

		#region メソッド(public)
		/// <summary>
		/// 読み込み.
		/// </summary>
		public virtual void Load() {
			if (this.target == null) {
				return;
			}
			if (this.asset == null) {
				// Only targets deriving from MonoBehaviour, such as a UI Image, are toggled; an
				// AudioSource or a Sprite casts to null.
				MonoBehaviour targetBehaviour = this.target as MonoBehaviour;
				if (this.loadChangeEnable && targetBehaviour != null) {
					targetBehaviour.enabled = false;
				}
				this.asset = AssetBundleManager.GetAsset<Asset>(this.MainUrl + this.Url);
				this.OnLoad(this.asset, this.target);
				// A null result, such as a url not yet loaded, leaves the target disabled, and the
				// next Load looks the asset up again.
				if (this.asset != null && this.loadChangeEnable && targetBehaviour != null) {
					targetBehaviour.enabled = true;
				}
			} else {
				this.OnLoad(this.asset, this.target);
			}
		}

		/// <summary>
		/// 読み込まれた時.
		/// </summary>
		/// <param name="asset">アセット</param>
		/// <param name="target">ターゲット</param>
		protected virtual void OnLoad(Asset asset, Target target) {}
		#endregion
	}
}
