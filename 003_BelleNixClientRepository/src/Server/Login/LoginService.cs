/*
 * Calls the login and sign-up actions before any session exists, so the request client is built
 * from a server URL or supplied ready-made. Login returns the token text from the response, or
 * null on failure. SignUp reports whether the server accepted the form.
 */
using BelleNix.Client.Model.Authorization;
using BelleNix.Client.Repository.Server.Base;
using Newtonsoft.Json;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace BelleNix.Client.Repository.Server.Login
{
    // Deals with login and Signup
    public class LoginService : ServerServicesBase
    {
        public LoginService(HttpClient http) : base (http)
        {
        }

        /// <summary>
        /// An empty token is enough here because neither Login nor SignUp sends an Authorization
        /// header.
        /// </summary>
        public LoginService(string serverUrl) : base(serverUrl, string.Empty)
        {
        }

        public async Task<string> Login(string user, string password, string outlookVersion="", string outlookVstoVersion = "")
        {
            CreateHttpClient();
            var authInfo = new AuthenticateModel { 
                            OutlookVersion = outlookVersion, 
                            OutlookVstoVersion = outlookVstoVersion,
                            Password = password,
                            Username = user };
            var content = new StringContent(JsonConvert.SerializeObject(authInfo), Encoding.UTF8, "application/json");

            var response = await _requestClient.PostAsync("/authenticate", content);

            // Any error status is a failure, so an error body is never taken as the token.
            if (!response.IsSuccessStatusCode)
            {
                return null;
            }

            var responseString = await response.Content.ReadAsStringAsync();

            // The token arrives as a JSON string, so the surrounding quote marks are trimmed: a
            // body of "abc" with its quotes becomes abc.
            responseString = responseString.TrimStart('"');
            responseString = responseString.TrimEnd('"');
            // A successful status whose body contains the word incorrect is still treated as a
            // failed login.
            if (responseString.Contains("incorrect"))
            {
                return null;
            }

            return responseString;
        }

        public async Task<bool> SignUp(SignUpModel signUpModel)
        {
            CreateHttpClient();
            var content = new StringContent(JsonConvert.SerializeObject(signUpModel), Encoding.UTF8, "application/json");

            var response = await _requestClient.PostAsync("/SignUp", content);
            return response.IsSuccessStatusCode;
        }
    }
}
