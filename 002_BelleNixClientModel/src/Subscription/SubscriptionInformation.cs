/*
 * Snapshot of a subscription: its status, creation date, quantity and the next payment's due date,
 * amount and currency.
 */
using System;

namespace BelleNix.Client.Model.Subscription
{
    public class SubscriptionInformation
    {
        /// <summary>
        /// Defaults to Active rather than Trialing, the enum's first value, so a newly constructed
        /// instance reads as active.
        /// </summary>
        public SubscriptionStatus Status { get; set; } = SubscriptionStatus.Active;
        public DateTime CreatedDate { get; set; }
        public long CurrentQuantity { get; set; }
        /// <summary>
        /// Nullable, so the absence of a next due date can be represented.
        /// </summary>
        public DateTime? NextPaymentDueDate { get; set; }
        public decimal NextPaymentAmount { get; set; }
        public string NextPaymentCurrency { get; set; }
    }
}
