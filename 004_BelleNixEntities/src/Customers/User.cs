/*
 * A user account: its id, its name, its email address and the nullable times of its last sent and
 * received sync.
 */
using System;

namespace BelleNix.Entities.Customers
{
    public class User
    {
        public int Id { get; set; }
        public DateTimeOffset? LastSyncReceived { get; set; }
        public DateTimeOffset? LastSyncSent { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
    }
}
