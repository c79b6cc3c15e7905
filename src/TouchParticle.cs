/*
 * Shows a touch effect for the first finger: a touch-down moves a marker to the touch point and
 * replays a scale tween and a main particle burst, and while the finger stays down, a pool of 20
 * particle systems is restarted in turn at the touch point. Start must build the pool before
 * Update uses it, and Update works only in one named level.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchParticle : MonoBehaviour
{
	private const int ParticleMax = 20;

	public Camera touchCamera;
	public GameObject activeFalse;
	public GameObject move;
	public UISprite sprite;
	public TweenScale tweenScale;
	public ParticleSystem particle;
	public ParticleSystem particleBase;

	private Vector3 touchPos;
	
	private bool touchFlag;
	private bool touchDownFlag;

	private float timer;
	private float particleChangeTime;

	private int index;

	private Touch touch;

	private List<ParticleSystem> particleList = new List<ParticleSystem>();

	// Use this for initialization
	void Start ()
	{
		ParticleSystem cloneParticle = null;

		particleList.Clear();

		particleBase.gameObject.SetActive( true );

		particleList.Add( particleBase );

		particleBase.name = "Particle_0";

		// A restart every lifetime/20 seconds cycles the pool once per lifetime: a 2 s lifetime
		// gives 0.1 s, so each system is reused one lifetime after its last restart.
		particleChangeTime = particleBase.startLifetime / ParticleMax;

		for (int i = 1; i < ParticleMax; i++ )
		{
			cloneParticle = Instantiate( particleBase );
			cloneParticle.name = "Particle_" + i;
			cloneParticle.transform.parent = particleBase.transform.parent;
			cloneParticle.transform.localPosition = particleBase.transform.localPosition;
			cloneParticle.transform.localScale = particleBase.transform.localScale;
			cloneParticle.transform.localEulerAngles = particleBase.transform.localEulerAngles;

			particleList.Add( cloneParticle );
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ( Application.loadedLevelName != "StageSelect000" )
		{
			return;
		}

		touchFlag = false;
		touchDownFlag = false;

		if ( Input.touchCount > 0 )
		{
			touch = Input.GetTouch(0);

			touchFlag = true;

			touchPos = touch.position;

			// A touch-down counts only when exactly one finger is down and its touch has just
			// begun.
			if ( ( Input.touchCount == 1 ) && ( touch.phase == TouchPhase.Began ) )
			{
				touchDownFlag = true;
			}
		}

		if ( touchFlag || touchDownFlag )
		{
			touchPos = touchCamera.ScreenToWorldPoint( touchPos );
		}
		else
		{
			// With no touch, the effect root stays visible while any particle system is playing
			// and hides once all have stopped.
			bool displayFlag = particle.isPlaying;

			for (int i = 0, j = particleList.Count; i < j; i++)
			{
				if ( particleList[i] == null )
				{
					continue;
				}

				if ( particleList[i].isPlaying )
				{
					displayFlag = true;

					break;
				}
			}

			activeFalse.SetActive( displayFlag );
		}

		if ( touchDownFlag )
		{
			move.transform.position = touchPos;

			activeFalse.SetActive( true );

			sprite.alpha = 0.75f;

			tweenScale.ResetToBeginning();
			
			tweenScale.PlayForward();

			particle.Clear();

			particle.Play();
		}

		if ( touchFlag )
		{
			// Trail bursts begin once the main burst is half through its lifetime; the timer keeps
			// its value across releases.
			if ( particle.time >= ( particle.startLifetime / 2.0f ) )
			{
				if ( particleList.Count > 0 )
				{
					timer += Time.deltaTime;

					if ( timer >= particleChangeTime )
					{
						timer = 0.0f;

						if ( ( particleList.Count > index ) && ( particleList[index] != null ) )
						{
							particleList[index].transform.position = touchPos;

							particleList[index].Clear();

							particleList[index].Play();
						}

						// Round-robin: with 20 entries, index 19 advances to 20 and wraps to 0.
						++index;

						if ( index >= particleList.Count )
						{
							index = 0;
						}
					}
				}
			}
		}
	}

	public void EndTween()
	{
		sprite.alpha = 0.0f;
	}
}
