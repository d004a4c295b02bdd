// Part of the stand-in for the Unity engine: Time, Input (keys, mouse, touches held by the host), Event,
// Screen and QualitySettings.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Game time, driven by the frames the host runs (never the wall clock).</summary>
	public static class Time
	{
		internal static double sTime;
		internal static double sFixedTime;
		internal static double sRealtime;
		internal static double sLevelLoadTime;
		internal static int sFrameCount;
		internal static bool sInFixed;
		static float sDeltaTime;
		static float sTimeScale = 1f;
		static float sFixedDeltaTime = 0.02f;

		internal static void Advance(float unscaledDelta)
		{
			sFrameCount++;
			sDeltaTime = unscaledDelta * sTimeScale;
			sTime += sDeltaTime;
			sRealtime += unscaledDelta;
		}

		/// <summary>The scaled length of this frame; inside FixedUpdate, the fixed step.</summary>
		public static float deltaTime { get { return sInFixed ? sFixedDeltaTime : sDeltaTime; } }
		public static float time { get { return (float)sTime; } }
		public static float timeScale { get { return sTimeScale; } set { sTimeScale = value < 0f ? 0f : value; } }
		public static float fixedDeltaTime { get { return sFixedDeltaTime; } set { sFixedDeltaTime = value; } }
		public static float realtimeSinceStartup { get { return (float)sRealtime; } }
		public static float timeSinceLevelLoad { get { return (float)(sTime - sLevelLoadTime); } }
		public static int frameCount { get { return sFrameCount; } }
	}

	public enum KeyCode
	{
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		A = 97,
		D = 100,
		P = 112,
		S = 115,
		T = 116,
		V = 118,
		W = 119,
		Keypad7 = 263,
		KeypadEnter = 271,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		F1 = 282,
		RightControl = 305,
		LeftControl = 306
	}

	public enum TouchPhase
	{
		Began = 0,
		Ended = 3
	}

	public struct Touch
	{
		Vector2 mPosition;
		TouchPhase mPhase;

		public Touch(Vector2 position, TouchPhase phase) { mPosition = position; mPhase = phase; }

		public Vector2 position { get { return mPosition; } }
		public TouchPhase phase { get { return mPhase; } }
	}

	/// <summary>Input as the host holds it; a key is "down" in the first frame it is held; a mouse button is
	/// "up" in the first frame after it is released.</summary>
	public static class Input
	{
		static HashSet<KeyCode> sHeld = new HashSet<KeyCode>(), sLastHeld = new HashSet<KeyCode>();
		static HashSet<KeyCode> sDown = new HashSet<KeyCode>();
		static bool[] sMouseHeld = new bool[3], sMouseLast = new bool[3], sMouseDown = new bool[3], sMouseUp = new bool[3];
		static Vector3 sMousePosition;
		internal static Touch[] sTouches = new Touch[0];
		static bool sReset;

		internal static void Hold(KeyCode key, bool held)
		{
			if (held)
				sHeld.Add(key);
			else
				sHeld.Remove(key);
		}

		internal static void HoldMouse(int button, bool held, Vector3 position)
		{
			sMouseHeld[button] = held;
			sMousePosition = position;
		}

		/// <summary>Works out what went down and up since the last frame.</summary>
		internal static void NextFrame()
		{
			sReset = false;
			sDown = new HashSet<KeyCode>(sHeld);
			sDown.ExceptWith(sLastHeld);
			sLastHeld = new HashSet<KeyCode>(sHeld);
			for (int i = 0; i < 3; i++) {
				sMouseDown[i] = sMouseHeld[i] && !sMouseLast[i];
				sMouseUp[i] = !sMouseHeld[i] && sMouseLast[i];
				sMouseLast[i] = sMouseHeld[i];
			}
		}

		public static bool GetKey(KeyCode key) { return !sReset && sHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return !sReset && sDown.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return !sReset && sMouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return !sReset && sMouseUp[button]; }

		public static bool anyKey { get { return !sReset && (sHeld.Count > 0 || sMouseHeld[0] || sMouseHeld[1] || sMouseHeld[2]); } }
		public static bool anyKeyDown { get { return !sReset && (sDown.Count > 0 || sMouseDown[0] || sMouseDown[1] || sMouseDown[2]); } }
		public static Vector3 mousePosition { get { return sMousePosition; } }
		public static int touchCount { get { return sTouches.Length; } }
		public static Touch[] touches { get { return (Touch[])sTouches.Clone(); } }

		/// <summary>No axes are set up here (the mouse wheel never turns), so every axis reads 0.</summary>
		public static float GetAxis(string axisName) { return 0f; }

		/// <summary>Clears all input for the rest of this frame.</summary>
		public static void ResetInputAxes() { sReset = true; }
	}

	/// <summary>The GUI event being handled; the stand-in draws no GUI, so none is current unless set.</summary>
	public sealed class Event
	{
		public static Event current { get; set; }
	}

	public struct Resolution
	{
		int mWidth;
		int mHeight;

		public int width { get { return mWidth; } set { mWidth = value; } }
		public int height { get { return mHeight; } set { mHeight = value; } }
	}

	/// <summary>A display that keeps the settings asked of it.</summary>
	public static class Screen
	{
		static Resolution[] sResolutions = {
			Make(800, 600), Make(1024, 768), Make(1280, 720), Make(1280, 1024), Make(1600, 900), Make(1920, 1080)
		};
		static Resolution sCurrent = Make(1024, 768);

		static Resolution Make(int w, int h) { Resolution r = new Resolution(); r.width = w; r.height = h; return r; }

		public static int width { get { return sCurrent.width; } }
		internal static int height { get { return sCurrent.height; } }
		public static bool fullScreen { get; set; }
		public static bool showCursor { get; set; } = true;
		public static Resolution currentResolution { get { return sCurrent; } }
		public static Resolution[] resolutions { get { return (Resolution[])sResolutions.Clone(); } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			sCurrent = Make(width, height);
			fullScreen = fullscreen;
		}
	}

	public static class QualitySettings
	{
		static string[] sNames = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };

		public static string[] names { get { return (string[])sNames.Clone(); } }
		internal static int sLevel = 3;

		public static int vSyncCount { get; set; } = 1;

		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
		{
			sLevel = Mathf.Clamp(index, 0, sNames.Length - 1);
		}
	}
}
