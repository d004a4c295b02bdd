/*
 * Shows a social login page in an embedded web view and watches its URL. When the page redirects
 * to an address containing code, state and sid parameters, the browser hides itself and calls the
 * success delegate, then calls end once that page finishes loading. Load_URL stores the success
 * delegate before handing the URL, start and end to the base WebBrowser. Escape closes the view
 * early and runs end if one was given.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
[RequireComponent(typeof(MeshCollider))]
public class SocialAppBrowser : WebBrowser<SocialAppBrowser>
{
    [SerializeField]
    protected ActivateChildrenToggle loading;

    /// <summary>
    /// Static, so only the success delegate from the latest Load_URL is kept.
    /// </summary>
    protected static Delegate success = null;

    public static void Load_URL(string pURL, Delegate pStart = null, Delegate pSuccess = null, Delegate pEnd = null)
    {
        success = pSuccess;

        WebBrowser<SocialAppBrowser>.Load_URL(pURL, pStart, pEnd);
    }

    protected override void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape calls end directly and never success; the loading indicator is reset only
            // when end is set.
            if (end != null)
            {
                loading.Activate(false);
                end();
            }

            Show(false);
        }

        base.Update();
    }

    public override void Show(bool pValue)
    {
        if (pValue)
            Push();
        else
            Pop();

        base.Show(pValue);
    }

    public override void LoadURLInternal()
    {
        // A handler still waiting from an earlier load, e.g. one closed with Escape, is taken off first.
        view.LoadFinished -= ShowState;
        view.URLChanged -= HideState;
        view.LoadFinished += ShowState;
        view.LoadProgress += StartProgress;
        view.URLChanged += HideState;
    }

    private void ShowState(UWKView view)
    {
        view.LoadFinished -= ShowState;
        Show(true);
    }

    private void StartProgress(int i)
    {
        // StartProgress and EndProgress swap subscriptions so the indicator turns on at the first
        // progress event of a load and off when that load finishes.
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
        // The URL must contain all three substrings "code=", "state=" and "sid=" to count as a
        // finished login; missing any one leaves the page open.
        if (url.Contains("code=") && url.Contains("state=") && url.Contains("sid="))
        {
            Show(false);
            // Unsubscribing keeps later redirects from firing success again; EndState then runs
            // end after the next load finishes.
            view.URLChanged -= HideState;
            view.LoadFinished += EndState;
            SafeCall(success);
        }
    }

    private void EndState(UWKView view)
    {
        view.LoadFinished -= EndState;
        SafeCall(end);
    }
}
