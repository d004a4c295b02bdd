// Part of the stand-in for the Unity engine: the base Object (identity, null-on-destroy, Instantiate,
// Destroy, DontDestroyOnLoad, FindSceneObjectsOfType), ScriptableObject, attributes and exceptions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int sNextId = 1;
		internal int mInstanceId;
		internal string mName = "";
		internal bool mDestroyed;

		public Object() { mInstanceId = sNextId++; }

		public virtual string name { get { return mName; } set { mName = value; } }

		#region identity
		static bool IsNull(Object o) { return (object)o == null || o.mDestroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other)
		{
			if (other == null)
				return mDestroyed;
			return other is Object o && this == o;
		}

		public override int GetHashCode() { return mInstanceId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		#endregion

		#region instantiate
		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, position, rotation);
		}

		/// <summary>A copy of a plain object (asset); scene objects go through Cloner.</summary>
		internal virtual Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.mInstanceId = sNextId++;
			copy.mDestroyed = false;
			return copy;
		}
		#endregion

		#region destroy
		/// <summary>Removes the object at the end of the current frame, or at once outside a frame.</summary>
		public static void Destroy(Object obj)
		{
			if (IsNull(obj))
				return;
			Engine.Destroy(obj);
		}

		public static void DestroyObject(Object obj) { Destroy(obj); }

		/// <summary>The object's whole hierarchy survives Application.LoadLevel.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			if (target is GameObject go)
				go.mKeepOnLoad = true;
			else if (target is Component c && c.mGameObject != null)
				c.mGameObject.mKeepOnLoad = true;
		}

		/// <summary>Ends the object now; the engine's part of Destroy.</summary>
		internal virtual void DestroyNow() { mDestroyed = true; }
		#endregion

		/// <summary>Every live scene object (game objects or components) of the type, active or not,
		/// in an array of that type.</summary>
		public static Object[] FindSceneObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.sObjects.ToArray()) {
				if (go.mDestroyed)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.mComponents)
					if (!c.mDestroyed && type.IsInstanceOfType(c))
						found.Add(c);
			}
			Type elementType = typeof(Object).IsAssignableFrom(type) ? type : typeof(Object);
			Array result = Array.CreateInstance(elementType, found.Count);
			for (int i = 0; i < found.Count; i++)
				result.SetValue(found[i], i);
			return (Object[])result;
		}
	}

	/// <summary>Data objects that live outside the scene.</summary>
	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			Engine.Call(so, "Awake");
			Engine.Call(so, "OnEnable");
			return so;
		}
	}

	public class MissingReferenceException : SystemException
	{
		public MissingReferenceException(string message) : base(message) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		/// <summary>
		/// The menu name is dropped here, while Unity uses it to place the script in the editor's
		/// Add Component menu.
		/// </summary>
		public AddComponentMenu(string menuName) { }
	}

	/// <summary>AddComponent adds the named components first when the object lacks them.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type[] mTypes;

		public RequireComponent(Type requiredComponent) { mTypes = new Type[] { requiredComponent }; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { mTypes = new Type[] { requiredComponent, requiredComponent2 }; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { mTypes = new Type[] { requiredComponent, requiredComponent2, requiredComponent3 }; }
	}

	/// <summary>
	/// Copies a game object hierarchy as Instantiate does: every game object and component, with the
	/// serialized fields of scripts (public or [SerializeField]) copied and references that point into
	/// the copied hierarchy redirected to the copies.
	/// </summary>
	static class Cloner
	{
		public static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if ((object)original == null || original.mDestroyed)
				throw new ArgumentException("The thing you want to instantiate is null.");
			GameObject rootSource = original as GameObject ?? (original as Component)?.mGameObject;
			if (rootSource == null) {
				Object copy = original.CloneAsset();
				copy.mName = original.mName + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> made = new List<GameObject>();
			GameObject root = CloneObject(rootSource, null, map, made);
			root.mName = rootSource.mName + "(Clone)";
			if (position.HasValue)
				root.transform.position = position.Value;
			if (rotation.HasValue)
				root.transform.rotation = rotation.Value;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
			foreach (GameObject go in made)
				if (go.mActive)
					go.Activate();
			return map[original];
		}

		static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
		{
			GameObject go = new GameObject(source.mName);
			made.Add(go);
			go.mTag = source.mTag;
			go.mLayer = source.mLayer;
			go.mActive = source.mActive;
			map[source] = go;
			Transform st = source.transform, t = go.transform;
			map[st] = t;
			t.mLocalPosition = st.mLocalPosition;
			t.mLocalRotation = st.mLocalRotation;
			t.mLocalScale = st.mLocalScale;
			if (parent != null)
				t.SetParentRaw(parent);
			foreach (Component c in source.mComponents.ToArray()) {
				if (c is Transform || c.mDestroyed)
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.mChildren.ToArray())
				CloneObject(child.mGameObject, t, map, made);
			return go;
		}

		static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
		{
			bool script = source is MonoBehaviour;
			for (Type t = source.GetType(); t != typeof(Component) && t != null; t = t.BaseType) {
				if (script && t == typeof(MonoBehaviour))
					break;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (script && !IsSerialized(f))
						continue;
					if (!script && f.FieldType.IsSubclassOf(typeof(Delegate)))
						continue;
					object value;
					if (TryCopy(f.GetValue(source), f.FieldType, map, script, 0, out value))
						f.SetValue(target, value);
				}
			}
			if (script)
				((Behaviour)target).mEnabled = ((Behaviour)source).mEnabled;
			target.AfterClone(source);
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
				return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, bool script, int depth, out object copy)
		{
			copy = value;
			if (value == null)
				return !script || IsSerializable(type);
			if (value is Object o) {
				Object mapped;
				if (map.TryGetValue(o, out mapped))
					copy = mapped;
				return true;
			}
			if (value is string || type.IsPrimitive || type.IsEnum)
				return true;
			if (value is Array array) {
				if (array.Rank != 1 || (script && !IsSerializable(type.GetElementType())))
					return false;
				Array a = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) {
					object item;
					if (TryCopy(array.GetValue(i), array.GetType().GetElementType(), map, script, depth + 1, out item))
						a.SetValue(item, i);
				}
				copy = a;
				return true;
			}
			Type vt = value.GetType();
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>)) {
				Type item = vt.GetGenericArguments()[0];
				if (script && !IsSerializable(item))
					return false;
				IList list = (IList)Activator.CreateInstance(vt);
				foreach (object v in (IList)value) {
					object c;
					list.Add(TryCopy(v, item, map, script, depth + 1, out c) ? c : null);
				}
				copy = list;
				return true;
			}
			if (!script)
				return true;
			if (!IsSerializable(vt) || depth > 7)
				return false;
			if (vt.IsValueType && vt.Namespace == "UnityEngine")
				return true;
			object made;
			try {
				made = Activator.CreateInstance(vt, true);
			} catch (MissingMethodException) {
				made = RuntimeHelpers.GetUninitializedObject(vt);
			}
			for (Type t = vt; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!IsSerialized(f))
						continue;
					object v;
					if (TryCopy(f.GetValue(value), f.FieldType, map, script, depth + 1, out v))
						f.SetValue(made, v);
				}
			copy = made;
			return true;
		}

		static bool IsSerializable(Type t)
		{
			if (t == typeof(string) || t.IsPrimitive || t.IsEnum || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializable(t.GetGenericArguments()[0]);
			if (t.IsValueType && t.Namespace == "UnityEngine")
				return true;
			return !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType;
		}
	}
}
