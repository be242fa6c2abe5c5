/*
 * Declares the server calls over user accounts: find one by email address, update it or only its
 * sync times, and list the users that match a filter string.
 */
using BelleNix.Entities.Customers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BelleNix.Client.Repository.Server.Interfaces
{
    public interface IUserService
    {
        Task<User> GetUserByEmail(string emailAddress);
        Task<bool> UpdateUserLastSyncSent(int userId, DateTimeOffset date);
        Task<bool> UpdateUserLastSyncReceived(int userId, DateTimeOffset date);
        Task UpdateUser(User user);
        Task<List<User>> GetUsersBasedOnFilter(string userFilters);
    }
}
