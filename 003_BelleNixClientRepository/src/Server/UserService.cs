/*
 * Reads and updates users through the OData Users entity set. Lookups add a URL-encoded $filter
 * and take the value list from the OData response. They return the first match, the whole list, or
 * an empty result on a non-success status. Sync dates change through a PATCH carrying one
 * property, while full updates go through the UpdateUser action.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using BelleNix.Client.Model;
using BelleNix.Client.Repository.Server.Base;
using BelleNix.Client.Repository.Server.Interfaces;
using Newtonsoft.Json;
using BelleNix.Client.Repository.Helpers;
using BelleNix.Entities.Customers;
using System.Collections.Generic;

namespace BelleNix.Client.Repository.Server
{
    public class UserService : OdataServerBase,IUserService
    {
        public UserService(ISessionContext sessionContext) : base(sessionContext)
        {
            _oDataEndpoint = "Users";
        }

        // Utility for future WIP using Simple endpoints
        public UserService(string serverUrl, string authToken): base(serverUrl, authToken)
        {
            // Set the endpoint
            _oDataEndpoint = "Users";
        }

        public async Task<User> GetUserByEmail(string emailAddress)
        {
            try
            {
                // Single quotes are doubled so the address stays one OData string literal: a'b@x
                // becomes 'a''b@x'.
                string requestUrl = AddFilterToUrl(_oDataUrl, $"Email eq '{emailAddress?.Replace("'", "''")}'" );
                HttpResponseMessage response = await _httpClient.GetAsync(requestUrl);
                if (response.IsSuccessStatusCode)
                {
                    ODataUserResponse responseContent = JsonConvert.DeserializeObject<ODataUserResponse>(await response.Content.ReadAsStringAsync());
                    return responseContent.value.FirstOrDefault();
                }
            }
            catch
            {
                // Any failure inside the try becomes this plain Exception, whether it comes from
                // the network, reading the body or parsing the JSON. The original is not attached
                // as the inner exception.
                throw new Exception("UserService error;");
            }

            return null;

        }

        private async Task<bool> UpdateUserLastSyncDate(int userId, string propertyName, DateTimeOffset date)
        {
            var dateJson = JsonConvert.SerializeObject(date);
            // The body is built by hand as {"<propertyName>":<date>}, where the date is
            // Newtonsoft's quoted ISO 8601 text with its offset. propertyName goes in unescaped,
            // so it must be a plain property name like the two the callers pass.
            var patchProp = $"\"{propertyName}\":{dateJson}";

            var content = new StringContent("{" + patchProp + "}", System.Text.Encoding.UTF8, "application/json");

            // A PATCH to the keyed entity, such as /odata/Users(42), updates only the named
            // property.
            var request = new HttpRequestMessage(new HttpMethod("PATCH"), _oDataUrl + $"({userId})");
            request.Content = content;
            var response = await _httpClient.SendAsync(request);

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> UpdateUserLastSyncSent(int userId, DateTimeOffset date)
        {
            return await UpdateUserLastSyncDate(userId, "LastSyncSent", date);
        }

        public async Task<bool> UpdateUserLastSyncReceived(int userId, DateTimeOffset date)
        {
            return await UpdateUserLastSyncDate(userId, "LastSyncReceived", date);
        }


        public async Task UpdateUser(User user)
        {
            var content = new StringContent(JsonConvert.SerializeObject(user), System.Text.Encoding.UTF8, "application/json");
            // The update is posted to the UpdateUser action. A rejected update throws
            // HttpRequestException.
            (await _httpClient.PostAsync(_oDataUrl+"/UpdateUser", content)).EnsureSuccessStatusCode();
        }

        public async Task<List<User>> GetUsersBasedOnFilter(string userFilters)
        {
            string requestUrl = AddFilterToUrl(_oDataUrl, userFilters);
            HttpResponseMessage response = await _httpClient.GetAsync(requestUrl);
            if (response.IsSuccessStatusCode)
            {
                ODataUserResponse responseContent = JsonConvert.DeserializeObject<ODataUserResponse>(await response.Content.ReadAsStringAsync());
                return responseContent.value;
            }
            // A failed query returns the same empty list as a query with no matches, so callers
            // cannot tell the two apart.
            return new List<User>();
        }
    }
}
