// Stand-in for the Unity engine (not the engine itself): sound, animation, particles, lights,
// renderers, materials, textures, fonts and cameras keep the values set on them; animations advance
// and send their clips' events; a playing AudioSource prints its clip's name. Nothing is drawn or heard.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class AudioClip : Object {
		public float length = 1f;
		/// <summary>
		/// Unity's AudioClip has no public constructor: clips come from assets or from
		/// AudioClip.Create. Here any code can build one from a name and a length.
		/// </summary>
		public AudioClip(string name, float length) { objectName = name; this.length = length; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public bool isPlaying { get; private set; }
		public void Play() {
			isPlaying = true;
			if (!mute) Engine.Output.WriteLine("[sound] " + (clip != null ? clip.name : name));
		}
		public void Stop() { isPlaying = false; }
	}

	public enum WrapMode { Default, Loop }

	public sealed class AnimationEvent {
		public string functionName;
		public float time;
		public int intParameter;
	}

	public class AnimationClip : Object {
		public float length = 1f;
		public WrapMode wrapMode;
		internal List<AnimationEvent> events = new List<AnimationEvent>();
		public AnimationClip(string name, float length) { objectName = name; this.length = length; }
		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	public class AnimationState {
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
		public bool enabled;
		public WrapMode wrapMode;
		internal float firedTo = -1f;
	}

	public class Animation : Behaviour, IEnumerable {
		AnimationClip defaultClip;
		List<AnimationState> states = new List<AnimationState>();
		bool begun;
		public bool playAutomatically = true;

		public AnimationClip clip {
			get { return defaultClip; }
			set { defaultClip = value; if (value != null && this[value.name] == null) AddClip(value, value.name); }
		}
		public void AddClip(AnimationClip clip, string newName) {
			states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode });
		}
		public int GetClipCount() { return states.Count; }
		// A copy has the same clips in states of its own, and plays automatically again.
		internal void CopyClips(Animation source) {
			states = new List<AnimationState>();
			begun = false;
			foreach (AnimationState s in source.states) AddClip(s.clip, s.name);
		}
		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }
		public bool Play() { return defaultClip != null && Play(defaultClip.name); }
		public bool Play(string name) {
			AnimationState state = this[name];
			if (state == null) {
				Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState s in states) if (s != state) s.enabled = false;
			state.enabled = true;
			state.time = 0f;
			state.firedTo = -1f;
			return true;
		}
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; } }

		internal void Begin() {
			if (begun) return;
			begun = true;
			if (playAutomatically && defaultClip != null) Play();
		}

		// Moves the playing states on by dt times their speed, sends the events passed over, and
		// stops a state at its clip's end unless it loops.
		internal void Advance(float dt) {
			foreach (AnimationState s in states.ToArray()) {
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				Fire(s, s.firedTo);
				if (s.time >= s.clip.length && s.clip.length > 0) {
					if (s.wrapMode == WrapMode.Loop) { s.time -= s.clip.length; Fire(s, -1f); }
					else { s.enabled = false; s.time = 0f; }
				}
				s.firedTo = s.time;
			}
		}

		// Sends each event of the state's clip whose time lies after from and up to the state's time,
		// with its number for a receiver that takes one.
		void Fire(AnimationState s, float from) {
			foreach (AnimationEvent e in s.clip.events.ToArray()) {
				if (e.time > from && e.time <= s.time && s.enabled && !destroyed) Engine.SendMessage(gameObject, e.functionName, e.intParameter);
			}
		}
	}

	public class ParticleSystem : Component {
		public float startSize = 1f;
		public float startSpeed = 1f;
		public bool enableEmission = true;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	/// <summary>
	/// This stub's Light has no members of its own. Unity's Light adds intensity, color, range and
	/// the other lighting settings.
	/// </summary>
	public class Light : Behaviour {
	}

	public class Texture : Object {
		public int width, height;
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(string name, int width, int height) : this(width, height) { objectName = name; }
	}

	public class Font : Object {
		public Font(string name) { objectName = name; }
	}

	public class Material : Object {
		public Color color = Color.white;
		public Texture mainTexture;
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Material(string name) { objectName = name; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
	}

	public class Renderer : Component {
		public bool enabled = true;
		Material[] mats = new Material[] { new Material("Default-Diffuse") };
		/// <summary>
		/// This getter hands back the renderer's own material, shared with anything else that holds
		/// it. Unity instead copies the shared material for this renderer the first time material
		/// is read.
		/// </summary>
		public Material material { get { return mats[0]; } set { mats[0] = value; } }
		public Material[] materials { get { return mats; } set { mats = value; } }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Camera : Behaviour {
		public int cullingMask = -1;
		public float nearClipPlane = 0.3f;
		public static Camera main {
			get {
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				// This finds the camera on the object tagged MainCamera whether or not that camera
				// is enabled. Unity's Camera.main returns only an enabled camera with that tag.
				return go != null ? go.camera : null;
			}
		}
	}
}
