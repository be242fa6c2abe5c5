/*
 * Lists the lifecycle states of a subscription, and Trialing is value 0, the default.
 */
namespace BelleNix.Client.Model.Subscription
{
    public enum SubscriptionStatus
    {
        Trialing,
        Active,
        Canceled,
        TrialExpired
    }
}
