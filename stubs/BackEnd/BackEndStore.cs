// Part of the stand-in for the product's web server: its data, kept in memory.
using BelleNix.Client.Model.Feedback;
using BelleNix.Client.Model.Logs;
using BelleNix.Client.Model.Settings;
using BelleNix.Client.Model.Subscription;
using BelleNix.Entities.Customers;
using System;
using System.Collections.Generic;

namespace BelleNix.Stubs.BackEnd
{
    public class Account
    {
        public User User { get; set; }
        public string Password { get; set; }
        public SubscriptionInformation Subscription { get; set; }
        public UserSettings Settings { get; set; }
    }

    /// <summary>
    /// Every read and write locks the store itself.
    /// </summary>
    public class BackEndStore
    {
        private int _lastId;

        public List<User> Users { get; } = new List<User>();
        public List<EmailMetadata> Emails { get; } = new List<EmailMetadata>();
        public List<UserTeam> UserTeams { get; } = new List<UserTeam>();
        public Dictionary<int, Account> Accounts { get; } = new Dictionary<int, Account>();
        public Dictionary<string, int> Tokens { get; } = new Dictionary<string, int>();
        public Dictionary<string, string> Invitations { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public List<CustomerFeedback> Feedback { get; } = new List<CustomerFeedback>();
        public List<(int UserId, LogOperationType Operation, DateTime Time)> Logs { get; } = new List<(int, LogOperationType, DateTime)>();

        public int NextId()
        {
            return ++_lastId;
        }
    }
}
