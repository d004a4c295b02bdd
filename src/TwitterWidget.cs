/*
 * Supplies "twitter" as the service name for the generic social network widget.
 */
using UnityEngine;

public class TwitterWidget : SocialNetworkWidget<TwitterWidget>
{
    protected override string service
    {   get{ return "twitter"; }    }
}
