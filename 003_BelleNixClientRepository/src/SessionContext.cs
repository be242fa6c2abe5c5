/*
 * Holds the signed-in user's session data. It is either left blank, through the static Instance or
 * the parameterless constructor, or filled from authentication claims. IsUserLoggedIn depends only
 * on AuthToken.
 */
using BelleNix.Client.Model;
using BelleNix.Client.Model.Subscription;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;

namespace BelleNix.Client.Repository
{
    public class SessionContext : ISessionContext
    {

        public static SessionContext Instance = new SessionContext();

        private string _currentMailBoxEmail;

        public SessionContext() { }

        /// <summary>
        /// Every claim read here must be present, because FirstOrDefault returns null for a missing
        /// one and reading Value then throws. CurrentUserId, IsUserAdmin, AccountStatus and
        /// SubscriptionCreatedDate also throw when their text does not parse.
        /// </summary>
        public SessionContext(List<Claim> claims)
        {
            CurrentMailBoxEmail = claims.FirstOrDefault(c => c.Type == "UserEmail").Value;
            AuthToken = claims.FirstOrDefault(c => c.Type == "ServerToken").Value;
            ServerUrl = claims.FirstOrDefault(c => c.Type == "ServerUrl").Value;
            CurrentUserId = Int32.Parse(claims.FirstOrDefault(c => c.Type == "CurrentUserId").Value);
            IsUserAdmin = Boolean.Parse(claims.FirstOrDefault(c => c.Type == "IsUserAdmin").Value);
            // The claim text is matched to a SubscriptionStatus member name ignoring case.
            AccountStatus = (SubscriptionStatus)Enum.Parse(typeof(SubscriptionStatus), claims.FirstOrDefault(c => c.Type == "AccountStatus").Value, true);
            // The text must match yyyy-MM-dd HH:mm:ss exactly, with 24-hour time; with default
            // styles the result has DateTimeKind.Unspecified.
            SubscriptionCreatedDate = DateTime.ParseExact(claims.FirstOrDefault(c => c.Type == "SubscriptionCreatedDate").Value, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        }

        public string CurrentMailBoxEmail
        {
            get
            {
                return _currentMailBoxEmail;
            }
            set
            {
                _currentMailBoxEmail = value.ToLowerInvariant();
            }
        }

        public string AuthToken { get; set; }

        public string ServerUrl { get; set; }

        public int CurrentUserId { get; set; }

        public IEmailFilter EmailFilter { get; set; }

        public bool IsUserLoggedIn()
        {
            // A whitespace-only token counts as logged out, so " " gives false.
            return !String.IsNullOrWhiteSpace(AuthToken);
        }

        public bool IsUserAdmin { get; set; }

        public int TimeZoneOffset { get; set; }
        
        public SubscriptionStatus? AccountStatus { get; set; }

        public DateTime? SubscriptionCreatedDate { get; set; }
    }
}
