/*
 * Shows an embedded web view on a UI texture and feeds it mouse and keyboard input. The first
 * instance per TagType becomes that type's static singleton, creates a UWKView sized from its
 * scale, and copies the view's texture into the UITexture's material each Update. Pointer input is
 * raycast against its MeshCollider and turned into view pixel positions. The static loaders route
 * to that instance and throw when none exists, and Show switches the texture, collider, view and
 * Update on or off together.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
[RequireComponent(typeof(MeshCollider))]
public abstract class WebBrowser<TagType> : DialogPanelWithFadeout
{
    public delegate void Delegate();

    [SerializeField]
    Camera UICamera;

    [SerializeField]
    bool mAlphaMask;

    /// <summary>
    /// Being static in a generic class, each TagType has its own instance.
    /// </summary>
    protected static WebBrowser<TagType> singleton = null;
    UITexture texture;
    Material material;
    protected UWKView view;
    protected Delegate end;

#region Static Methods
    public static void Load_URL(string pURL,
                                WebBrowser<TagType>.Delegate pStart = null,
                                WebBrowser<TagType>.Delegate pEnd = null)
    {
        if(singleton == null)
            throw new System.NullReferenceException("There is no object with a WebBrowser attached.");

        singleton.LoadURL(pURL, pStart, pEnd);
    }

    public static void Load_HTML(string pDirectory,
                                 WebBrowser<TagType>.Delegate pStart = null,
                                 WebBrowser<TagType>.Delegate pEnd = null)
    {
        if(singleton == null)
            throw new System.NullReferenceException("There is no object with a WebBrowser attached.");

        singleton.LoadHTML(pDirectory, pStart, pEnd);
    }

    public static void ClearCookies()
    {
        if(singleton != null)
        {
            // Skipped silently when no browser of this TagType exists.
            UWKCore.Init();
            UWKCore.ClearCookies();
        }
    }

    protected static void SafeCall(Delegate pCallback)
    {
        if(pCallback != null)
            pCallback();
    }
#endregion

#region Mono Methods
    public bool alphaMask
    {
        get { return view.AlphaMask; }
        set { view.AlphaMask = value; }
    }

    protected override void Awake()
    {
        // Runs before the singleton check, so even a duplicate throws when the texture material,
        // collider mesh or camera is missing.
        SafetyChecks();

        if(singleton == null)
        {
            singleton = this;
            // The type name plus the hash code gives each view its own id.
            var viewId = typeof(TagType).ToString() + singleton.GetHashCode();
            // Scale is truncated to whole pixels; for example, a scale of 800.7 by 600 gives an
            // 800 by 600 view.
            var viewWidth = (int)transform.localScale.x;
            var viewHeight = (int)transform.localScale.y;

            view = UWKCore.CreateView(viewId,viewWidth,viewHeight);
            view.ViewCreated = ViewCreated;
            base.Awake();
            // The view starts hidden, and nothing is shown or updated until Show(true).
            ShowInternal(false);
        }
        else
            Destroy(gameObject);
    }

    void ViewCreated(UWKView view)
    {
        // Applies the inspector alpha mask once the view exists.
        view.AlphaMask = mAlphaMask;
    }

    //[SendMessage]
    void OnDestroy()
    {
        // Only the live instance owns the view; a second one that destroyed itself in Awake leaves it.
        if(singleton != this)
            return;

        UWKCore.RemoveView(view);
        singleton = null;
    }

    void SafetyChecks()
    {
        texture = GetComponent<UITexture>();
        material = texture.material;
        if(material == null)
            throw new System.NullReferenceException("Please add a material to the UITexture attached, preferably one that uses a shader that plays well with NGUI, such as Unlit\\Transparent Colored");

        if((collider as MeshCollider).sharedMesh == null)
            throw new System.NullReferenceException("Please add a mesh to the MeshCollider attached, preferably one with texture cordinates that match coordinates with the surface of the UITexture.");

        if(UICamera == null)
            throw new System.NullReferenceException("Please add a Camera, preferably one with an NGUI UICamera script attached. Remember to make sure that the event filter on UICamera and the layer on this game object are the same.");
    }

    protected virtual void Update()
    {
        // Update runs only while enabled, which ShowInternal ties to visibility, so the texture is
        // copied only while shown.
        material.mainTexture = view.MainTexture;
        UpdateMouse();
    }

    void UpdateMouse()
    {
        Vector3 viewVec = UICamera.ScreenToViewportPoint(Input.mousePosition);
        //If it's out of the viewport, get outta here.
        if(viewVec.x < 0.0f || viewVec.x > 1.0f || viewVec.y < 0.0f || viewVec.y > 1.0f)
            return;

        //If we didn't even hit the UIWindow, get outta here.
        RaycastHit hit;
        Ray viewportRay = UICamera.ScreenPointToRay(Input.mousePosition);
        if(Physics.Raycast(viewportRay, out hit))
        {
            //NGUI camera might decide to perform a raycast on something else in the scene. In that case go back.
            if(hit.collider != collider)
                return;

            //Set the UWKView's cursor position
            //Texture coordinates are percentage representations of the Mesh's dimensions. Multiplying that by the ImageWidth.
            var texVec = new Vector2((int)(hit.textureCoord.x * transform.localScale.x), (int)transform.localScale.y - (int)(hit.textureCoord.y * transform.localScale.y));
            // Texture coordinates run 0 to 1 with v rising upward while view rows count downward,
            // so y is flipped. With a scale of 800 by 600 and a hit at (0.25, 0.75), the view gets
            // (200, 150).
            view.SetMousePos((int)texVec.x, (int)texVec.y);

            //This loop is needed for the interaction to work properly, anything like selecting, etc.
            for(int i = 0; i < 3; ++i)
            {
                // Buttons 0 to 2 are Unity's left, right and middle buttons; presses and releases
                // are sent at the same hit position.
                if(Input.GetMouseButtonDown(i))
                    view.OnMouseButtonDown((int)texVec.x, (int)texVec.y, i);

                if(Input.GetMouseButtonUp(i))
                    view.OnMouseButtonUp((int)texVec.x, (int)texVec.y, i);
            }
        }
    }

    void OnGUI()
    {
        if(view != null)
            view.ProcessKeyboard(Event.current);
    }
#endregion

    public virtual void Show(bool pValue)
    {
        ShowInternal(pValue);

    }

    void ShowInternal(bool pValue)
    {
        enabled = pValue;
        texture.enabled = pValue;
        collider.enabled = pValue;
        view.Visible = pValue;
        if(pValue)          view.BringToFront(false);
    }

    public virtual void LoadURL(string pURL,
                                WebBrowser<TagType>.Delegate pStart = null,
                                WebBrowser<TagType>.Delegate pEnd = null)
    {
        // pStart runs before loading begins, then the LoadURLInternal hook runs; the end callback
        // is only stored in the protected end field here.
        SafeCall(pStart);
        LoadURLInternal();
        end = pEnd;
        view.LoadURL(pURL);
    }

    public virtual void LoadHTML(string pSource,
                                 WebBrowser<TagType>.Delegate pStart = null,
                                 WebBrowser<TagType>.Delegate pEnd = null)
    {
        SafeCall(pStart);
        LoadURLInternal();
        end = pEnd;
        view.LoadHTML(pSource);
    }

    /// <summary>
    /// Empty hook that subclasses can override to prepare before either kind of load.
    /// </summary>
    public virtual void LoadURLInternal()
    {}
}
