// Stands in for Unity's built-in components and assets (renderers, camera, audio, animation, physics, particles,
// textures, clips, materials): they hold their values and keep the little state the scripts read back, with no
// rendering, sound or physics simulation behind them. Only what the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }
	public enum PlayMode { StopSameLayer, StopAll }
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class Texture : Object {
		/// <summary>
		/// Every texture reports 256 by 256 unless a script sets these fields; Unity reports the
		/// real image size.
		/// </summary>
		public int width = 256, height = 256;
	}
	public class Texture2D : Texture { }
	public class MovieTexture : Texture {
		public bool isPlaying;
		public void Play() { isPlaying = true; }
	}
	public class Font : Object { }
	public class AudioClip : Object {
		public float length = 1;
	}
	public class AnimationClip : Object {
		public float length = 1;
	}
	public class PhysicMaterial : Object {
		public float dynamicFriction = 0.6f, staticFriction = 0.6f;
	}
	public class Material : Object {
		public Color color = Color.white;
		public int renderQueue = 2000;
	}

	public class Renderer : Component {
		internal bool seen;
		public bool enabled = true;
		Material _material;
		public Material material {
			get { if (_material == null) _material = new Material(); return _material; }
			set { _material = value; }
		}
		internal override void OnCopied() {
			seen = false;
			if (_material != null) _material = new Material { name = _material.name, color = _material.color, renderQueue = _material.renderQueue };
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }

	public class ParticleEmitter : Component {
		public bool emit;
		public int particleCount;
		/// <summary>
		/// Only counts the call in particleCount; Unity's legacy emitter spawns particles, and none
		/// exist here.
		/// </summary>
		public void Emit() { particleCount++; }
	}

	public class Camera : Behaviour {
		public bool orthographic;
		public int cullingMask = -1;
		public float fov = 60;
		public float nearClipPlane = 0.3f;
		public float aspect { get { return Screen.width / (float)Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }

		float halfHeight(float depth) { return depth * (float)Math.Tan(fov * Math.PI / 360); }
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float h = halfHeight(p.z);
			Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * h * aspect, (p.y / Screen.height * 2 - 1) * h, p.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = halfHeight(local.z);
			if (h == 0) return new Vector3(0, 0, local.z);
			return new Vector3((local.x / (h * aspect) + 1) / 2 * Screen.width, (local.y / h + 1) / 2 * Screen.height, local.z);
		}
	}

	public class AudioSource : Behaviour {
		AudioClip _clip;
		bool playing;
		double playedAt;
		public float volume = 1, pitch = 1, maxDistance = 500;
		public bool loop, mute, playOnAwake = true;
		public AudioRolloffMode rolloffMode;

		// As in the engine, giving a playing source another clip stops it.
		public AudioClip clip {
			get { return _clip; }
			set { if (value != _clip) playing = false; _clip = value; }
		}
		public bool isPlaying { get { return playing && _clip != null && (loop || Engine.time - playedAt < _clip.length); } }
		public void Play() { playing = true; playedAt = Engine.time; }
		public void Stop() { playing = false; }
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which plays the clip once over whatever is
		/// already playing.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
	}

	public class AnimationState {
		public string name;
		public bool enabled;
		public float length = 1, speed = 1;
		public int layer;
		public WrapMode wrapMode;
		public static implicit operator bool(AnimationState s) { return s != null; }
	}

	public class Animation : Behaviour {
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState playing;
		double playedAt;
		public WrapMode wrapMode;

		// A clip named for the first time is a blank placeholder one second long.
		public AnimationState this[string name] {
			get {
				AnimationState s;
				// Unity's indexer gives null for an unknown name; here a state is created and
				// kept.
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}
		public void AddClip(AnimationClip clip, string newName) { this[newName].length = clip != null ? clip.length : 1; }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		// The clip starts and stops the others on its layer (or all); the last one started is the one `playing`.
		public bool Play(string animation, PlayMode mode) {
			AnimationState clip = this[animation];
			foreach (AnimationState other in states.Values) if (mode == PlayMode.StopAll || other.layer == clip.layer) other.enabled = false;
			clip.enabled = true;
			playing = clip;
			playedAt = Engine.time;
			// Always returns true, even for a name never added; Unity returns false when there is
			// no such animation.
			return true;
		}
		public void CrossFade(string animation) { CrossFade(animation, 0.3f, PlayMode.StopSameLayer); }
		public void CrossFade(string animation, float fadeLength) { CrossFade(animation, fadeLength, PlayMode.StopSameLayer); }
		/// <summary>
		/// No blending here: the clip starts at once unless it is already the one playing, where
		/// Unity fades over fadeLength.
		/// </summary>
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { if (playing != this[animation] || !isPlaying) Play(animation, mode); }
		public void Stop() {
			foreach (AnimationState s in states.Values) s.enabled = false;
			playing = null;
		}
		public bool isPlaying {
			get {
				if (playing == null) return false;
				WrapMode mode = playing.wrapMode == WrapMode.Default ? wrapMode : playing.wrapMode;
				if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) return true;
				return Engine.time - playedAt < playing.length / Math.Abs(playing.speed == 0 ? 1 : playing.speed);
			}
		}
		internal override void OnCopied() {
			Dictionary<string, AnimationState> copy = new Dictionary<string, AnimationState>();
			foreach (KeyValuePair<string, AnimationState> s in states)
				copy[s.Key] = new AnimationState { name = s.Key, length = s.Value.length, speed = s.Value.speed, layer = s.Value.layer, wrapMode = s.Value.wrapMode };
			states = copy;
			playing = null;
		}
	}

	public class Collider : Component {
		public bool isTrigger;
		PhysicMaterial _material;
		public PhysicMaterial material {
			get { if (_material == null) _material = new PhysicMaterial(); return _material; }
			set { _material = value; }
		}
	}
	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
	}
	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}
	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic;
	}
	public class ConstantForce : Component {
		public Vector3 relativeForce;
	}
}
