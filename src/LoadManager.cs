/*
 * Runs a screen fade on a full-screen sprite as a per-frame state machine. StartFadeIn or
 * StartFadeOut selects a Set state that builds a Fade. The middle state steps it each frame, and
 * the Finish state notifies the SceneManager. After a fade-in the sprite is hidden and the mode
 * returns to None; after a fade-out the sprite stays shown.
 */
using UnityEngine;

public class LoadManager : MonoBehaviour
{
	public const float FADE_TIME = 0.5f;

	//シーンマネージャー
	public UISprite background;
	public SceneManager scene;

	//フェード
	public Fade fade;

	public enum Mode
	{
		None,

		FadeInSet,
		FadeIn,
		FinishFadeIn,

		FadeOutSet,
		FadeOut,
		FinishFadeOut,
	}
	/// <summary>
	/// A Fade is built only in a Set state, so this starting FadeIn waits with fade null until
	/// StartFadeIn is called.
	/// </summary>
	public Mode mode = Mode.FadeIn;

	//更新
	void Update()
	{
		switch(mode)
		{
			case Mode.None:				None();				break;

			case Mode.FadeInSet:		FadeInSet();		break;
			case Mode.FadeIn:			FadeIn();			break;
			case Mode.FinishFadeIn:		FinishFadeIn();		break;

			case Mode.FadeOutSet:		FadeOutSet();		break;
			case Mode.FadeOut:			FadeOut();			break;
			case Mode.FinishFadeOut:	FinishFadeOut();	break;
		}
	}

	private void None()
	{

	}

	private void FadeInSet()
	{
		background.enabled = true;
		fade = new Fade(background, FADE_TIME, new Color(0, 0, 0, 1), new Color(0, 0, 0, 0));
		mode = Mode.FadeIn;
	}
	
	private void FadeIn()
	{
		if(fade != null)
		{
			if(fade.Update())
			{
				mode = Mode.FinishFadeIn;
			}
		}
	}
	
	private void FinishFadeIn()
	{
		background.enabled = false;
		scene.FinishFadeIn();
		mode = Mode.None;
	}

	private void FadeOutSet()
	{
		background.enabled = true;
		fade = new Fade(background, FADE_TIME, new Color(0, 0, 0, 0), new Color(0, 0, 0, 1));
		mode = Mode.FadeOut;
	}

	private void FadeOut()
	{
		if(fade != null)
		{
			if(fade.Update())
			{
				mode = Mode.FinishFadeOut;
			}
		}
	}

	private void FinishFadeOut()
	{
		// The mode stays FinishFadeOut, so scene.FinishFadeOut runs again every frame until a
		// Start method changes the mode.
		scene.FinishFadeOut();
	}

	public void StartFadeOut()
	{
		mode = Mode.FadeOutSet;
	}

	public void StartFadeIn()
	{
		mode = Mode.FadeInSet;
	}

	public class Fade
	{
		//◇変数-----------------------------------

		//スプライト
		public UISprite sprite;
		public float time;

		public Color startColor;
		public Color endColor;

		public float startTime;
		public float progressTime;

		//◇関数-----------------------------------
		public Fade(UISprite sprite, float time, Color startColor, Color endColor)
		{
			this.sprite = sprite;
			this.time = time;
			this.startColor = startColor;
			this.endColor = endColor;

			this.sprite.color = this.startColor;
			// Timing uses realtimeSinceStartup, so the fade ignores Time.timeScale.
			this.progressTime = Time.realtimeSinceStartup;
		}

		//更新
		public bool Update()
		{
			// Lerp clamps the fraction to 0..1. With time 0.5, the color is halfway at 0.25
			// seconds, and the method returns true from 0.5 seconds on.
			sprite.color = Color.Lerp(startColor, endColor, (Time.realtimeSinceStartup - progressTime) / time);

			if(time <= Time.realtimeSinceStartup - progressTime)
			{
				return true;
			}

			return false;
		}
	}
}
