/*
 * Reads and cancels the user's subscription through HTTP calls on the client that
 * ServerServicesBase creates. Each method calls CreateHttpClient first, then adds a JSON Accept
 * header and the bearer token from _authToken to that client, so the headers go on the client that
 * call produced. Reading returns the parsed response body, and cancelling returns whether the
 * server answered 200.
 */
using BelleNix.Client.Model;
using BelleNix.Client.Model.Subscription;
using BelleNix.Client.Repository.Server.Base;

using Microsoft.OData.Client;
using Newtonsoft.Json;

using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace BelleNix.Client.Repository.Server.Subscription
{
    public class SubscriptionService: ServerServicesBase
    {
        public SubscriptionService(ISessionContext sessionContext):base(sessionContext)
        {

        }

        public SubscriptionService(string serverUrl, string authToken) : base(serverUrl, authToken)
        {

        }

        public async Task<SubscriptionInformation> GetSubscriptionInformation()
        {
            CreateHttpClient();

            _requestClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            //Adding authentication token to the request header
            _requestClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _authToken);

            var httpResponseMessage = await _requestClient.GetAsync(@"/get-subscription-information");

            // The status code is not checked here, so whatever body the server returns, success or
            // error, goes to the JSON parser.
            string jsonString = await httpResponseMessage.Content.ReadAsStringAsync();


            // The body is parsed straight into SubscriptionInformation with Newtonsoft, so its
            // property names must match the server's JSON.
            return JsonConvert.DeserializeObject<SubscriptionInformation>(jsonString);
        }


        public async Task<bool> CancelSubscription()
        {
            CreateHttpClient();

            _requestClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            //Adding authentication token to the request header
            _requestClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _authToken);

            // The PUT sends an empty JSON array as its body; no subscription id goes with it, only
            // the bearer token set above.
            StringContent content = new StringContent("[]", Encoding.UTF8, "application/json");

            var httpResponseMessage = await _requestClient.PutAsync(@"/cancel-subscription", content);

            // True only for 200; any other status, such as 204, gives false.
            return httpResponseMessage.StatusCode == System.Net.HttpStatusCode.OK;
        }
    }
}
