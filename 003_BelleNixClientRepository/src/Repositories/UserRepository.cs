/*
 * Passes user reads and updates straight through to the injected user service. Its only logic of
 * its own turns a list of ids into a single OData "in" query and indexes the result by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BelleNix.Client.Repository.Repositories.Interfaces;
using BelleNix.Client.Repository.Server;
using BelleNix.Client.Repository.Server.Interfaces;
using Newtonsoft.Json;
using BelleNix.Client.Repository.Helpers;
using BelleNix.Entities.Customers;

namespace BelleNix.Client.Repository.Repositories
{
    public class UserRepository : IUserRepository
    {
        private IUserService _userService;

        public UserRepository(IUserService userService)
        {
            _userService = userService;
        }

        public async Task<User> GetUserByEmail(string emailAddress)
        {
            return await _userService.GetUserByEmail(emailAddress);
        }

        public async Task UpdateUser(User user)
        {
            await _userService.UpdateUser(user);
        }

        public async Task<bool> UpdateUserLastSyncSent(int userId, DateTimeOffset date)
        {
            return await _userService.UpdateUserLastSyncSent(userId, date);
        }

        public async Task<bool> UpdateUserLastSyncReceived(int userId, DateTimeOffset date)
        {
            return await _userService.UpdateUserLastSyncReceived(userId, date);
        }

        public async Task<Dictionary<int, User>> GetUserBasedOnIds(List<int> userIds)
        {
            Dictionary<int, User> dictionary =  new Dictionary<int, User>();

            // An empty id list skips the request entirely and returns the empty dictionary.
            if(userIds.Any())
            {
                // Ids 4 and 7 give the filter "Id in (4,7)"; nameof yields the literal property
                // name Id.
                string ids = String.Join(",", userIds.Select(n => n.ToString()).ToArray());
                string filters = $"{nameof(User.Id)} in ({ids})";
                var users = await _userService.GetUsersBasedOnFilter(filters);
                // ToDictionary throws ArgumentException if the response holds two users with the
                // same Id. Ids with no matching user are simply absent from the result.
                return users.ToDictionary(u => u.Id, u => u);
            }
            
            return dictionary;
        }
    }
}
