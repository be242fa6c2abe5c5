/*
 * xUnit tests that build the claim list a login would produce and check that SessionContext turns
 * it into typed session properties. They also check that a whitespace-only token leaves the
 * session logged out.
 */
using BelleNix.Client.Model.Subscription;
using BelleNix.Client.Repository;
using System;
using System.Collections.Generic;
using System.Security.Claims;
using Xunit;

namespace BelleNix.Tests
{
    public class SessionContextTests
    {
        /// <summary>
        /// Only the email, token, URL, user id and status vary; the admin flag and created date are
        /// fixed. The user id is stored as its string form, so 42 becomes "42".
        /// </summary>
        public static List<Claim> LoginClaims(string email, string token, string serverUrl, int userId, string accountStatus = "Trialing")
        {
            return new List<Claim>
            {
                new Claim("UserEmail", email),
                new Claim("ServerToken", token),
                new Claim("ServerUrl", serverUrl),
                new Claim("CurrentUserId", userId.ToString()),
                new Claim("IsUserAdmin", "True"),
                new Claim("AccountStatus", accountStatus),
                new Claim("SubscriptionCreatedDate", "2026-03-04 17:05:09"),
            };
        }

        [Fact]
        public void ClaimsAreParsedIntoTheSession()
        {
            // A mixed-case email and a lowercase status are passed so the assertions below also
            // test normalization.
            var session = new SessionContext(LoginClaims("Me@MailBox.Example", "token-1", "http://127.0.0.1:1", 42, "canceled"));

            // The test expects the email to be lowercased.
            Assert.Equal("me@mailbox.example", session.CurrentMailBoxEmail);
            Assert.Equal("token-1", session.AuthToken);
            Assert.Equal("http://127.0.0.1:1", session.ServerUrl);
            Assert.Equal(42, session.CurrentUserId);
            Assert.True(session.IsUserAdmin);
            // The lowercase claim "canceled" must map to Canceled, so the status parsing must
            // ignore case.
            Assert.Equal(SubscriptionStatus.Canceled, session.AccountStatus);
            // The fixed created-date text must parse to the same moment as a DateTime.
            Assert.Equal(new DateTime(2026, 3, 4, 17, 5, 9), session.SubscriptionCreatedDate);
            Assert.True(session.IsUserLoggedIn());
        }

        [Fact]
        public void BlankTokenIsNotLoggedIn()
        {
            // A single space is a non-empty token, yet the test expects the session to be logged
            // out.
            Assert.False(new SessionContext(LoginClaims("me@mailbox.example", " ", "http://127.0.0.1:1", 1)).IsUserLoggedIn());
        }
    }
}
