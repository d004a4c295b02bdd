// Part of the stand-in for the Unity engine: animation, audio, particles, renderers, materials, textures,
// meshes and the camera. Nothing is drawn or heard; each keeps the state asked of it.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	#region animation
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2
	}

	public enum AnimationBlendMode
	{
		Blend = 0
	}

	public class AnimationClip : Object
	{
		internal List<AnimationEvent> mEvents = new List<AnimationEvent>();

		public float length { get; internal set; }

		public void AddEvent(AnimationEvent evt) { mEvents.Add(evt); }
	}

	public sealed class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
		public string stringParameter { get; set; }
	}

	public sealed class AnimationState
	{
		internal AnimationClip mClip;
		internal List<Transform> mMixing = new List<Transform>();

		public bool enabled { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public int layer { get; set; }
		public string name { get; set; }
		public AnimationBlendMode blendMode { get; set; }
		public WrapMode wrapMode { get; set; }

		public void AddMixingTransform(Transform mix) { mMixing.Add(mix); }

		internal AnimationState Copy()
		{
			AnimationState s = (AnimationState)MemberwiseClone();
			s.mMixing = new List<Transform>(mMixing);
			return s;
		}
	}

	/// <summary>Plays clips by advancing the time of their states each frame; events of a clip are sent to
	/// the object as its time passes them. A clip that does not loop stops at its end.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		internal List<AnimationState> mStates = new List<AnimationState>();
		/// <summary>The default clip.</summary>
		internal AnimationClip clip { get; set; }
		List<AnimationState> mQueued = new List<AnimationState>();

		public AnimationState this[string name] { get { return mStates.Find(s => s.name == name); } }

		public IEnumerator GetEnumerator() { return mStates.ToArray().GetEnumerator(); }

		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s == null ? null : s.mClip;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			mStates.RemoveAll(s => s.name == newName);
			mStates.Add(new AnimationState { mClip = clip, name = newName });
		}

		/// <summary>Plays the default clip, if the animation has one.</summary>
		public bool Play()
		{
			if (clip == null)
				return false;
			AnimationState s = mStates.Find(st => st.mClip == clip);
			return s != null && Play(s.name);
		}

		/// <summary>Starts the state and stops the others on its layer.</summary>
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null) {
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState s in mStates)
				if (s != state && s.layer == state.layer && s.enabled) {
					s.enabled = false;
					s.time = 0f;
				}
			state.enabled = true;
			return true;
		}

		/// <summary>
		/// The fade length is ignored here and the state simply plays at once, unlike Unity, which
		/// blends it in over fadeLength seconds while fading the other states out.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null) {
				s.enabled = false;
				s.time = 0f;
			}
		}

		public AnimationState CrossFadeQueued(string animation) { return CrossFadeQueued(animation, 0.3f); }

		/// <summary>Plays the state once the states playing on its layer have ended.</summary>
		public AnimationState CrossFadeQueued(string animation, float fadeLength)
		{
			AnimationState state = this[animation];
			if (state == null) {
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return null;
			}
			if (mStates.Exists(s => s.enabled && s.layer == state.layer))
				mQueued.Add(state);
			else
				Play(animation);
			return state;
		}

		internal static void TickAll(float deltaTime)
		{
			foreach (GameObject go in Engine.sObjects.ToArray())
				if (!go.mDestroyed && go.mActive)
					foreach (Component c in go.mComponents.ToArray())
						if (c is Animation a && a.mEnabled && !a.mDestroyed)
							a.Tick(deltaTime);
		}

		void Tick(float deltaTime)
		{
			foreach (AnimationState s in mStates.ToArray()) {
				if (!s.enabled || s.mClip == null)
					continue;
				float from = s.time, to = from + deltaTime * s.speed, length = s.mClip.length;
				bool ends = s.wrapMode != WrapMode.Loop && to >= length;
				foreach (AnimationEvent e in s.mClip.mEvents.ToArray())
					if (e.time >= from && (e.time < to || (ends && e.time <= length)))
						Engine.SendMessage(mGameObject, e.functionName, e.stringParameter, true, SendMessageOptions.RequireReceiver);
				if (s.wrapMode == WrapMode.Loop && length > 0f)
					s.time = to % length;
				else if (ends) {
					s.enabled = false;
					s.time = 0f;
				} else
					s.time = to;
			}
			foreach (AnimationState q in mQueued.ToArray())
				if (!mStates.Exists(s => s.enabled && s.layer == q.layer)) {
					mQueued.Remove(q);
					Play(q.name);
				}
		}

		internal override void AfterClone(Component source)
		{
			mStates = ((Animation)source).mStates.ConvertAll(s => s.Copy());
			mQueued = new List<AnimationState>();
		}
	}
	#endregion

	#region audio
	public class AudioClip : Object
	{
		public float length { get; internal set; }
		public int samples { get; internal set; }
	}

	/// <summary>Records what it is asked to play; a clip set playing stays playing until stopped.</summary>
	public class AudioSource : Behaviour
	{
		bool mPlaying;
		internal List<AudioClip> mOneShots = new List<AudioClip>();

		public AudioClip clip { get; set; }
		public bool isPlaying { get { return mPlaying; } }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool ignoreListenerVolume { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public float pan { get; set; }
		public float dopplerLevel { get; set; } = 1f;
		public float minDistance { get; set; } = 1f;
		public float time { get; set; }
		public int timeSamples { get; set; }
		public int priority { get; set; } = 128;

		public void Play()
		{
			mPlaying = clip != null;
			time = 0f;
			timeSamples = 0;
		}

		/// <summary>
		/// The delay is ignored here and the clip starts at once, unlike Unity, where the argument
		/// delays the start by that many samples.
		/// </summary>
		public void Play(ulong delay) { Play(); }

		public void Stop()
		{
			mPlaying = false;
			time = 0f;
			timeSamples = 0;
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (clip != null)
				mOneShots.Add(clip);
		}
	}

	/// <summary>The ear of the scene; its volume scales every source that does not ignore it.</summary>
	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public enum AudioReverbPreset
	{
		Off = 0
	}

	public class AudioReverbZone : Behaviour
	{
		public AudioReverbPreset reverbPreset { get; set; }
	}
	#endregion

	#region particles
	/// <summary>Counts the particles it is asked to emit.</summary>
	public class ParticleEmitter : Component
	{
		internal int mParticleCount;

		public bool enabled { get; set; } = true;
		public bool emit { get; set; } = true;
		public float minEmission { get; set; }
		public Vector3 worldVelocity { get; set; }

		public void ClearParticles() { mParticleCount = 0; }
		/// <summary>
		/// This stub always adds the larger of 1 and minEmission, unlike Unity's legacy emitter,
		/// which emits a count between minEmission and maxEmission.
		/// </summary>
		public void Emit() { mParticleCount += Mathf.Max(1, (int)minEmission); }
		public void Emit(int count) { mParticleCount += count; }
	}
	#endregion

	#region rendering
	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class Mesh : Object { }

	/// <summary>Keeps the colours and textures set on it by property name.</summary>
	public class Material : Object
	{
		internal Dictionary<string, object> mProperties = new Dictionary<string, object> { { "_Color", Color.white }, { "_MainTex", null } };

		public Material(Material source)
		{
			mName = source.mName;
			mProperties = new Dictionary<string, object>(source.mProperties);
		}

		internal Material() { }

		public Color color { get { return (Color)mProperties["_Color"]; } set { mProperties["_Color"] = value; } }
		public Texture mainTexture { get { return (Texture)mProperties["_MainTex"]; } set { mProperties["_MainTex"] = value; } }

		public bool HasProperty(string propertyName) { return mProperties.ContainsKey(propertyName); }
		public void SetColor(string propertyName, Color color) { mProperties[propertyName] = color; }

		internal override Object CloneAsset()
		{
			Material copy = (Material)base.CloneAsset();
			copy.mProperties = new Dictionary<string, object>(mProperties);
			return copy;
		}
	}

	public class Renderer : Component
	{
		Material[] mMaterials = new Material[0];

		public bool enabled { get; set; } = true;
		public bool useLightProbes { get; set; }
		public Transform lightProbeAnchor { get; set; }

		/// <summary>The first material, or null when the renderer has none.</summary>
		public Material material
		{
			// This stub hands back the material object itself, so a change made through it reaches
			// every renderer holding that material. Unity instead gives each renderer its own copy
			// of the material on first access.
			get { return mMaterials.Length > 0 ? mMaterials[0] : null; }
			set
			{
				if (mMaterials.Length == 0)
					mMaterials = new Material[1];
				mMaterials[0] = value;
			}
		}

		public Material[] materials
		{
			get { return (Material[])mMaterials.Clone(); }
			set { mMaterials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer { }

	/// <summary>A perspective camera looking along its transform's forward axis.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;

		/// <summary>The first enabled camera tagged MainCamera on an active object.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.sObjects)
					if (!go.mDestroyed && go.mActive && go.mTag == "MainCamera") {
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.mEnabled)
							return c;
					}
				return null;
			}
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 v = ScreenToViewportPoint(position);
			float halfHeight = Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = (float)Screen.width / Screen.height;
			Vector3 local = new Vector3((v.x * 2f - 1f) * halfHeight * aspect, (v.y * 2f - 1f) * halfHeight, 1f);
			Transform t = transform;
			return new Ray(t.position, t.rotation * local);
		}
	}
	#endregion
}
