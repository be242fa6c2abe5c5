/*
 * Declares the client's access to user accounts: look one up by email address, update it or only
 * its last sent or received sync time, and fetch several by id into a dictionary keyed by id.
 */
using BelleNix.Entities.Customers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BelleNix.Client.Repository.Repositories.Interfaces
{
    public interface IUserRepository
    {
        Task<User> GetUserByEmail(string emailAddress);
        Task UpdateUser(User user);
        Task<bool> UpdateUserLastSyncSent(int userId, DateTimeOffset date);
        Task<bool> UpdateUserLastSyncReceived(int userId, DateTimeOffset date);
        Task<Dictionary<int, User>> GetUserBasedOnIds(List<int> userIds);
    }
}
