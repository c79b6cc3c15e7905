// Stands in for NGUI's UITweener: plays a tween once over stepped Time.deltaTime (linear), then
// turns itself off and runs its onFinished callbacks.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	// Seconds one play takes.
	public float duration = 1f;

	// Called when a play ends (set in the scene, e.g. TouchParticle.EndTween).
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted = false;
	float mDuration = 0f;
	float mAmountPerDelta = 1000f;
	float mFactor = 0f;

	// Change of the factor per second; its sign is the direction of play.
	float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs((duration > 0f) ? 1f / duration : 1000f) * ((mAmountPerDelta < 0f) ? -1f : 1f);
			}
			return mAmountPerDelta;
		}
	}

	void Update()
	{
		float delta = Time.deltaTime;

		// As in NGUI, the frame that starts a play does not advance it.
		if (!mStarted)
		{
			delta = 0f;
			mStarted = true;
		}

		mFactor += (duration == 0f) ? 1f : amountPerDelta * delta;

		if (duration == 0f || mFactor > 1f || mFactor < 0f)
		{
			mFactor = (mFactor < 0f) ? 0f : ((mFactor > 1f) ? 1f : mFactor);
			OnUpdate(mFactor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else
		{
			OnUpdate(mFactor, false);
		}
	}

	// Turns the tween on forward and takes its first step at once, as NGUI does.
	public void PlayForward()
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		enabled = true;
		Update();
	}

	// Puts the tween back at its start for the current direction.
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = (amountPerDelta < 0f) ? 1f : 0f;
		OnUpdate(mFactor, false);
	}

	// Applies the tween at factor 0..1.
	protected abstract void OnUpdate(float factor, bool isFinished);
}
