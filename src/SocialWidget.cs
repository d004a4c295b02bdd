/*
 * Common base for social wait widgets; IsAnySocialLinked is true once the Facebook, Kongregate or
 * Twitter widget reports linked.
 */
using UnityEngine;

public abstract class SocialWidget : LinkedWait<SocialState, SocialWidget>
{
    public static bool IsAnySocialLinked()
    {
        return SocialNetworkWidget<FacebookWidget>.linked ||
               SocialNetworkWidget<KongregateWidget>.linked ||
               SocialNetworkWidget<TwitterWidget>.linked;
    }
}
