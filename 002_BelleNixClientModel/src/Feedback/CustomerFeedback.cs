/*
 * Records one piece of user feedback: a smile or frown rating, free-text notes, the creation time
 * and the user it belongs to.
 */
using System;

namespace BelleNix.Client.Model.Feedback
{
    public class CustomerFeedback
    {
        public int Id { get; set; }
        public DateTime CreatedDate { get; set; }
        public FeedbackEnum SmileFrown { get; set; }
        public string Notes { get; set; }
        public int UserId { get; set; }
    }

    public enum FeedbackEnum
    {
        /// <summary>
        /// Smile is value 0, the enum default, so an unset SmileFrown reads as Smile.
        /// </summary>
        Smile,
        Frown
    }
}
