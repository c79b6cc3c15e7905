/*
 * Drives each listed TouchEventCamera from a single Update by calling UpdateEvent(true), which
 * only cameras with managed set act on; null entries are skipped, and list order sets the order in
 * which cameras dispatch.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ObveZa.MonoBehaviour.Touch
{
	/// <summary>
	/// タッチイベントの取得/カメモラの管理
	/// </summary>
	public class TouchEventCameraManager : UnityEngine.MonoBehaviour
	{
		/// <summary>
		/// 管理対象
		/// </summary>
		[SerializeField]
		private List<TouchEventCamera> touchEventCameraList = new List<TouchEventCamera>();

		/// <summary>
		/// 更新
		/// </summary>
		void Update ()
		{
			for(int i=0; i<this.touchEventCameraList.Count; i++)
			{
				if(this.touchEventCameraList[i] == null){
					continue;
				}

				// Managerに管理を許可
				this.touchEventCameraList[i].UpdateEvent(true);
			}
		}
	}	
}
