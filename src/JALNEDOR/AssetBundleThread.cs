using UnityEngine;

namespace JALNEDOR {
	/// <summary>
	/// Asset bundle thread.
	/// </summary>
	public class AssetBundleThread : MonoBehaviour {
		#region コンストラクタ
		/// <summary>
		/// Has no behaviour of its own. AssetBundleController adds it to a persistent GameObject to
		/// run its load coroutines.
		/// </summary>
		public AssetBundleThread() {
		}
		#endregion
	}
}
