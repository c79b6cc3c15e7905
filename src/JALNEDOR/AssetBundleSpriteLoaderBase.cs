using UnityEngine;

namespace JALNEDOR {
	/// <summary>
	/// Asset bundle sprite loader base class.
	/// </summary>
	[ExecuteInEditMode]
	public abstract class AssetBundleSpriteLoaderBase : AssetBundleLoaderBase<Sprite, Sprite> {
		#region メソッド(protected)
		/// <summary>
		/// アセットバンドルが読み込まれた時.
		/// </summary>
		/// <param name="asset">アセット</param>
		/// <param name="target">ターゲット</param>
		protected override void OnLoad(Sprite asset, Sprite target) {
			this.target = asset;
		}
		#endregion
	}
}
