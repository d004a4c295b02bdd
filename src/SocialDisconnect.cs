/// <summary>
/// Confirmation dialog: Activate stores the service and opens it, submit unlinks that service, and
/// any response closes it.
/// </summary>
public class SocialDisconnect : DialogPanelWithFadeout
{
    private string service;

    public void Activate(string pService)
    {
        service = pService;
        Push();
    }

    private void OnSubmit()
    {
        SocialWait.UnlinkService(service, UnlinkResponse);
    }

    private void UnlinkResponse(object pObject)
    {
        Pop();
    }
}
