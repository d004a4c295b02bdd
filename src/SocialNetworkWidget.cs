/*
 * Shared base for per-service social buttons. The static state holds the service's token or login
 * URL, and linked records whether the account is connected. A click opens the disconnect dialog
 * when linked, and otherwise passes the login URL to the form. Each state change scales the glow
 * and, when linked, plays the audio.
 */
using UnityEngine;

public abstract class SocialNetworkWidget<TagType> : LinkedWidget<string, TagType>
{
    [SerializeField]
    private SocialForm form;

    [SerializeField]
    private SocialDisconnect disconnect;

    [SerializeField]
    private UITexture glow;

    /// <summary>
    /// Static fields of a generic class exist once per closed type, so FacebookWidget and
    /// KongregateWidget keep separate values.
    /// </summary>
    public static bool linked = false;

    protected abstract string service
    {
        get;
    }

    public static void ChangeStates(string pToken)
    {
        LinkedWidget<string, TagType>.state = pToken;
        // A value containing "." counts as unlinked and is what OnClick passes to SocialLogin as a
        // URL; a value without a dot counts as linked.
        ChangeStates(!pToken.Contains("."));
    }

    public static void ChangeStates(bool pValue)
    {
        linked = pValue;

        if (!linked)
        {
            // Cookies are cleared when unlinking, so the next login page loads without the
            // previous cookies.
            WebBrowser<SocialAppBrowser>.ClearCookies();
        }

        LinkedWidget<string, TagType>.ChangeStates(LinkedWidget<string, TagType>.state);
    }

    protected override void ChangeState()
    {
        float size = (linked) ? 2.7f : 1.0f;
        TweenUniformScale.Begin(glow.gameObject, .2f, size);

        if (linked && audio != null)
        {
            audio.Play();
        }
    }

    protected override void Awake()
    {
        base.Awake();
        ChangeState();
    }

    private void OnClick()
    {
        if (linked)
        {
            disconnect.Activate(service);
        }
        else if (!string.IsNullOrEmpty(state))
        {
            form.SocialLogin(state);
        }
    }
}
