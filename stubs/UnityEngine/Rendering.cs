// Stand-in for the Unity engine (part of the plain stand-in in stubs/UnityEngine): renderers, assets, particles, animation and audio, which keep their state (no rendering, no sound).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		[field: SerializeField]
		public int width { get; set; }
		[field: SerializeField]
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D()
		{
		}

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object
	{
		[field: SerializeField]
		public Texture2D texture { get; set; }
		[field: SerializeField]
		public Rect rect { get; set; }
		[field: SerializeField]
		public Vector2 pivot { get; set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			Sprite s = new Sprite();
			s.texture = texture;
			s.rect = rect;
			s.pivot = pivot;
			return s;
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}

	public class Material : Object
	{
		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
		}

		internal Material()
		{
		}

		[field: SerializeField]
		public Shader shader { get; set; }
		[field: SerializeField]
		public Color color { get; set; } = Color.white;
		[field: SerializeField]
		public Texture mainTexture { get; set; }
	}

	public class Font : Object
	{
	}

	public class Renderer : Component
	{
		[field: SerializeField]
		public bool enabled { get; set; } = true;
		[field: SerializeField]
		public int sortingOrder { get; set; }
		[field: SerializeField]
		public string sortingLayerName { get; set; } = "Default";
		[field: SerializeField]
		public Material sharedMaterial { get; set; }

		public Material material
		{
			get { return sharedMaterial; }
			set { sharedMaterial = value; }
		}

		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class SpriteRenderer : Renderer
	{
		[field: SerializeField]
		public Sprite sprite { get; set; }
		[field: SerializeField]
		public Color color { get; set; } = Color.white;
		[field: SerializeField]
		public bool flipX { get; set; }
		[field: SerializeField]
		public bool flipY { get; set; }
	}

	// play state only; time runs with the stepped clock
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
		bool paused;
		float startedAt;
		float pausedTime;
		bool wasActive;

		// an object turning active plays a system that plays on awake; turning inactive stops it
		internal void ActiveChanged(bool active)
		{
			if (active == wasActive)
			{
				return;
			}
			wasActive = active;
			Stop();
			if (active && playOnAwake)
			{
				Play();
			}
		}

		float Elapsed
		{
			get { return paused ? pausedTime : Time.time - startedAt; }
		}

		public bool isPlaying
		{
			get { return playing && !paused && (loop || Elapsed < duration + startLifetime); }
		}

		public bool isStopped
		{
			get { return !playing || (!loop && Elapsed >= duration + startLifetime); }
		}

		public bool isPaused { get { return playing && paused; } }

		public float time
		{
			get
			{
				if (!playing)
				{
					return 0f;
				}
				float e = Elapsed;
				return loop ? e % duration : Math.Min(e, duration);
			}
			set
			{
				startedAt = Time.time - value;
				pausedTime = value;
			}
		}

		public void Play()
		{
			if (isPlaying)
			{
				return;
			}
			if (paused)
			{
				paused = false;
				startedAt = Time.time - pausedTime;
				return;
			}
			playing = true;
			startedAt = Time.time;
		}

		public void Stop()
		{
			playing = false;
			paused = false;
		}

		public void Pause()
		{
			if (playing && !paused)
			{
				pausedTime = Elapsed;
				paused = true;
			}
		}

		public void Clear()
		{
		}
	}

	public struct AnimatorStateInfo
	{
		public int fullPathHash { get; internal set; }
		public int shortNameHash { get; internal set; }
		public float normalizedTime { get; internal set; }
		public float length { get { return 1f; } }

		public bool IsName(string name)
		{
			return Animator.StringToHash(name) == fullPathHash || Animator.StringToHash(name) == shortNameHash;
		}
	}

	public class RuntimeAnimatorController : Object
	{
	}

	// records the state and parameters it was given; a state lasts 1 s of normalized time, scaled by speed
	public class Animator : Behaviour
	{
		readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		readonly Dictionary<int, int> ints = new Dictionary<int, int>();
		readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
		readonly HashSet<int> triggers = new HashSet<int>();
		int stateHash;
		float stateNormalizedTime;
		float stateStartedAt;

		[field: SerializeField]
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		[field: SerializeField]
		public float speed { get; set; } = 1f;

		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
				}
			}
			return (int)~crc;
		}

		public void Play(string stateName) { Play(StringToHash(stateName), -1, 0f); }
		public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer, 0f); }
		public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
		public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
		public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, 0f); }

		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			stateHash = stateNameHash;
			stateNormalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
			stateStartedAt = Time.time;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.fullPathHash = stateHash;
			info.shortNameHash = stateHash;
			info.normalizedTime = stateNormalizedTime + (enabled ? (Time.time - stateStartedAt) * speed : 0f);
			return info;
		}

		public void SetFloat(string name, float value) { floats[StringToHash(name)] = value; }
		public float GetFloat(string name) { float v; return floats.TryGetValue(StringToHash(name), out v) ? v : 0f; }
		public void SetInteger(string name, int value) { ints[StringToHash(name)] = value; }
		public int GetInteger(string name) { int v; return ints.TryGetValue(StringToHash(name), out v) ? v : 0; }
		public void SetBool(string name, bool value) { bools[StringToHash(name)] = value; }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(StringToHash(name), out v) && v; }
		public void SetTrigger(string name) { triggers.Add(StringToHash(name)); }
		public void ResetTrigger(string name) { triggers.Remove(StringToHash(name)); }
	}

	public class AudioClip : Object
	{
		[field: SerializeField]
		public float length { get; set; }
	}

	// play state only
	public class AudioSource : Behaviour
	{
		[field: SerializeField]
		public AudioClip clip { get; set; }
		[field: SerializeField]
		public float volume { get; set; } = 1f;
		[field: SerializeField]
		public float pitch { get; set; } = 1f;
		[field: SerializeField]
		public bool loop { get; set; }
		[field: SerializeField]
		public bool mute { get; set; }
		[field: SerializeField]
		public bool playOnAwake { get; set; } = true;
		bool playing;
		float startedAt;
		bool wasActive;

		// an object turning active plays the clip of a source that plays on awake; turning inactive stops it
		internal void ActiveChanged(bool active)
		{
			if (active == wasActive)
			{
				return;
			}
			wasActive = active;
			Stop();
			if (active && playOnAwake && (object)clip != null)
			{
				Play();
			}
		}

		// clips the stand-in has no data for have length 0 and play until stopped
		public bool isPlaying
		{
			get
			{
				if (!playing)
				{
					return false;
				}
				if (!loop && (object)clip != null && clip.length > 0f && Time.time - startedAt >= clip.length)
				{
					playing = false;
				}
				return playing;
			}
		}

		// clips handed to PlayOneShot, in order
		public readonly List<AudioClip> playedOneShots = new List<AudioClip>();

		public void Play()
		{
			playing = true;
			startedAt = Time.time;
		}

		public void Stop()
		{
			playing = false;
		}

		public void Pause()
		{
			playing = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			playedOneShots.Add(clip);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			playedOneShots.Add(clip);
		}
	}
}
