/*
 * Turns screen touches into touch events for one camera. Each frame, GetEvent takes the first
 * touch that is not Canceled and tests it with the Judge methods in a fixed order: Down, then Up,
 * then Stationary, then Move. Each test raycasts from the Camera on the same GameObject.
 * UpdateEvent then sends a message such as TouchEventDown to the GameObject whose collider was
 * hit. The managed flag decides who drives the camera: its own Update or TouchEventCameraManager.
 * The screen position recorded on Down is the reference that later Stationary and Move decisions
 * measure against.
 */
using UnityEngine;

namespace ObveZa.MonoBehaviour.Touch
{
	/// <summary>
	/// タッチイベントの取得/カメラ
	/// </summary>
	public class TouchEventCamera : UnityEngine.MonoBehaviour
	{
		/// <summary>
		/// The value names are appended to MethodName to form the message name, so renaming one
		/// changes which receiver method is called; None and Wait are never sent.
		/// </summary>
		public enum Event{
			None			= 0,
			Wait			= 1,
			Down			= 2,
			Stationary		= 3,
			Move			= 4,
			Up				= 5,
		}

		/// <summary>
		/// Enum-to-string concatenation gives message names such as TouchEventUp or
		/// TouchEventStationary.
		/// </summary>
		public const string MethodName = "TouchEvent";
		public const float StationaryAdjust = 0.05f;	// 過敏の可能性もあり

		/// <summary>
		/// When true, only a caller passing true (the manager) drives this camera, and its own
		/// Update does nothing; when false, the reverse.
		/// </summary>
		[SerializeField]
		private bool managed = false;

		// カメラ
		private Camera targetCamera = null;
		private Event @event;

		// カメラ用ヒット
		private RaycastHit hit;

		// ローカルで利用する
		private Event _event;
		/// <summary>
		/// admit and hit are shared by the Judge methods; each raycast overwrites hit, so
		/// UpdateEvent sees the hit from whichever Judge method returned last.
		/// </summary>
		private bool admit;
		private UnityEngine.Touch touch;
		/// <summary>
		/// Set only on an accepted Down; the Stationary test measures drift from this point.
		/// </summary>
		private Vector3 oldScreenPosition = Vector3.zero;
		
		/// <summary>
		/// 初期化
		/// </summary>
		private void Start()
		{
			// If no Camera is found here, GetEvent returns Wait every frame.
			targetCamera = base.gameObject.GetComponent<Camera>();
		}
	    
		/// <summary>
		/// 更新
		/// </summary>
		private void Update()
		{
			// マネージャー管理でない場合は、Updateで更新する
			UpdateEvent(false);
		}

		/// <summary>
		/// タッチに関する更新
		/// </summary>
		public void UpdateEvent(bool manage)
		{
			// 呼出し元が一致しない場合は、管理が可能でない
			if(this.managed != manage){		return;		}

			// 押下情報を取得する
			@event = this.GetEvent();

			// 情報がなく実取得に成功していたら要求を発行
			if(@event != Event.None && @event != Event.Wait && hit.collider != null && hit.collider.gameObject){
				// Example: a Down over a collider calls TouchEventDown on that collider's
				// GameObject; objects without such a method are silently skipped.
				hit.collider.gameObject.SendMessage(TouchEventCamera.MethodName + this.@event, SendMessageOptions.DontRequireReceiver);
			}
		}

		private Event GetEvent()
		{
				// 存在チェック
				if(Input.touches != null && Input.touches.Length > 0 && Input.touchCount > 0){

					//　存在しない場合は待機
					bool hasTouch = false;
					// Only the first touch that is not Canceled is examined; further fingers are
					// ignored.
					for(int i=0; i<Input.touches.Length; i++){
						// 押下終了
						if(Input.touches[i].phase == TouchPhase.Canceled){
							continue;
						}
						
						// チェック対象を取得
						this.touch = Input.touches[i];
						hasTouch = true;
						break;
					}
					if(!hasTouch){
						return Event.Wait;
					}
				}
				// カメラがなかった場合は待機
				if(this.targetCamera == null){
					// This check sits outside the touch block, so a missing camera yields Wait
					// even when there are no touches.
					return Event.Wait;
				}

			// マウスクリック開始
			this._event = this.JudgeDown();
			// The order matters: a Moved phase reaches JudgeStationary before JudgeMove, so its
			// Stationary or Move outcome depends on distance.
			if(this._event != Event.None){
				return this._event;
			}
        
			// マウスクリック終了
			this._event = this.JudgeUp();
			if(this._event != Event.None){
				return this._event;
			}

			// マウス停留処理
			this._event = this.JudgeStationary();
			if(this._event != Event.None){
				return this._event;
			}
        
			// マウス移動処理
			this._event = this.JudgeMove();
			if(this._event != Event.None){
				return this._event;
			}

			return Event.Wait;
		}
		
		/// <summary> 開始押下 </summary>
		/// <returns></returns>
		private Event JudgeDown()
		{
			this.admit =
				(Input.touchCount > 0 && this.touch.phase == TouchPhase.Began && Physics.Raycast(targetCamera.ScreenPointToRay(this.touch.position), out this.hit));

			if(admit){
				// Recorded only when the raycast hits, so a Down over empty space keeps the old
				// reference point.
				this.oldScreenPosition = touch.position;
			}
			
			// mouseチェック
			return this.admit ? Event.Down : Event.None;
		}

		/// <summary> 終了押下 </summary>
		/// <returns></returns>
		private Event JudgeUp()
		{
			this.admit =
				(Input.touchCount > 0 && this.touch.phase == TouchPhase.Ended && Physics.Raycast(targetCamera.ScreenPointToRay(this.touch.position), out this.hit));
			
			// mouseチェック
			return this.admit ? Event.Up : Event.None;
		}
		
		/// <summary> 停留 </summary>
		/// <returns></returns>
		private Event JudgeStationary()
		{
			float distance = 0.0f;

			// Moved phases are accepted here too. Example on a 1080 px high screen: a drift of 50
			// px gives 50/1080 = 0.046, which is Stationary; 60 px gives 0.056, which is Move.
			this.admit =
				(Input.touchCount > 0 && (this.touch.phase == TouchPhase.Moved || this.touch.phase == TouchPhase.Stationary) && Physics.Raycast(targetCamera.ScreenPointToRay(this.touch.position), out this.hit));

			if(admit){
				// The distance compares the tracked touch against the touch-down point. A drift of up
				// to 5% of screen height still counts as Stationary.
				distance = Vector2.Distance(this.touch.position, this.oldScreenPosition);
			}

			// やりたかったのは、旧タップから現在のタップまでが誤差調整の範囲内に収まってるかに収めりたかった。
			// タッチストラテジーを起動したのか少しでも、ずれていたら不活性の処理は走らないというモノ
			
			// mouseチェック
			return this.admit ? (
					(Mathf.Abs(distance) / Screen.height <= StationaryAdjust) ?
					Event.Stationary :
					Event.Move
				) : Event.None;
		}

		/// <summary> 移動 </summary>
		/// <returns></returns>
		private Event JudgeMove()
		{
			this.admit =
				(Input.touchCount > 0 && this.touch.phase == TouchPhase.Moved && Physics.Raycast(targetCamera.ScreenPointToRay(this.touch.position), out this.hit));
			
			// mouseチェック
			return this.admit ? Event.Move : Event.None;
		}
	}
}
