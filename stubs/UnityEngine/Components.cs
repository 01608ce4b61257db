// Stand-in for the Unity engine (not Unity itself): camera, animation, audio and particle
// components that hold their state and play nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's camera, animation, audio and particle components: they keep their state and
	/// Animation times a clip against Time.time, but nothing is drawn, heard or emitted.
	/// </summary>
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		/// <summary>
		/// With no enabled camera tagged MainCamera, this stub falls back to any enabled camera,
		/// unlike Unity, which gives null.
		/// </summary>
		public static Camera main { get { return allCameras.FirstOrDefault(c => c.tag == "MainCamera") ?? allCameras.FirstOrDefault(); } }
		public static Camera mainCamera { get { return main; } }
		public static Camera[] allCameras { get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToArray(); } }
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float f = Screen.height * 0.5f / (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			if (Math.Abs(local.z) < 1e-4f) local.z = 1e-4f;
			return new Vector3(Screen.width * 0.5f + local.x * f / local.z, Screen.height * 0.5f + local.y * f / local.z, local.z);
		}
	}

	public class AnimationClip : Object { public float length = 1f; }

	public class AnimationState
	{
		public string name;
		public float length = 1f, speed = 1f, time;
		public int layer;
		public WrapMode wrapMode;
	}

	/// Keeps which named clip plays and for how long; a clip not set to loop ends after its length.
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;
		float started;

		public void AddClip(string name, float length) { states[name] = new AnimationState { name = name, length = length }; }
		public AnimationState this[string name] { get { AnimationState s; states.TryGetValue(name, out s); return s; } }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		public bool Play(string name, PlayMode mode)
		{
			if (!states.ContainsKey(name)) return false;
			playing = name;
			started = Time.time;
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fade) { Play(name); }
		public void Blend(string name, float weight, float fade) { }
		public void Rewind(string name) { if (playing == name) started = Time.time; }
		public void Stop() { playing = null; }
		public void SyncLayer(int layer) { }
		public bool IsPlaying(string name)
		{
			if (playing != name) return false;
			AnimationState s = states[name];
			bool loops = s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong || s.wrapMode == WrapMode.ClampForever;
			return loops || Time.time - started < s.length / Math.Max(Math.Abs(s.speed), 1e-3f);
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		bool playing;
		/// <summary>
		/// This stays true until Stop, unlike Unity, where a clip that does not loop stops playing
		/// at its end.
		/// </summary>
		public bool isPlaying { get { return playing && clip != null; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public class ParticleSystem : Component
	{
		public float startLifetime = 1f;
		bool playing;
		public bool isPlaying { get { return playing; } }
		public bool IsAlive() { return playing; }
		public void Play() { playing = true; }
		public void Play(bool withChildren) { playing = true; }
		public void Stop(bool withChildren) { playing = false; }
	}

	public class ParticleEmitter : Component { public bool emit = true; }

	public class Renderer : Component { public bool enabled = true; }

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public Vector3 destination;
	}
}
