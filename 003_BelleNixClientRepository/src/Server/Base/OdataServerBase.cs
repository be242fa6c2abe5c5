/*
 * Shared base for services that talk to OData entity sets over one HttpClient. A subclass sets
 * _oDataEndpoint in its constructor. The helpers then build URLs under /odata/{endpoint},
 * appending URL-encoded $filter and $expand options or addressing a single entity by key. The
 * client's bearer token and JSON Accept header are fixed when the base constructor runs.
 */
using BelleNix.Client.Model;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using Microsoft.OData.Client;
using System.Net;

namespace BelleNix.Client.Repository.Server.Base
{
    // The Odata server base services
    public class OdataServerBase
    {
        protected ISessionContext _sessionContext;

        protected Default.Container _serverOdataService;
        protected string _authToken;
        protected HttpClient _httpClient;

        protected string _oDataEndpoint;

        /// <summary>
        /// The path is built on every read, so it is only right after the subclass has set
        /// _oDataEndpoint; "Users" gives "/odata/Users".
        /// </summary>
        protected string _oDataUrl
        {
            get
            {
                return $"/odata/{_oDataEndpoint}";
            }

        }

        // For pick up services on the desktop
        public OdataServerBase(ISessionContext sessionContext)
        {
            _sessionContext = sessionContext;

            // With no server URL the client is never created and _httpClient stays null, so a
            // subclass request would throw NullReferenceException.
            if (String.IsNullOrWhiteSpace(sessionContext.ServerUrl))
            {
                return;
            }

            _httpClient = new HttpClient { BaseAddress = new Uri(sessionContext.ServerUrl) };
            // The token is read once here, so a later change to the session's AuthToken does not
            // reach this client.
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", sessionContext.AuthToken);
            _httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        // Utility for future WIP using Simple endpoints
        public OdataServerBase(string serverUrl, string authToken)
        {
            _authToken = authToken;

            // Create the HttpClient to be user
            _httpClient = new HttpClient { BaseAddress = new Uri(serverUrl) };
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _authToken);
            _httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        private void _serverEmailService_BuildingRequest(object sender, BuildingRequestEventArgs e)
        {
            e.Headers.Add("Authorization", "Bearer " + _sessionContext.AuthToken);

        }

        private void _serverSimpleService_BuildingRequest(object sender, BuildingRequestEventArgs e)
        {
            e.Headers.Add("Authorization", "Bearer " + _authToken);
        }


        protected string AddFilterToUrl(string url, string filterStatement)
        {
            // Adds with & when a query already exists, so calls can be chained, e.g.
            // "/odata/UserTeams?$expand=User&$filter=Status+in+(1)".
            url += url.Contains("?") ? "&$filter=" : "?$filter=";
            url += WebUtility.UrlEncode(filterStatement);

            return url;
        }


        protected string ExpandQuery(string url, string expand)
        {
            // It uses the same joining rule as AddFilterToUrl, which is why ExpandQuery can run
            // first and a filter can be appended after it.
            url += url.Contains("?") ? "&$expand=" : "?$expand=";
            url += WebUtility.UrlEncode(expand);

            return url;
        }

        protected string SetIndividualEntity(string id)
        {
            // The id goes in as written, with no quotes, which suits numeric keys: 5 gives
            // "/odata/UserTeams(5)" for the UserTeams endpoint.
            return string.Format("{0}({1})", _oDataUrl, id);
        }

    }
}
