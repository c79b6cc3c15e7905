using UnityEngine;

namespace JALNEDOR {
	/// <summary>
	/// Asset bundle audio clip loader base class.
	/// </summary>
	[ExecuteInEditMode]
	public abstract class AssetBundleAudioClipLoaderBase : AssetBundleLoaderBase<AudioClip, AudioSource> {
		#region メソッド(protected)
		/// <summary>
		/// アセットバンドルが読み込まれた時.
		/// </summary>
		/// <param name="asset">Asset.</param>
		/// <param name="target">Target.</param>
		protected override void OnLoad(AudioClip asset, AudioSource target) {
			// A null asset still gets assigned here and clears the clip, because Load passes on
			// whatever GetAsset returned.
			target.clip = asset;
		}
		#endregion
	}
}
