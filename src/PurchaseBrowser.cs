/*
 * Runs a purchase page in an embedded web view. Open stores the success delegate and loads the
 * HTML held in the global profile, and handlers registered in LoadURLInternal show the panel and
 * drive a loading indicator. The page can close through the bridged "Unity"/"Close" callback,
 * which records whether the purchase succeeded, or by navigating to about:blank; Escape also
 * closes it. Each of these paths ends in Close, which runs end, hides the panel and submits to
 * PurchaseWait.
 */
using UnityEngine;

[RequireComponent(typeof(MeshCollider))]
[RequireComponent(typeof(UITexture))]
public class PurchaseBrowser : WebBrowser<PurchaseBrowser>
{
    /// <summary>
    /// Set to true on each open and overwritten only by the bridge callback, so a close by Escape
    /// or about:blank leaves it true.
    /// </summary>
    private static bool purchaseSuccess;

    [SerializeField]
    protected ActivateChildrenToggle loading;

    [SerializeField]
    protected UILabel label;

    protected static Delegate success = null;

    public static void Open(Delegate pStart = null, Delegate pSuccess = null, Delegate pEnd = null)
    {
        success = pSuccess;

        PurchaseBrowser browser = singleton as PurchaseBrowser;
        browser.OnOpen();
    }

    protected override void Awake()
    {
        base.Awake();
        UWK.Bridge.BindCallback("Unity", "Close", OnClose);
    }

    private void OnClose(object sender, UWK.BridgeEventArgs args)
    {
        print(args.Args[0]);

        // Only the exact string "true" counts as success; any other first argument is a failure.
        purchaseSuccess = args.Args[0] == "true";
        Close();
    }

    private void OnOpen()
    {
        purchaseSuccess = true;
        Load_HTML(Profile.globals.purchaseHTMLSource);
    }

    private void Close()
    {
        // The loading toggle is reset only when an end delegate is set.
        if (end != null)
        {
            loading.Activate(false);
            end();
        }

        Show(false);
        PurchaseWait.Submit();
    }

    protected override void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Close();
        }

        base.Update();
    }

    public override void Show(bool pValue)
    {
        if (pValue)
            Push();
        else
            Pop();

        label.enabled = pValue;

        base.Show(pValue);
    }

    public override void LoadURLInternal()
    {
        view.LoadFinished += ShowState;
        view.LoadProgress += StartProgress;
        view.URLChanged += HideState;
    }

    private void ShowState(UWKView view)
    {
        // Unsubscribes itself so that only the first finished load shows the panel.
        view.LoadFinished -= ShowState;
        Show(true);
    }

    /// <summary>
    /// StartProgress and EndProgress swap subscriptions so the indicator turns on at the first
    /// progress event of a load and off when that load finishes, ready for the next load.
    /// </summary>
    private void StartProgress(int i)
    {
        view.LoadProgress -= StartProgress;
        view.LoadFinished += EndProgress;
        loading.Activate(true);
    }

    private void EndProgress(UWKView view)
    {
        view.LoadProgress += StartProgress;
        view.LoadFinished -= EndProgress;
        loading.Activate(false);
    }

    private void HideState(UWKView view, string url)
    {
        print(url);
        // Navigating to about:blank is treated as the page asking to close.
        if (url == "about:blank")
        {
            Close();
        }
    }

    private void EndState(UWKView view)
    {
        view.LoadFinished -= EndState;
        SafeCall(end);
    }
}
