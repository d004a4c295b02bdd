/// <summary>
/// Kongregate social-network widget; it supplies "kongregate" as its service name.
/// </summary>
public class KongregateWidget : SocialNetworkWidget<KongregateWidget>
{
    protected override string service
    {
        get
        {
            return "kongregate";
        }
    }
}
