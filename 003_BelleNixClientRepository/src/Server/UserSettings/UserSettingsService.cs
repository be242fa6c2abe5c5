/*
 * Fetches and saves the user's settings as JSON over HTTP. Both methods first call
 * CreateHttpClient from ServerServicesBase, then add a JSON Accept header and the bearer token
 * from _authToken to that client before the request. GetUserSettings turns the response body into
 * a UserSettings object, and UpdateUserSettings sends one back whole as a PUT body.
 */
using BelleNix.Client.Model;
using BelleNix.Client.Model.Settings;

using BelleNix.Client.Repository.Server.Base;

using Microsoft.OData.Client;
using Newtonsoft.Json;

using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;


namespace BelleNix.Client.Repository.Server.UserSettings
{
    public class UserSettingsService: ServerServicesBase
    {
        public UserSettingsService(ISessionContext sessionContext) : base(sessionContext)
        {
        }

        public UserSettingsService(string serverUrl, string authToken) : base(serverUrl, authToken)
        {
        }

        public async Task<Model.Settings.UserSettings> GetUserSettings()
        {
            CreateHttpClient();

            _requestClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            //Adding authentication token to the request header
            _requestClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _authToken);

            // An error status gives null; its body is not read as settings.
            var httpResponseMessage = await _requestClient.GetAsync(@"/UserSettings/GetUserSettings");
            // IsSuccessStatusCode covers the whole 200–299 range, so a 204 passes this check and
            // its body is then parsed.
            if (!httpResponseMessage.IsSuccessStatusCode)
            {
                return null;
            }

            string jsonString = await httpResponseMessage.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<Model.Settings.UserSettings>(jsonString);
        }

        public async Task<bool> UpdateUserSettings(BelleNix.Client.Model.Settings.UserSettings settings)
        {
            CreateHttpClient();

            _requestClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            //Adding authentication token to the request header
            _requestClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _authToken);

            // The whole settings object is serialized, so a null argument becomes the JSON text
            // null.
            var jsonContent = JsonConvert.SerializeObject(settings);
            StringContent content = new StringContent(jsonContent, Encoding.UTF8, "application/json");
            var httpResponseMessage = await _requestClient.PutAsync(@"/UserSettings/UpdateUserSettings", content);
            // Stricter than the read: only exactly 200 counts as success, so a 204 reply gives
            // false.
            return httpResponseMessage.StatusCode == System.Net.HttpStatusCode.OK;
        }
    }
}
