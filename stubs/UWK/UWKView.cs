// Stands in for the web-view plug-in's engine side: UWKCore, UWKView, WebTexture and the view's delegate
// types. A renderer, so a plain stand-in: nothing is fetched, run or drawn. A view keeps what it was asked
// to load (an address, or HTML, which has no address) and, in the next frame, raises URLChanged with the
// address, LoadProgress and LoadFinished for each load in turn. A host moves a view to another page (a
// sign-in redirect, a checkout closing on about:blank) by calling LoadURL on it.
using System.Collections.Generic;
using UnityEngine;

public delegate void ViewCreatedDelegate(UWKView view);
public delegate void LoadFinishedDelegate(UWKView view);
public delegate void LoadProgressDelegate(int progress);
public delegate void URLChangedDelegate(UWKView view, string url);

public static class UWKCore
{
	/// <summary>Starts the web core; the stand-in has nothing to start.</summary>
	public static void Init()
	{
	}

	/// <summary>Forgets the pages' cookies; the stand-in fetches no pages, so it holds none.</summary>
	public static void ClearCookies()
	{
	}

	/// <summary>A view of the given size in pixels on a new object; ViewCreated is called in the next frame.</summary>
	public static UWKView CreateView(string name, int width, int height)
	{
		UWKView view = new GameObject(name).AddComponent<UWKView>();
		view.mWidth = width;
		view.mHeight = height;
		return view;
	}

	public static void RemoveView(UWKView view)
	{
		if (view != null)
			Object.Destroy(view.gameObject);
	}
}

public class UWKView : MonoBehaviour
{
	public ViewCreatedDelegate ViewCreated;
	public event LoadFinishedDelegate LoadFinished;
	public event LoadProgressDelegate LoadProgress;
	public event URLChangedDelegate URLChanged;

	internal int mWidth;
	internal int mHeight;
	/// <summary>The page's address; empty for HTML loaded without one.</summary>
	internal string mURL = string.Empty;
	/// <summary>The HTML shown; null for a page loaded by address.</summary>
	internal string mHTML;
	internal int mMouseX;
	internal int mMouseY;
	internal bool[] mButtons = new bool[3];
	readonly Queue<KeyValuePair<string, string>> mLoads = new Queue<KeyValuePair<string, string>>();
	readonly Texture2D mTexture = new Texture2D();

	public bool AlphaMask { get; set; }
	public bool Visible { get; set; }

	/// <summary>The texture the page is drawn into.</summary>
	public Texture2D MainTexture { get { return mTexture; } }

	void Start()
	{
		if (ViewCreated != null)
			ViewCreated(this);
	}

	void Update()
	{
		while (mLoads.Count > 0) {
			KeyValuePair<string, string> load = mLoads.Dequeue();
			mURL = load.Key;
			mHTML = load.Value;
			if (URLChanged != null)
				URLChanged(this, mURL);
			if (LoadProgress != null)
				LoadProgress(100);
			if (LoadFinished != null)
				LoadFinished(this);
		}
	}

	public void LoadURL(string url)
	{
		mLoads.Enqueue(new KeyValuePair<string, string>(url, null));
	}

	public void LoadHTML(string html)
	{
		mLoads.Enqueue(new KeyValuePair<string, string>(string.Empty, html));
	}

	/// <summary>Puts the view above the others; nothing is drawn here, so there is no order to keep.</summary>
	public void BringToFront(bool p)
	{
	}

	public void SetMousePos(int x, int y)
	{
		mMouseX = x;
		mMouseY = y;
	}

	public void OnMouseButtonDown(int x, int y, int button)
	{
		SetMousePos(x, y);
		mButtons[button] = true;
	}

	public void OnMouseButtonUp(int x, int y, int button)
	{
		SetMousePos(x, y);
		mButtons[button] = false;
	}

	/// <summary>Hands the key event to the page's script; the stand-in runs none.</summary>
	public void ProcessKeyboard(Event e)
	{
	}
}

/// <summary>Shows a page, by address, on its object.</summary>
public class WebTexture : MonoBehaviour
{
	const int kWidth = 1024;
	const int kHeight = 1024;

	public string URL;
	UWKView mView;

	public UWKView View { get { return mView; } }

	/// <summary>Makes the view, once, and loads URL. The engine calls it before the first frame; a caller may
	/// call it sooner.</summary>
	public void Start()
	{
		if (mView != null)
			return;
		mView = UWKCore.CreateView(name, kWidth, kHeight);
		if (!string.IsNullOrEmpty(URL))
			mView.LoadURL(URL);
	}
}
