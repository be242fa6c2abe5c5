/*
 * Contract for per-session state: the current mailbox, auth token, server URL, active email
 * filter, user id, admin flag, time-zone offset and subscription details.
 */
using System;

namespace BelleNix.Client.Model
{
    public interface ISessionContext
    {
        string CurrentMailBoxEmail { get; set; }
        string AuthToken { get; set; }
        string ServerUrl { get; set; }
        IEmailFilter EmailFilter { get; set; }

        bool IsUserLoggedIn();
        bool IsUserAdmin { get; set; }
        int CurrentUserId { get; set; }
        int TimeZoneOffset { get; set; }
        /// <summary>
        /// Nullable, so an implementation can report no status instead of falling back to Trialing,
        /// the enum default.
        /// </summary>
        Subscription.SubscriptionStatus? AccountStatus { get; set; }
        DateTime? SubscriptionCreatedDate { get; set; }
    }
}
