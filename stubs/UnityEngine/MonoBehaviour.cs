// Part of the stand-in for the Unity engine: MonoBehaviour (the script lifecycle, coroutines, Invoke) and
// the things a coroutine may yield.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken;
		internal bool mStarted;
		/// <summary>OnEnable ran and OnDisable has not yet.</summary>
		internal bool mLive;

		#region lifecycle
		/// <summary>Awake the first time, then OnEnable when enabled; the object is active.</summary>
		internal void WakeAndEnable()
		{
			if (!mAwoken) {
				mAwoken = true;
				Engine.Call(this, "Awake");
			}
			if (mEnabled && !mLive && !mDestroyed && mGameObject != null && mGameObject.mActive) {
				mLive = true;
				Engine.Call(this, "OnEnable");
			}
		}

		/// <summary>OnDisable when live; coroutines stop when the object is no longer active.</summary>
		internal void Disable()
		{
			if (mLive) {
				mLive = false;
				Engine.Call(this, "OnDisable");
			}
			if (mGameObject == null || !mGameObject.mActive || mDestroyed)
				StopAllCoroutines();
		}

		internal override void OnEnabledChanged()
		{
			if (mGameObject == null || !mGameObject.mActive || !mAwoken || mDestroyed)
				return;
			if (mEnabled)
				WakeAndEnable();
			else
				Disable();
		}
		#endregion

		#region coroutines
		/// <summary>Runs the routine to its first yield now; the engine resumes it in later frames.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (mGameObject == null || !mGameObject.mActive) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(this, routine);
			Engine.sCoroutines.Add(co);
			co.Step();
			return co;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in Engine.sCoroutines)
				if (co.mOwner == this)
					co.mDone = true;
		}
		#endregion

		#region invoke
		/// <summary>Calls the named method after the given game time.</summary>
		public void Invoke(string methodName, float time)
		{
			Engine.sInvokes.Add(new Engine.Invocation { mOwner = this, mMethod = methodName, mDue = Time.sTime + time });
		}

		public void CancelInvoke()
		{
			Engine.sInvokes.RemoveAll(i => i.mOwner == this);
		}

		public bool IsInvoking(string methodName)
		{
			return Engine.sInvokes.Exists(i => i.mOwner == this && i.mMethod == methodName);
		}
		#endregion

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	/// <summary>Waits the given time in scaled game time.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;

		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}

	/// <summary>A running coroutine: a stack of routines (a yielded routine runs inside its parent) and what it waits for.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		internal bool mDone;
		object mWaitFor;
		int mWaitFrame = -1;
		double mWaitUntil = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			mOwner = owner;
			mStack.Push(routine);
		}

		/// <summary>Whether what the routine waits for is over.</summary>
		internal bool Ready
		{
			get
			{
				if (mWaitFor is Coroutine co)
					return co.mDone;
				if (mWaitFor is WWW www)
					return www.isDone;
				if (mWaitUntil >= 0)
					return Time.sTime >= mWaitUntil - 1E-6;
				return Time.sFrameCount > mWaitFrame;
			}
		}

		/// <summary>Runs the routine to its next yield.</summary>
		internal void Step()
		{
			mWaitFor = null;
			mWaitUntil = -1;
			mWaitFrame = Time.sFrameCount;
			while (!mDone) {
				if (mOwner.mDestroyed || mOwner.mGameObject == null || !mOwner.mGameObject.mActive) {
					mDone = true;
					return;
				}
				IEnumerator top = mStack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (System.Exception e) {
					Engine.LogException(e);
					mDone = true;
					return;
				}
				if (!more) {
					mStack.Pop();
					if (mStack.Count == 0)
						mDone = true;
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested) {
					mStack.Push(nested);
					continue;
				}
				if (current is WaitForSeconds wait)
					mWaitUntil = Time.sTime + wait.mSeconds;
				else if (current is Coroutine || current is WWW)
					mWaitFor = current;
				return;
			}
		}
	}
}
