/*
 * Posts customer feedback as JSON to the server's /Feedback/SendFeedback action, using the shared
 * request client configured by CreateHttpClient.
 */
using BelleNix.Client.Model;
using BelleNix.Client.Model.Feedback;
using BelleNix.Client.Repository.Server.Base;
using Newtonsoft.Json;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace BelleNix.Client.Repository.Server.Feedback
{
    public class FeedbackService:ServerServicesBase
    {
        public FeedbackService(ISessionContext sessionContext):base(sessionContext) { }

        public async Task<bool> SendFeedback(CustomerFeedback feedback)
        {
            CreateHttpClient();

            _requestClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            // Authorization is set from the session on every call, so a token refreshed after
            // construction is the one sent.
            _requestClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _sessionContext.AuthToken);

            var content = new StringContent(JsonConvert.SerializeObject(feedback), Encoding.UTF8, "application/json");

            var result = await _requestClient.PostAsync("/Feedback/SendFeedback", content);
            // Only status 200 counts as success; any other code, including other 2xx codes,
            // returns false.
            return result.StatusCode == HttpStatusCode.OK;
        }
    }
}
