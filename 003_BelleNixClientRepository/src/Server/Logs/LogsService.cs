/*
 * Sends an operation record to the server over HTTP. Either constructor hands its session context,
 * or its server URL and token, to ServerServicesBase, whose client and token LogOperation then
 * uses.
 */
using BelleNix.Client.Model;
using BelleNix.Client.Model.Logs;
using BelleNix.Client.Repository.Server.Base;
using Microsoft.OData.Client;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace BelleNix.Client.Repository.Server.Logs
{
    public  class LogsService: ServerServicesBase
    {
        public LogsService(ISessionContext sessionContext):base(sessionContext)
        {

        }

        public LogsService(string serverUrl, string authToken) : base(serverUrl, authToken)
        {

        }

        public async Task<bool> LogOperation(BelleNix.Client.Model.Logs.LogOperationType type)
        {
            CreateHttpClient();

            _requestClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            //Adding authentication token to the request header
            _requestClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _authToken);

            // The body is the enum's integer value as text, so a type with value 3 is sent as the
            // JSON number 3, not as its name.
            StringContent content = new StringContent((int)type + "", Encoding.UTF8, "application/json");

            var httpResponseMessage = await _requestClient.PostAsync(@"/Log/LogOperation", content);

            // Only status 200 counts as success, so any other status, 204 included, gives false.
            return httpResponseMessage.StatusCode == System.Net.HttpStatusCode.OK;
        }
    }
}
