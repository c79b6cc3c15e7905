/*
 * Moves an orthographic camera over a stage background by touch: one finger drags the view and two
 * fingers pinch to zoom. Each frame, Update first checks the message windows. While any window is
 * shown, touch input is skipped and only the edge clamping runs. Otherwise UpdateCatch applies the
 * drag or pinch, then CheckDisplay eases the zoom back up to MinSize and keeps the view inside the
 * background. UpdateChaseCamera copies the result onto a second camera every frame, even while
 * stop is set.
 */
using UnityEngine;

public class TouchMove : MonoBehaviour
{
	private const float FirstSize = 3.0f;
	private const float InitSize = 3.0f;
	private const float MinSize = 1.50f;
	private const float MinSizeMinus = -0.35f;
	private const float Ineritia = 0.20f;
	private const float DisplaySizeX = 480;
	private const float DisplaySizeY = 800;
	private bool pinchFlag = false;
	private Vector3 catchPos;
	private Vector3 touchPos;
	private float distance;
	private Vector3 pos;
	private Touch touch;
	private Touch touch2;
	private Vector3 defaultScale;

	public Camera camera;
	public UISprite backgroundSprite;
	public GameObject background;
	public StationaryMove targetStationaryMove;
	
	//ピンチ終了後一定期間中のフレーム数 ちらつき防止
	private int pinchStopFrame = 0;
	//拡大最大値
	private float MaxSize = 0;
	private MessageWindow[] messageWindowList;
	private bool prevMessageFlag = false;
	public static bool OtherCatch = false;
	public bool stop = false;

	void Start()
	{
		//＜背景の縦横比により拡大できる最大サイズが異なる問題＞
		if (backgroundSprite != null)
		{
			defaultScale.x = backgroundSprite.width;
			defaultScale.y = backgroundSprite.height;
		}
		else
		{
			defaultScale = background.transform.localScale;
		}
		// MaxSize becomes 1 divided by the larger ratio, which is the smaller of
		// background/display per axis. For example, a 960x800 background gives x=0.5 and y=1, so
		// MaxSize is 1.
		float x = DisplaySizeX / defaultScale.x;
		float y = DisplaySizeY / defaultScale.y;
		if (x > y)
		{
			if (x != 0)
			{
				MaxSize = 1 / x;
			}
		}
		else
		{
			if (y != 0)
			{
				MaxSize = 1 / y;
			}
		}
		
		// FindObjectsOfTypeAll also returns inactive objects, and the list is gathered only once
		// here.
		messageWindowList = Resources.FindObjectsOfTypeAll(typeof(MessageWindow)) as MessageWindow[];
		
		//はじめに開く時
		if (SaveData.instance != null && SaveData.instance.data != null && SaveData.instance.data.stageStars.Count > 0)
		{
			camera.orthographicSize = InitSize;
		}
		else
		{
			camera.orthographicSize = FirstSize;
		}
	}

	void Update()
	{
		//今いるコマンドボタンを特定するため、コマンドボタンを押している間はステージを動かせないようにする
		if (!stop)
		{
			//キャラ用メッセージが表示中はつかめないようにする
			if (messageWindowList != null)
			{
				for (int i = 0, length = messageWindowList.Length; i < length; ++i)
				{
					if (messageWindowList[i] == null) continue;
					
					if (messageWindowList[i].GetWindowActiveInHierarchy() && messageWindowList[i].enabled)
					{
						// Flags that the message interrupted input, so the next touch frame
						// re-bases catchPos instead of jumping by the finger's travel meanwhile.
						prevMessageFlag = true;
						CheckDisplay();
						UpdateChaseCamera();
						return;
					}
				}
			}
			
			UpdateCatch();
			CheckDisplay();
		}
		
		UpdateChaseCamera();
	}

	private void UpdateCatch()
	{
		touchPos = Vector3.zero;
		bool touchFlag = false;
		float scaleValue = 0;

		if (Input.touchCount > 0)
		{
			touch = Input.GetTouch(0);
			touchPos = touch.position;
			touchFlag = true;

			if (touch.phase == TouchPhase.Began)
			{
				catchPos = Vector3.zero;
				catchPos = touch.position;
			}

			//メッセージを表示していた場合はつかみ位置を初期化する
			if (prevMessageFlag)
			{
				prevMessageFlag = false;
				pinchStopFrame = 2;
				catchPos = Vector3.zero;
				catchPos = touch.position;
			}

			if (Input.touchCount > 1)
			{
				touch2 = Input.GetTouch(1);
				float pinchDistance = Vector2.Distance(touchPos, touch2.position);

				// A finger starting or ending arms a two-frame pause. Set to 2, it drops to 1 this
				// frame and to 0 the next, and pinchFlag is cleared in both frames. Those frames
				// give scaleValue 0 but still record distance, so zooming resumes from a fresh
				// baseline.
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled 
                    || touch2.phase == TouchPhase.Ended || touch2.phase == TouchPhase.Canceled
                    || touch.phase == TouchPhase.Began || touch2.phase == TouchPhase.Began)
				{
					pinchStopFrame = 2;
				}

				if (pinchStopFrame > 0)
				{
					--pinchStopFrame;
					pinchFlag = false;
				}

				if (!pinchFlag)	
				{
					scaleValue = 0;
				}
				else
				{
					// Positive when the fingers close in, which enlarges orthographicSize and
					// zooms out. For example, 100 px closer adds 0.75.
					scaleValue = (distance - pinchDistance);
				}
				distance = pinchDistance;
				pinchFlag = true;
			}
			else
			{
				if (pinchFlag)
				{
					// Going from two fingers back to one re-anchors the drag on the remaining
					// finger, so the view does not jump.
					catchPos = touchPos;
				}
				pinchFlag = false;
			}
		}
		
