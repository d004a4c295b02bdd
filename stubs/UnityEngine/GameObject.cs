// Part of the stand-in for the Unity engine: GameObject (components, activeness as Unity 3 has it, Find,
// tags, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> mComponents = new List<Component>();
		internal string mTag = "Untagged";
		internal int mLayer;
		/// <summary>The object's own flag. As in Unity 3, a parent's flag does not switch its children.</summary>
		internal bool mActive = true;
		internal bool mKeepOnLoad;

		public GameObject(string name)
		{
			mName = name;
			Attach(new Transform());
			Engine.sObjects.Add(this);
		}

		#region state
		public bool active
		{
			get { return mActive; }
			set
			{
				if (mActive == value || mDestroyed)
					return;
				mActive = value;
				if (value)
					Activate();
				else
					Deactivate();
			}
		}

		/// <summary>Sets the flag of this object and every object below it; the whole tree's flags are set
		/// before any script is woken, so a parent's Awake finds its children active, as in Unity.</summary>
		public void SetActiveRecursively(bool state)
		{
			List<GameObject> changed = new List<GameObject>();
			SetFlagRecursively(state, changed);
			foreach (GameObject go in changed)
				if (state) go.Activate(); else go.Deactivate();
		}

		void SetFlagRecursively(bool state, List<GameObject> changed)
		{
			if (!mDestroyed && mActive != state) {
				mActive = state;
				changed.Add(this);
			}
			foreach (Transform child in transform.mChildren.ToArray())
				child.mGameObject.SetFlagRecursively(state, changed);
		}

		public string tag { get { return mTag; } set { mTag = value; } }
		public int layer { get { return mLayer; } set { mLayer = value; } }
		public GameObject gameObject { get { return this; } }
		#endregion

		#region lifecycle
		/// <summary>Awake (first time) and OnEnable for the scripts, in component order.</summary>
		internal void Activate()
		{
			foreach (Component c in mComponents.ToArray())
				if (c is MonoBehaviour mb && !mb.mDestroyed && mActive)
					mb.WakeAndEnable();
		}

		internal void Deactivate()
		{
			foreach (Component c in mComponents.ToArray())
				if (c is MonoBehaviour mb && !mb.mDestroyed)
					mb.Disable();
		}

		/// <summary>Joins a component to this object without engine calls.</summary>
		internal void Attach(Component c)
		{
			c.mGameObject = this;
			c.mName = null;
			mComponents.Add(c);
		}

		internal override void DestroyNow()
		{
			if (mDestroyed)
				return;
			foreach (Component c in mComponents.ToArray())
				if (c is MonoBehaviour mb && !mb.mDestroyed)
					mb.Disable();
			foreach (Transform child in transform.mChildren.ToArray())
				child.mGameObject.DestroyNow();
			foreach (Component c in mComponents.ToArray())
				if (!(c is Transform))
					c.DestroyNow();
			Transform t = transform;
			if (t.mParent != null)
				t.mParent.mChildren.Remove(t);
			t.mParent = null;
			t.mDestroyed = true;
			Engine.sObjects.Remove(this);
			mDestroyed = true;
		}
		#endregion

		#region components
		public Transform transform { get { return (Transform)mComponents[0]; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Adds the required components first, then the component; Awake and OnEnable run at once
		/// when the object is active.</summary>
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in req.mTypes)
					if (t != null && !t.IsAbstract && GetComponent(t) == null)
						AddComponent(t);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (c is MonoBehaviour mb && mActive)
				mb.WakeAndEnable();
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in mComponents)
				if (!c.mDestroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		internal void CollectComponents<T>(List<T> into, bool includeInactive) where T : Component
		{
			if (includeInactive || mActive)
				foreach (Component c in mComponents)
					if (!c.mDestroyed && c is T tc)
						into.Add(tc);
			foreach (Transform child in transform.mChildren)
				child.mGameObject.CollectComponents(into, includeInactive);
		}

		/// <summary>The first component of the type on an active object, this one or below, depth first.</summary>
		public T GetComponentInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			CollectComponents(found, false);
			return found.Count > 0 ? found[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			CollectComponents(found, false);
			return found.ToArray();
		}
		#endregion

		#region messages
		public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, true, options); }
		#endregion

		#region find
		/// <summary>The first active object with the name.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.sObjects)
				if (!go.mDestroyed && go.mActive && go.mName == name)
					return go;
			return null;
		}

		/// <summary>An active object with the tag.</summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Engine.sObjects)
				if (!go.mDestroyed && go.mActive && go.mTag == tag)
					return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		#endregion
	}
}
