// Part of the stand-in for the Unity engine: the frame loop and the engine's calls into scripts, plus the
// host API (RunFrame, HoldKey, HoldMouse, SetTouches) that hosts use in place of the engine's player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> sObjects = new List<GameObject>();
		internal static List<Coroutine> sCoroutines = new List<Coroutine>();
		internal static List<Invocation> sInvokes = new List<Invocation>();
		static List<Object> sPendingDestroy = new List<Object>();
		internal static bool sInFrame;

		internal class Invocation
		{
			internal MonoBehaviour mOwner;
			internal string mMethod;
			internal double mDue;
		}

		#region host API
		/// <summary>Runs one frame: Start for new scripts, FixedUpdate as often as fixed time allows,
		/// Update, Invoke timers, coroutines, animation, LateUpdate, then destroys and a level load.</summary>
		public static void RunFrame(float deltaTime)
		{
			sInFrame = true;
			try {
				Input.NextFrame();
				Time.Advance(deltaTime);
				RunStarts();
				while (Time.sFixedTime + Time.fixedDeltaTime <= Time.sTime + 1E-6 && Time.fixedDeltaTime > 0f) {
					Time.sFixedTime += Time.fixedDeltaTime;
					Time.sInFixed = true;
					CallAll("FixedUpdate");
					Time.sInFixed = false;
				}
				RunStarts();
				CallAll("Update");
				RunInvokes();
				RunCoroutines();
				Animation.TickAll(Time.deltaTime);
				CallAll("LateUpdate");
				DestroyPending();
			} finally {
				Time.sInFixed = false;
				sInFrame = false;
			}
			Application.CompleteLoad();
		}

		/// <summary>Holds or releases a key for the frames that follow.</summary>
		public static void HoldKey(KeyCode key, bool held) { Input.Hold(key, held); }

		/// <summary>Holds or releases a mouse button (0 left, 1 right, 2 middle) and moves the mouse.</summary>
		public static void HoldMouse(int button, bool held, Vector3 position) { Input.HoldMouse(button, held, position); }

		/// <summary>The touches reported for the frames that follow.</summary>
		public static void SetTouches(params Touch[] touches) { Input.sTouches = touches ?? new Touch[0]; }
		#endregion

		#region frame phases
		static IEnumerable<MonoBehaviour> Scripts()
		{
			foreach (GameObject go in sObjects.ToArray()) {
				if (go.mDestroyed || !go.mActive)
					continue;
				foreach (Component c in go.mComponents.ToArray())
					if (c is MonoBehaviour mb)
						yield return mb;
			}
		}

		/// <summary>Start, once, for every live script that has not started.</summary>
		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++) {
				bool any = false;
				foreach (MonoBehaviour mb in Scripts()) {
					if (mb.mStarted || !mb.mLive || mb.mDestroyed || !mb.mGameObject.mActive)
						continue;
					mb.mStarted = true;
					any = true;
					Call(mb, "Start");
				}
				if (!any)
					return;
			}
		}

		static void CallAll(string method)
		{
			foreach (MonoBehaviour mb in Scripts())
				if (mb.mStarted && mb.mLive && !mb.mDestroyed && mb.mGameObject.mActive && FindMethod(mb.GetType(), method) != null)
					Call(mb, method);
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in sInvokes.ToArray()) {
				if (inv.mDue > Time.sTime + 1E-6 || !sInvokes.Contains(inv))
					continue;
				sInvokes.Remove(inv);
				if (inv.mOwner.mDestroyed)
					continue;
				if (FindMethod(inv.mOwner.GetType(), inv.mMethod) == null)
					Debug.LogError("Trying to Invoke method: " + inv.mOwner.GetType().Name + "." + inv.mMethod + " couldn't be called.");
				else
					Call(inv.mOwner, inv.mMethod);
			}
			sInvokes.RemoveAll(i => i.mOwner.mDestroyed);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in sCoroutines.ToArray()) {
				if (co.mDone)
					continue;
				MonoBehaviour owner = co.mOwner;
				if (owner.mDestroyed || owner.mGameObject == null || !owner.mGameObject.mActive) {
					co.mDone = true;
					continue;
				}
				if (co.Ready)
					co.Step();
			}
			sCoroutines.RemoveAll(c => c.mDone);
		}
		#endregion

		#region destroy
		internal static void Destroy(Object obj)
		{
			if (sInFrame) {
				if (!sPendingDestroy.Contains(obj))
					sPendingDestroy.Add(obj);
			} else
				obj.DestroyNow();
		}

		static void DestroyPending()
		{
			while (sPendingDestroy.Count > 0) {
				Object obj = sPendingDestroy[0];
				sPendingDestroy.RemoveAt(0);
				obj.DestroyNow();
			}
		}

		/// <summary>Ends every root object not kept by DontDestroyOnLoad, as a level load does.</summary>
		internal static void ClearScene()
		{
			foreach (GameObject go in sObjects.ToArray())
				if (!go.mDestroyed && go.transform.mParent == null && !Kept(go))
					go.DestroyNow();
		}

		static bool Kept(GameObject go)
		{
			if (go.mKeepOnLoad)
				return true;
			foreach (Transform child in go.transform.mChildren)
				if (Kept(child.mGameObject))
					return true;
			return false;
		}
		#endregion

		#region calls by name
		static Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();
		static Dictionary<(Type, string), MethodInfo[]> sReceivers = new Dictionary<(Type, string), MethodInfo[]>();
		const BindingFlags kFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>The script's parameterless method with the name, of any access, in its class or a base.</summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			MethodInfo m;
			if (sMethods.TryGetValue((type, name), out m))
				return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object) && m == null; t = t.BaseType)
				m = t.GetMethod(name, kFlags, null, Type.EmptyTypes, null);
			sMethods[(type, name)] = m;
			return m;
		}

		/// <summary>Calls the parameterless method when the object has it; a routine it returns runs as a coroutine.</summary>
		internal static void Call(Object target, string name)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m != null)
				Invoke(target, m, null);
		}

		static void Invoke(Object target, MethodInfo m, object[] args)
		{
			try {
				object result = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
				if (result is IEnumerator routine && target is MonoBehaviour mb)
					mb.StartCoroutine(routine);
			} catch (Exception e) {
				LogException(e);
			}
		}

		internal static void LogException(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		static MethodInfo[] Receivers(Type type, string name)
		{
			MethodInfo[] found;
			if (sReceivers.TryGetValue((type, name), out found))
				return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(kFlags))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
						list.Add(m);
			return sReceivers[(type, name)] = list.ToArray();
		}

		/// <summary>Calls the named method on every script of an active object; with a value, a method taking
		/// one parameter gets it (a method taking none is called too).</summary>
		internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (go != null && !go.mDestroyed && go.mActive)
				foreach (Component c in go.mComponents.ToArray()) {
					if (!(c is MonoBehaviour) || c.mDestroyed)
						continue;
					MethodInfo[] ms = Receivers(c.GetType(), name);
					if (ms.Length == 0)
						continue;
					received = true;
					MethodInfo withArg = null, noArg = null;
					foreach (MethodInfo m in ms) {
						ParameterInfo[] ps = m.GetParameters();
						if (ps.Length == 0) {
							if (noArg == null)
								noArg = m;
						} else if (withArg == null && hasValue && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
							withArg = m;
					}
					if (withArg != null)
						Invoke(c, withArg, new object[] { value });
					else if (noArg != null)
						Invoke(c, noArg, null);
					else
						Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + ": the parameter does not match.");
				}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
		#endregion
	}
}
