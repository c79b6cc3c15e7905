/*
 * Handles touches on the empty background. Two touch-downs within 0.5 seconds pass the first
 * touch's world position to CageManager.DoubleTouch. While catchFlag is on, each frame's
 * horizontal movement of the first touch pans every listed panel, clamped to ±2048 in local x.
 * SetStationary turns panning on and dims the listed sprites to half alpha; InitStationary, run on
 * touch-up, turns panning off and restores full alpha.
 */
using UnityEngine;
using System.Collections.Generic;

public class EmptyCollision : MonoBehaviour {
	public  CageManager	cageManager;
	public 	Camera		camera;
	public 	List<UIPanel>		panelList;
	public	List<UISprite>		stationarySpriteList;

	bool	touchFlag;
	float	noneTouchTime;

	private	const float	DoubleTouchForgiveTime	= 0.5f;

	Vector3		pos;
	Touch		touch;

	private	const float	Speed	= 4f;
	private	const float	CatchLimit = 0.6f;

	public	bool		catchFlag;
	float	count;
	Vector3	catchPos;
	Vector3	touchPos;

	void Start() {
		Init( false );
	}

	/// <summary>
	/// Arms or clears the wait for a second tap and restarts its timer.
	/// </summary>
	void Init( bool touchFlag ){
		this.touchFlag	= touchFlag;
		noneTouchTime	= 0.0f;
	}

	void Update() {

		// After the first tap the waiting time builds up; at 0.5 seconds the wait is dropped, so a
		// later tap counts as a new first tap.
		if( this.touchFlag ){
			noneTouchTime += Time.deltaTime;
			if( DoubleTouchForgiveTime <= noneTouchTime ){
				Init(false);
			}
		}
		UpdateTouch();
	}

	void UpdateTouch()
	{
		if (!catchFlag) return;

		touchPos   = Vector3.zero;
		if (Input.touchCount > 0) {
			touch = Input.GetTouch (0);
			touchPos = touch.position;
		}

		// The movement is scaled by 4 and kept to x only, so a 10-pixel drag pans the panels 40
		// units.
		pos = (touchPos - catchPos) * Speed;
		pos.y = 0f;
		pos.z = 0f;

		Vector3	limitPos	= Vector3.zero;
		const float Limit	= 2048f;
		for (int i = 0, imax = panelList.Count; i < imax; ++i)
		{
			if (panelList[i] == null) continue;

			panelList[i].transform.localPosition += pos;

			// Each panel is clamped on its own, so panels that started at different x values can
			// end up with different offsets.
			if (Limit < panelList[i].transform.localPosition.x)
			{
				limitPos	= panelList[i].transform.localPosition;
				limitPos.x	= Limit;
				panelList[i].transform.localPosition = limitPos;
			}
			else if (panelList[i].transform.localPosition.x < -Limit)
			{
				limitPos	= panelList[i].transform.localPosition;
				limitPos.x	= -Limit;
				panelList[i].transform.localPosition = limitPos;
			}
		}
		Debug.Log("違い = " + pos);
		// Storing this frame's position makes the next frame's delta relative to it, not to where
		// the touch began.
		catchPos	= touchPos;
	}

	void TouchEventDown(){
		
		if (cageManager.CheckWindowOpen())
		{
			return;
		}

		// A tap while armed counts as the second tap of a double touch and then disarms; otherwise
		// the tap arms the wait.
		if( touchFlag ){
			pos = Vector3.zero;
			if (Input.touchCount > 0) {
				touch = Input.GetTouch (0);
				pos = touch.position;
			}
			// A depth of 10 is given to ScreenToWorldPoint, and the result is then flattened to z
			// 0.
			pos.z = 10f;
			pos = camera.ScreenToWorldPoint( pos );
			pos.z = 0;

			cageManager.DoubleTouch( pos );
			Init(false);
		}else{
			Init( true );
		}
	}

	void TouchEventMove()
	{
	}

	void TouchEventUp()
	{
		InitStationary();
	}

	void TouchEventStationary()
	{
		if (!catchFlag && !cageManager.CheckWindowOpen() && !cageManager.CheckCatsCatch())
		{
		}

		count = 0f;
	}

	void SetStationary()
	{
		count	= 0f;
		catchFlag	= true;
		for (int i = 0, imax = stationarySpriteList.Count; i < imax; ++i)
		{
			if (stationarySpriteList[i] == null) continue;

			stationarySpriteList[i].alpha	= 0.5f;
		}
		catchPos	= Vector3.zero;
		if (Input.touchCount > 0) {
			touch = Input.GetTouch (0);
			// Starting catchPos at the current touch makes the first panning delta zero.
			catchPos = touchPos = touch.position;
		}
	}

	public void InitStationary()
	{
		count	= 0f;
		catchFlag	= false;
		for (int i = 0, imax = stationarySpriteList.Count; i < imax; ++i)
		{
			if (stationarySpriteList[i] == null) continue;

			stationarySpriteList[i].alpha	= 1f;
		}
	}
}
