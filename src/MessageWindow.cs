using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A popup window: opening shows it with a scale-in, closing plays the close animation, then
/// hides the window's GameObject and runs closeFinishMethodList.
/// </summary>
public class MessageWindow : MonoBehaviour
{
	public enum TweenType
	{
		None,
		Scale,
		Slide_Down,
	}

	// seconds an open or close animation takes
	private const float TweenTime = 0.2f;
	// how far Slide_Down moves the window (NGUI units)
	private const float SlideDistance = 1000f;

	// the window body that is scaled and moved
	public GameObject window;
	// the background filter behind the window
	public GameObject fillter;
	// the body text
	public UILabel label;

	public TweenType closeTweenType = TweenType.Scale;

	// called in order when a close has finished
	public List<Cross.CallMethod> closeFinishMethodList = new List<Cross.CallMethod>();

	private bool isOpen;
	private TweenType tweenType;
	private bool opening;
	private bool closing;
	private float tweenStartTime;
	private Transform tweenTransform;
	private Vector3 baseScale;
	private Vector3 basePosition;

	/// <summary>
	/// true opens the window, false closes it.
	/// </summary>
	public bool openFlag
	{
		get { return isOpen && gameObject.activeSelf; }
		set
		{
			if (value)
			{
				OpenWindow();
			}
			else
			{
				CloseWindow();
			}
		}
	}

	public string text
	{
		get { return label.text; }
		set { label.text = value; }
	}

	public void Open()
	{
		openFlag = true;
	}

	public void Close()
	{
		openFlag = false;
	}

	/// <summary>
	/// true while the window is shown.
	/// </summary>
	public bool GetWindowActiveInHierarchy()
	{
		if (window != null)
		{
			return window.activeInHierarchy;
		}
		return gameObject.activeInHierarchy;
	}

	void Update()
	{
		if (!opening && !closing)
		{
			return;
		}
		float rate = (Time.realtimeSinceStartup - tweenStartTime) / TweenTime;
		if (rate > 1f)
		{
			rate = 1f;
		}

		if (opening)
		{
			tweenTransform.localScale = baseScale * rate;
			if (rate >= 1f)
			{
				opening = false;
			}
			return;
		}

		switch (tweenType)
		{
			case TweenType.Scale:
				tweenTransform.localScale = baseScale * (1f - rate);
				break;
			case TweenType.Slide_Down:
				tweenTransform.localPosition = basePosition + Vector3.down * (SlideDistance * rate);
				break;
		}
		if (rate >= 1f)
		{
			FinishClose();
		}
	}

	// remembers the window's resting scale and position once
	private void InitTween()
	{
		if (tweenTransform != null)
		{
			return;
		}
		tweenTransform = window != null ? window.transform : transform;
		baseScale = tweenTransform.localScale;
		basePosition = tweenTransform.localPosition;
	}

	private void OpenWindow()
	{
		InitTween();
		isOpen = true;
		closing = false;

		gameObject.SetActive(true);
		if (window != null)
		{
			window.SetActive(true);
		}
		if (fillter != null)
		{
			fillter.SetActive(true);
		}

		// scale in from nothing
		tweenTransform.localPosition = basePosition;
		tweenTransform.localScale = Vector3.zero;
		tweenStartTime = Time.realtimeSinceStartup;
		opening = true;
	}

	private void CloseWindow()
	{
		if (closing)
		{
			return;
		}
		isOpen = false;
		opening = false;
		// already hidden: nothing to close
		if (!gameObject.activeSelf)
		{
			return;
		}
		InitTween();

		if (closeTweenType == TweenType.None || !gameObject.activeInHierarchy)
		{
			FinishClose();
			return;
		}
		tweenType = closeTweenType;
		tweenStartTime = Time.realtimeSinceStartup;
		closing = true;
	}

	private void FinishClose()
	{
		closing = false;
		tweenTransform.localScale = baseScale;
		tweenTransform.localPosition = basePosition;
		gameObject.SetActive(false);

		// a callback may change the list (NameInputWindow clears it)
		Cross.CallMethod[] methodList = closeFinishMethodList.ToArray();
		for (int i = 0; i < methodList.Length; i++)
		{
			if (methodList[i] != null)
			{
				methodList[i].Call();
			}
		}
	}
}
