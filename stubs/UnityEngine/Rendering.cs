// Stand-in for the Unity engine (part of the plain stand-in in stubs/UnityEngine): renderers, sprites, particles, animator and audio, which keep their state (nothing is drawn or heard).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object
	{
	}

	public class Font : Object
	{
	}

	public class Renderer : Component
	{
		[field: SerializeField]
		public int sortingOrder { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
		[field: SerializeField]
		public Sprite sprite { get; set; }
		[field: SerializeField]
		public Color color { get; set; } = Color.white;
	}

	// play state on the stepped clock: an object turning active plays a system that plays on awake, turning inactive stops it;
	// a system that does not loop plays for duration + startLifetime
	public class ParticleSystem : Component
	{
		[field: SerializeField]
		public float duration { get; set; } = 5f;
		[field: SerializeField]
		public bool loop { get; set; } = true;
		[field: SerializeField]
		public float startLifetime { get; set; } = 5f;
		[field: SerializeField]
		public bool playOnAwake { get; set; } = true;
		bool playing;
		float startedAt;
		bool wasActive;

		internal void ActiveChanged(bool active)
		{
			if (active == wasActive)
			{
				return;
			}
			wasActive = active;
			playing = false;
			if (active && playOnAwake)
			{
				Play();
			}
		}

		public bool isPlaying
		{
			get { return playing && (loop || Time.time - startedAt < duration + startLifetime); }
		}

		public float time
		{
			get
			{
				if (!playing)
				{
					return 0f;
				}
				float e = Time.time - startedAt;
				return loop ? e % duration : Math.Min(e, duration);
			}
			set
			{
				startedAt = Time.time - value;
			}
		}

		public void Play()
		{
			if (isPlaying)
			{
				return;
			}
			playing = true;
			startedAt = Time.time;
		}

		// removes the live particles (the stand-in keeps none)
		public void Clear()
		{
		}
	}

	public struct AnimatorStateInfo
	{
		public int fullPathHash { get; internal set; }
		public float normalizedTime { get; internal set; }
	}

	// records the state played and the parameters set; a state's normalized time runs one unit per second
	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		int stateHash;
		float stateNormalizedTime;
		float stateStartedAt;

		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			stateHash = stateNameHash;
			stateNormalizedTime = normalizedTime;
			stateStartedAt = Time.time;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.fullPathHash = stateHash;
			info.normalizedTime = stateNormalizedTime + Time.time - stateStartedAt;
			return info;
		}

		public void SetFloat(string name, float value)
		{
			floats[name] = value;
		}

		public float GetFloat(string name)
		{
			float v;
			return floats.TryGetValue(name, out v) ? v : 0f;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		[field: SerializeField]
		public AudioClip clip { get; set; }
	}
}