		// When the static OtherCatch is set, both drag and zoom stop and pinchFlag is cleared.
		if (OtherCatch) touchFlag = false;
		
		if (touchFlag)
		{
			//移動
			if (!pinchFlag)
			{
				// The screen-pixel delta is scaled by the zoom and then subtracted, so the stage
				// follows the finger. At size 3, a 10 px move shifts the camera 30 units.
				pos = (touchPos - catchPos) * (camera.orthographicSize == 0 ? 1 : camera.orthographicSize);
				camera.transform.localPosition -= pos;
				catchPos = touchPos;
			}
			//拡縮
			else
			{
				if (scaleValue != 0)
				{
					camera.orthographicSize += scaleValue * 0.0075f;
						
					//最大最小チェック （MinはUpdateで）
					float t_maxSize = GetExtensionMaxSize();
					if (camera.orthographicSize > t_maxSize)
					{
						camera.orthographicSize = t_maxSize;
					}
					else if (camera.orthographicSize < (MinSize + MinSizeMinus))
					{
						camera.orthographicSize = (MinSize + MinSizeMinus);
					}
				}
			}
		}
		else
		{
			pinchFlag = false;
		}
	}

	private void CheckDisplay()
	{
		//最小値補正
		if (!pinchFlag && camera.orthographicSize < MinSize)
		{
			// Closes 20% of the gap each frame. From 1.15, the gap is 0.35, so 0.07 is added,
			// giving 1.22. The size snaps to MinSize once the step falls below 0.00001.
			float minus = (MinSize - camera.orthographicSize) * Ineritia;
			camera.orthographicSize += minus;
			if (0.00001f > minus)
			{
				camera.orthographicSize = MinSize;
			}
		}
			
		//画面端
		pos = camera.transform.localPosition;
		// A size of zero is treated as 1 to avoid dividing by zero.
		float inverseOrthographicSize = 1 / (camera.orthographicSize == 0 ? 1 : camera.orthographicSize);
		// Half the slack between the background and the display, in world units: e.g. width 960 at
		// size 3 gives |320 - 480| * 0.5 * 3 = 240, so pan is limited to ±240.
		float displayExtractionX = Mathf.Abs(defaultScale.x * inverseOrthographicSize - DisplaySizeX) * 0.5f / inverseOrthographicSize;
		float displayExtractionY = Mathf.Abs(defaultScale.y * inverseOrthographicSize - DisplaySizeY) * 0.5f / inverseOrthographicSize;
		if (pos.x < -displayExtractionX)
		{
			pos.x = -displayExtractionX;
		}
		else if (pos.x > displayExtractionX)
		{
			pos.x = displayExtractionX;
		}
		
		if (pos.y < -displayExtractionY)
		{
			pos.y = -displayExtractionY;
		}
		else if (pos.y > displayExtractionY)
		{
			pos.y = displayExtractionY;
		}
		
		camera.transform.localPosition = pos;
	}

	private void Test()
	{
		Debug.Log("タッチ！");
	}
	
	[SerializeField] private Camera chaseCamera;//呼び出し元で親子関係設定済み
	private void UpdateChaseCamera()
	{
		// Skips the copy when either camera is unassigned.
		if (camera == null || chaseCamera == null) return;
		
		chaseCamera.transform.localPosition = camera.transform.localPosition;
		chaseCamera.orthographicSize = camera.orthographicSize;
	}

	private float GetExtensionMaxSize()
	{
		// Saved extension values 0, 1 and 2 fix the limit at 3.25, 3.50 and 3.75. Any other value,
		// or missing save data, falls back to the MaxSize computed in Start.
		float t_maxSize = MaxSize;
		if (SaveData.instance != null && SaveData.instance.data != null)
		{
			switch (SaveData.instance.data.extension)
			{
			case 0: t_maxSize = 3.25f; break;
			case 1: t_maxSize = 3.50f; break;
			case 2: t_maxSize = 3.75f; break;
			}
		}
		return t_maxSize;
	}
}
