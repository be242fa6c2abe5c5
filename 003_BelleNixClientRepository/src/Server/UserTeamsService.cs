/*
 * Manages team membership through the OData UserTeams entity set. Adding a member first looks up
 * the email in Users to attach an existing user id. It then posts the UserTeam record, and only if
 * that succeeds asks the Invitation action for an invite. Members are read as two lists: status 1
 * with the User expanded, and statuses 2 and 3 without it. GetAllTeamMembers merges them. Removal
 * deletes by key.
 */
using BelleNix.Client.Model;
using System;
using System.Net.Http;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BelleNix.Client.Repository.Server.Base;
using Newtonsoft.Json;
using BelleNix.Entities.Customers.Non_Mapped;
using BelleNix.Entities.Customers;
using System.Collections.Generic;
using BelleNix.Client.Repository.Helpers;

namespace BelleNix.Client.Repository.Server
{
    public class UserTeamsService : OdataServerBase, IUserTeamsService
    {
        public UserTeamsService(ISessionContext sessionContext) : base(sessionContext)
        {
            _oDataEndpoint = "UserTeams";
        }

        public async Task<bool> AddTeamMember(UserTeamExtended teamMember)
        {
            // Need to add the userId if the user exists
            var user = await GetUserByEmail(teamMember.Email);
            // A found user's Id overwrites the one on teamMember, changing the caller's object,
            // and the invitation request later serialises that same object. If no user matches,
            // the caller's own UserId stays.
            teamMember.UserId = (user != null) ? user.Id : teamMember.UserId;


            // Only these four fields go to UserTeams, whereas GenerateInvitationCode sends every
            // field of the extended object.
            var userTeamObj = new UserTeam {
                Email    = teamMember.Email,
                Status   = teamMember.Status,
                TeamId   = teamMember.TeamId,
                UserId   = teamMember.UserId,
            };
            var content = new StringContent(JsonConvert.SerializeObject(userTeamObj), System.Text.Encoding.UTF8, "application/json");

            // A rejected post ends here, so no invitation is generated for it.
            HttpResponseMessage response = await _httpClient.PostAsync(_oDataUrl, content);
            if (!response.IsSuccessStatusCode)
            {
                return false;
            }

            return await GenerateInvitationCode(teamMember);
        }

        private async Task<bool> GenerateInvitationCode(UserTeamExtended teamMember)
        {
            var content = new StringContent(JsonConvert.SerializeObject(teamMember), System.Text.Encoding.UTF8, "application/json");

            // The path has no odata prefix and no leading slash, so it resolves relative to the
            // client's BaseAddress, outside the /odata path.
            HttpResponseMessage response = await _httpClient.PostAsync("Invitation/GenerateInvite", content);

            return response.IsSuccessStatusCode;
        }

        public async Task<List<UserTeam>> GetAllTeamMembers()
        {
            // The two queries run one after the other. A failed query contributes an empty list,
            // so the result can be partial with no error raised.
            var activeUsers = await GetActiveTeamMembers();
            var inactiveUsers = await GetInactiveTeamMembers();

            // Union keeps the active members first and drops any later item that is equal, under
            // UserTeam's equality, to one already returned.
            return activeUsers.Union(inactiveUsers).ToList();
        }

        public async Task<UserTeam> GetTeamMember(int id)
        {
            // The id is numeric, so it needs no quotes, giving for example "Id eq 5".
            string requestUrl = AddFilterToUrl(_oDataUrl, "Id eq " + id);
            HttpResponseMessage response = await _httpClient.GetAsync(requestUrl);
            if (response.IsSuccessStatusCode)
            {
                ODataUserTeamResponse responseContent = JsonConvert.DeserializeObject<ODataUserTeamResponse>(await response.Content.ReadAsStringAsync());
                return responseContent.value.FirstOrDefault();
            }

            return null;
        }

        public async Task<List<UserTeam>> GetInactiveTeamMembers()
        {
            // Inactive rows are fetched without $expand, so their User is not requested.
            string requestUrl = AddFilterToUrl(_oDataUrl, "Status in (2,3)");
            HttpResponseMessage response = await _httpClient.GetAsync(requestUrl);
            if (response.IsSuccessStatusCode)
            {
                ODataUserTeamResponse responseContent = JsonConvert.DeserializeObject<ODataUserTeamResponse>(await response.Content.ReadAsStringAsync());
                return responseContent.value;
            }
            return new List<UserTeam>();
        }

        public async Task<List<UserTeam>> GetActiveTeamMembers()
        {
            string requestUrl = ExpandQuery(_oDataUrl, "User");
            requestUrl = AddFilterToUrl(requestUrl, "Status in (1)");
            HttpResponseMessage response = await _httpClient.GetAsync(requestUrl);
            if (response.IsSuccessStatusCode)
            {
                ODataUserTeamResponse responseContent = JsonConvert.DeserializeObject<ODataUserTeamResponse>(await response.Content.ReadAsStringAsync());
                return responseContent.value;
            }
            return new List<UserTeam>();
        }

        public async Task<bool> RemoveTeamMember(int id)
        {
            await GetTeamMember(id);

            // This deletes by key (/odata/UserTeams(id)). The lookup above does not change what is
            // deleted; the result tells whether the server deleted it.
            string requestUrl = SetIndividualEntity(id.ToString());
            HttpResponseMessage response = await _httpClient.DeleteAsync(requestUrl);

            return response.IsSuccessStatusCode;
        }

        private async Task<User> GetUserByEmail(string email)
        {
            try
            {
                // This queries the Users entity set, not this service's UserTeams endpoint, so the
                // path is written out instead of built from _oDataUrl, and unlike _oDataUrl it has
                // no leading slash. The quoting and the exception wrapping match
                // UserService.GetUserByEmail.
                string requestUrl = AddFilterToUrl(@"odata/Users", $"Email eq '{email?.Replace("'", "''")}'" );
                HttpResponseMessage response = await _httpClient.GetAsync(requestUrl);
                if (response.IsSuccessStatusCode)
                {
                    ODataUserResponse responseContent = JsonConvert.DeserializeObject<ODataUserResponse>(await response.Content.ReadAsStringAsync());
                    return responseContent.value.FirstOrDefault();
                }
            }
            catch
            {
                throw new Exception("UserService error;");
            }

            return null;

        }

    }
}
