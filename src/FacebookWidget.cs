/// <summary>
/// Facebook social-network widget; it supplies "facebook" as its service name.
/// </summary>
public class FacebookWidget : SocialNetworkWidget<FacebookWidget>
{
    protected override string service
    {
        get
        {
            return "facebook";
        }
    }
}
