/*
 * Base for services that call plain MVC actions instead of OData. The constructors record either a
 * session, an explicit URL and token, or a ready HttpClient. CreateHttpClient has to run before a
 * request method uses _requestClient, and it configures the client only once.
 */
using BelleNix.Client.Model;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace BelleNix.Client.Repository.Server.Base
{
    // Handles getting the requests to and from the DTO server for
    // MVC services
    public class ServerServicesBase
    {
        protected ISessionContext _sessionContext;

        private string _serverUrl;
        protected string _authToken;

        private bool _clientCreated;

        protected HttpClient _requestClient = new HttpClient();

        public ServerServicesBase(ISessionContext sessionContext)
        {
            _sessionContext = sessionContext;
            _authToken = sessionContext.AuthToken;
        }

        // This will allow us to run the services before login
        // particularly for Register and password reset
        public ServerServicesBase(string serverUrl, string authToken)
        {
            _serverUrl = serverUrl;
            _authToken = authToken;
        }

        public ServerServicesBase(HttpClient http)
        {
            _requestClient = http;
            _clientCreated = true;
        }

        protected void CreateHttpClient()
        {
            // This guard matters because BaseAddress cannot be changed once an HttpClient has sent
            // a request. It also means a client passed to the constructor is left exactly as
            // given.
            if (_clientCreated)
            {
                return;
            }

            // The session's URL wins when a session was supplied. A null URL makes the Uri
            // constructor throw ArgumentNullException.
            string serverUrl = (_sessionContext!=null)?_sessionContext.ServerUrl:_serverUrl;

            // ServicePointManager.SecurityProtocol is process-wide, so this setting applies to
            // every connection in the application, not only to this client.
            ServicePointManager.SecurityProtocol =
                                SecurityProtocolType.Tls |
                                SecurityProtocolType.Tls11 |
                                SecurityProtocolType.Tls12;
            
            _requestClient.BaseAddress = new Uri(serverUrl);
            _requestClient.DefaultRequestHeaders.Accept.Clear();
            _requestClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            _clientCreated = true;
        }
    }

}
