using UnityEngine;
using UnityEngine.UI;

namespace JALNEDOR {
	/// <summary>
	/// Asset bundle image loader base class.
	/// </summary>
	[ExecuteInEditMode]
	public abstract class AssetBundleImageLoaderBase : AssetBundleLoaderBase<Sprite, Image> {
		#region メソッド(protected)
		/// <summary>
		/// アセットバンドルが読み込まれた時.
		/// </summary>
		/// <param name="asset">アセット</param>
		/// <param name="target">ターゲット</param>
		protected override void OnLoad(Sprite asset, Image target) {
			// Runs even when the asset is null, and then clears the sprite shown by the Image.
			target.sprite = asset;
		}
		#endregion
	}
}
