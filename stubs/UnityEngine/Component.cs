// Part of the stand-in for the Unity engine: Component and Behaviour.
using System;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public class Component : Object
	{
		internal GameObject mGameObject;

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject == null ? null : mGameObject.transform; } }

		/// <summary>The name of the game object.</summary>
		public override string name
		{
			get { return mGameObject == null ? mName : mGameObject.name; }
			set { if (mGameObject == null) mName = value; else mGameObject.name = value; }
		}

		public string tag
		{
			get { return mGameObject == null ? "Untagged" : mGameObject.tag; }
			set { mGameObject.tag = value; }
		}

		#region components
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public Component GetComponent(Type type) { return mGameObject == null ? null : mGameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T GetComponentInChildren<T>() where T : Component { return mGameObject == null ? null : mGameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return mGameObject == null ? new T[0] : mGameObject.GetComponentsInChildren<T>(); }

		public T[] GetComponents<T>() where T : Component
		{
			if (mGameObject == null)
				return new T[0];
			return mGameObject.mComponents.FindAll(c => !c.mDestroyed && c is T).ConvertAll(c => (T)c).ToArray();
		}
		#endregion

		#region messages
		public void SendMessage(string methodName, object value) { Engine.SendMessage(mGameObject, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(mGameObject, methodName, value, true, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(mGameObject, methodName, null, false, options); }
		#endregion

		internal override void DestroyNow()
		{
			if (mDestroyed)
				return;
			if (this is Transform) {
				Debug.LogError("Destroying the transform component is not permitted; destroy the game object instead.");
				return;
			}
			if (this is MonoBehaviour mb) {
				mb.Disable();
				if (mb.mAwoken)
					Engine.Call(mb, "OnDestroy");
			}
			mDestroyed = true;
			if (mGameObject != null)
				mGameObject.mComponents.Remove(this);
		}

		/// <summary>Fixes engine state that a field copy shares between an original and its clone.</summary>
		internal virtual void AfterClone(Component source) { }
	}

	public class Behaviour : Component
	{
		internal bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value)
					return;
				mEnabled = value;
				OnEnabledChanged();
			}
		}

		internal virtual void OnEnabledChanged() { }
	}
}
