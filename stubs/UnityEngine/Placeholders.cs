// Stand-in for Unity's rendering, animation and audio components: placeholders that keep their state
// and draw or play nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Material(string name) { this.name = name; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; }

		/// <summary>
		/// The world box around the unit cube of the transform.
		/// </summary>
		public Bounds bounds {
			get {
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
				for (int i = 0; i < 8; i++) {
					Vector3 p = transform.TransformPoint(new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f));
					min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
					max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer { }

	public class RuntimeAnimatorController : Object { }

	public enum AnimatorUpdateMode
	{
		Normal,
		UnscaledTime
	}

	public class Animator : Behaviour
	{
		[NonSerialized] readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
		[NonSerialized] readonly Dictionary<string, int> _ints = new Dictionary<string, int>();

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public AnimatorUpdateMode updateMode { get; set; }

		public void SetBool(string name, bool value) { _bools[name] = value; }
		public void SetInteger(string name, int value) { _ints[name] = value; }
		public int GetInteger(string name) => _ints.TryGetValue(name, out int v) ? v : 0;
	}

	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip { get; set; }

		public bool Play() {
			return clip != null;
		}
	}

	public class AnimationCurve { }

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip oneShot, float volumeScale = 1) {
			// Here PlayOneShot replaces clip and volume, while Unity's leaves both unchanged.
			clip = oneShot;
			volume = volumeScale;
			isPlaying = oneShot != null;
		}
	}

	public class AudioListener : Behaviour { }
}
