/*
 * Reads and writes email metadata through the service's Emails OData endpoint, using the URL and
 * HTTP client held by OdataServerBase. Reads fall back to an empty list on a failed response or
 * unreadable body, while uploads throw when the server rejects them.
 */
using BelleNix.Client.Repository.Helpers;
using BelleNix.Client.Repository.Server.Base;
using BelleNix.Entities.Customers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace BelleNix.Client.Repository.Server
{
    public class EmailService : OdataServerBase, IEmailService
    {
        public EmailService(Model.ISessionContext sessionContext) : base(sessionContext)
        {
            _oDataEndpoint = "Emails";
        }

        public EmailService(string serverUrl, string authToken) : base(serverUrl, authToken)
        {
            _oDataEndpoint = "Emails";
        }

        /// <summary>
        /// A rejected response and a body that cannot be turned into ODataEmailMetadataResponse
        /// both yield an empty list, so callers cannot tell a failure from a mailbox with no
        /// matching emails.
        /// </summary>
        public async Task<List<EmailMetadata>> GetAndFilterServerEmails(string filter = default(String))
        {
            string url = _oDataUrl;
            // A null, empty or "()" filter requests the whole set with no filter appended.
            if (!string.IsNullOrEmpty(filter) && filter != "()")
            {
                url = AddFilterToUrl(_oDataUrl, filter);
            }

            var response = await _httpClient.GetAsync(url);
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                try
                {
                    var emailMetadata = JsonConvert.DeserializeObject<ODataEmailMetadataResponse>(content);
                    return emailMetadata.value;
                }
                catch (Exception)
                {
                    return new List<EmailMetadata>();
                }
            }
            return new List<EmailMetadata>();
        }

        public async Task AddEmail(EmailMetadata emailMetadata)
        {
            // The entity is serialized with Newtonsoft's default settings and sent as UTF-8 JSON.
            var stringContent = new StringContent(JsonConvert.SerializeObject(emailMetadata), UnicodeEncoding.UTF8, "application/json");
            // A rejected upload throws HttpRequestException, so the caller learns of it.
            (await _httpClient.PostAsync(_oDataUrl, stringContent)).EnsureSuccessStatusCode();
        }
    }
}
